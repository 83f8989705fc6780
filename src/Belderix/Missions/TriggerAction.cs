using System.Collections;
using UnityEngine;
using UnityEngine.Events;

namespace Belderix.Missions
{
    /// <summary>
    /// World trigger that runs its event a moment after the player enters it.
    /// </summary>
    public class TriggerAction : MonoBehaviour
    {
        [SerializeField] private UnityEvent action;

        public IEnumerator Apply(float wait)
        {
            yield return new WaitForSeconds(wait);
            action.Invoke();
        }
    }
}
