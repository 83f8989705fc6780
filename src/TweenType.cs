/// <summary>
/// Which RectTransform value a tween drives.
/// </summary>
public enum TweenType { Move, Scale }
