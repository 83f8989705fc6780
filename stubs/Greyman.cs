// Stand-in for the Greyman off-screen indicator package: an empty component.
using UnityEngine;

namespace Greyman
{
    /// <summary>
    /// Off-screen target indicator; nothing in the game calls it.
    /// </summary>
    public class OffScreenIndicator : MonoBehaviour
    {
    }
}
