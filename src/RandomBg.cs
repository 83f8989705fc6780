using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// shows a random background image whenever enabled
/// </summary>
public class RandomBg : MonoBehaviour
{
    /// <summary>
    /// load the loading bg
    /// </summary>
    public Sprite[] loadingBG;

    void OnEnable()
    {
        // Random.Range with ints excludes the maximum, so any index is valid. An empty array is
        // out of range.
        gameObject.GetComponent<Image>().overrideSprite = loadingBG[Random.Range(0, loadingBG.Length)];
    }
}
