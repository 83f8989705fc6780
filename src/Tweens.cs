using UnityEngine;


/// <summary>
/// Serializable lets Unity save these fields and edit them in the inspector when the class is used
/// as a field of a component.
/// </summary>
[System.Serializable]
/// <summary>
/// Custome Data type which has all the detail required to performe Tweening. 
/// we can use Scale tween too as new element is added
/// </summary>
public class Tweens
{
    /// <summary>
    /// Initial position 
    /// </summary>
    public Vector3 initialVector;
    /// <summary>
    /// Final Position till which it has to tween
    /// </summary>
    public Vector3 finalVector;
    /// <summary>
    /// Start before defined amount of time
    /// </summary>
    public float startingWait;
    /// <summary>
    /// Speed of the tween
    /// </summary>
    public float speed = 0.1f;
    /// <summary>
    /// Type of tween to determine which parameter of Rect trans form has to be tweened
    /// </summary>
    public TweenType tweenType;
    /// <summary>
    /// Ease Type of tween 
    /// </summary>
    public LeanTweenType type;
}
