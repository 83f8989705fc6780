using Belderix.Controller;
using UnityEngine;

/// <summary>
/// A body part that takes hits for its owner's health, with extra damage added.
/// </summary>
public class Hitmark : MonoBehaviour
{
    public Health HealthScript;
    public float DamageMultiplier;
}
