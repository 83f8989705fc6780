using UnityEngine;
/// <summary>
/// just to add blink during showing the warning UI
/// </summary>
public class WarningAnimationController : MonoBehaviour
{
    /// <summary>
    /// enable on enable
    /// </summary>
    void OnEnable()
    {
        // The method is called by name, so renaming animate stops the pulse without any error.
        InvokeRepeating("animate", .8f, .8f);
    }
    /// <summary>
    /// call the repeating function
    /// </summary>
    private void animate()
    {
        // Resetting to 0.6 first makes every pulse grow back to full size.
        transform.localScale = new Vector3(.6f, .6f, .6f);
        LeanTween.scale(gameObject, Vector3.one, 0.2f).setEase(LeanTweenType.easeOutBack);
    }
    /// <summary>
    /// on disable 
    /// </summary>
    void OnDisable()
    {
        // Stops the repeat so that enabling the object again does not stack a second one.
        CancelInvoke();
    }
}
