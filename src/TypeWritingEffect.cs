using System.Collections;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// reveals the text of the attached Text component one character at a time
/// </summary>
[RequireComponent(typeof(Text))]
public class TypeWritingEffect : MonoBehaviour
{
    /// <summary>
    ///  referenc eto text component
    /// </summary>
    Text textComponent;
    /// <summary>
    /// speed 
    /// </summary>
    public float speed = 0.1f;
    /// <summary>
    /// start delay 
    /// </summary>
    public float startDelay;
    /// <summary>
    /// text data 
    /// </summary>
    string textData;
    // Start is called before the first frame update
    void Start()
    {
        textComponent = GetComponent<Text>();
        // The text is captured once, as it is when Start runs. Later changes are not picked up.
        textData = textComponent.text;
        StartCoroutine(TypeWrite(textData));
    }

    /// <summary>
    /// type write effetc
    /// </summary>
    /// <param name="_textData"></param>
    /// <returns></returns>
    IEnumerator TypeWrite(string _textData)
    {
        if (startDelay > 0)
            yield return new WaitForSeconds(startDelay);

        // The text is cleared only after the delay, so the full text stays visible while waiting.
        textComponent.text = string.Empty;

        for (int i = 0; i < _textData.Length; i++)
        {
            textComponent.text += _textData[i];

            // Each character waits speed seconds, so 20 characters at 0.1 take about 2 seconds.
            yield return new WaitForSeconds(speed);
        }
    }
}
