// Stand-in for Unity's UnityEngine.Events: UnityAction and UnityEvent.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    /// <summary>
    /// A listener with no arguments.
    /// </summary>
    public delegate void UnityAction();

    /// <summary>
    /// A list of listeners invoked in order. Saved with its object: a clone's event calls the
    /// clone's own components where the original called components inside the cloned hierarchy.
    /// </summary>
    [Serializable]
    public class UnityEvent
    {
        [SerializeField] private List<UnityAction> calls = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            calls.Add(call);
        }

        public void RemoveAllListeners()
        {
            calls.Clear();
        }

        public void Invoke()
        {
            foreach (UnityAction call in calls.ToArray())
                call();
        }
    }
}
