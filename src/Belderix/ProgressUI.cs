using UnityEngine;
using UnityEngine.UI;

namespace Belderix
{
    /// <summary>
    /// Fill bar with a title and count text; max must be non-zero, otherwise the fill becomes
    /// infinite or NaN.
    /// </summary>
    public class ProgressUI : MonoBehaviour
    {
        [SerializeField] private Text title;
        [SerializeField] private Text count;
        [SerializeField] private Image filler;

        /// <summary>
        /// Title is top left text 
        /// Count is bottom right Text
        /// </summary>
        /// <param name="min"></param>
        /// <param name="max"></param>
        /// <param name="_title"></param>
        public void Show(float min, float max, string _title)
        {
            // min is the current value and not a lower bound; 30 of 120 fills to 0.25 and reads
            // "25".
            title.text = _title;
            filler.fillAmount = min / max;
            count.text = (filler.fillAmount * 100).ToString("00");
        }

        /// <summary>
        /// Count is bottom right Text
        /// </summary>
        /// <param name="min"></param>
        /// <param name="max"></param>
        public void Show(float min, float max)
        {
            filler.fillAmount = min / max;
            count.text = (filler.fillAmount * 100).ToString("00");
        }
        
        /// <summary>
        /// Count is bottom right Text
        /// </summary>
        /// <param name="min"></param>
        /// <param name="max"></param>
        public void Show(float min, float max,bool value)
        {
            filler.fillAmount = min / max;
            count.text = min.ToString("00")+" / "+max.ToString("00");
        }
    }
}
