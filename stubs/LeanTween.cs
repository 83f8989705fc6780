// Stand-in for the LeanTween tweening library: move and scale tweens eased over frames by a hidden runner.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The easing curves the game picks.
/// </summary>
public enum LeanTweenType
{
    easeOutCubic,
    easeOutBack
}

/// <summary>
/// One running tween of a transform's local position or scale; setEase picks its curve.
/// </summary>
public class LTDescr
{
    internal Transform target;
    internal bool isScale;
    internal Vector3 from, to;
    internal float time, elapsed;
    internal LeanTweenType ease;

    public LTDescr setEase(LeanTweenType easeType)
    {
        ease = easeType;
        return this;
    }

    /// <summary>
    /// Moves the value on by deltaTime; true when the tween has finished.
    /// </summary>
    internal bool Advance(float deltaTime)
    {
        elapsed += deltaTime;
        float t = Mathf.Min(elapsed / time, 1f) - 1f;
        float k = ease == LeanTweenType.easeOutBack ? t * t * (2.70158f * t + 1.70158f) + 1f : t * t * t + 1f;
        Vector3 value = from + (to - from) * k;
        if (isScale)
            target.localScale = value;
        else
            target.localPosition = value;
        return elapsed >= time;
    }
}

/// <summary>
/// Starts tweens; they run on a hidden persistent runner object.
/// </summary>
public static class LeanTween
{
    private static LeanTweenRunner runner;

    public static LTDescr move(RectTransform rectTrans, Vector3 to, float time)
    {
        return Add(new LTDescr { target = rectTrans, from = rectTrans.localPosition, to = to, time = time });
    }

    public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
    {
        return Add(new LTDescr { target = gameObject.transform, isScale = true, from = gameObject.transform.localScale, to = to, time = time });
    }

    private static LTDescr Add(LTDescr tween)
    {
        if (!runner)
        {
            GameObject runnerObject = new GameObject("~LeanTween");
            Object.DontDestroyOnLoad(runnerObject);
            runner = runnerObject.AddComponent<LeanTweenRunner>();
        }
        runner.tweens.Add(tween);
        return tween;
    }
}

/// <summary>
/// Advances every running tween by Time.deltaTime each frame.
/// </summary>
internal class LeanTweenRunner : MonoBehaviour
{
    internal readonly List<LTDescr> tweens = new List<LTDescr>();

    private void Update()
    {
        tweens.RemoveAll(tween => !tween.target || tween.Advance(Time.deltaTime));
    }
}
