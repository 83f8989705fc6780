using UnityEngine;

/// <summary>
/// The material a bullet hits, which picks the impact effect.
/// </summary>
public enum Surface { Default, brick, wood, water, glass, dirt }

/// <summary>
/// Marks a collider with its surface material.
/// </summary>
public class SurfaceType : MonoBehaviour
{
    public Surface TypeOfSurface;
}
