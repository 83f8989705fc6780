// Stand-in for Unity's UnityEngine.UI: Text, Image and Button (nothing is drawn).
using UnityEngine.Events;

namespace UnityEngine.UI
{
    /// <summary>
    /// A text label.
    /// </summary>
    [RequireComponent(typeof(RectTransform), typeof(CanvasRenderer))]
    public class Text : MonoBehaviour
    {
        public string text = "";
    }

    /// <summary>
    /// An image; fillAmount is the shown share of a filled image.
    /// </summary>
    [RequireComponent(typeof(RectTransform), typeof(CanvasRenderer))]
    public class Image : MonoBehaviour
    {
        public Sprite sprite;
        public Sprite overrideSprite;
        public float fillAmount = 1f;
    }

    /// <summary>
    /// A clickable button; the host invokes onClick for a click.
    /// </summary>
    public class Button : MonoBehaviour
    {
        public UnityEvent onClick = new UnityEvent();
        public bool interactable = true;
        [SerializeField] private Image targetImage;

        /// <summary>
        /// The image set for it, else the Image on its object.
        /// </summary>
        public Image image
        {
            get { return targetImage ? targetImage : GetComponent<Image>(); }
            set { targetImage = value; }
        }
    }
}
