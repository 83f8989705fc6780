// Stand-in for Photon PUN, offline: every view is owned here, RPCs run at once on the local object, network instantiate and destroy act locally.
using System;
using System.Reflection;
using UnityEngine;

namespace Photon
{
    /// <summary>
    /// Base class of the networked behaviours.
    /// </summary>
    public class MonoBehaviour : UnityEngine.MonoBehaviour
    {
    }
}

/// <summary>
/// Who receives an RPC; offline every target is this client.
/// </summary>
public enum PhotonTargets
{
    AllBuffered
}

/// <summary>
/// Marks a method that PhotonView.RPC may call.
/// </summary>
[AttributeUsage(AttributeTargets.Method)]
public class PunRPC : Attribute
{
}

/// <summary>
/// Network identity of an object; offline it is always owned by this client.
/// </summary>
public class PhotonView : UnityEngine.MonoBehaviour
{
    public bool isMine
    {
        get { return true; }
    }

    /// <summary>
    /// Runs at once every [PunRPC] method of that name and arity on this object's components.
    /// </summary>
    public void RPC(string methodName, PhotonTargets target, params object[] args)
    {
        foreach (UnityEngine.MonoBehaviour behaviour in GetComponents<UnityEngine.MonoBehaviour>())
        {
            foreach (MethodInfo method in behaviour.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (method.Name == methodName && method.GetParameters().Length == args.Length && method.IsDefined(typeof(PunRPC)))
                    method.Invoke(behaviour, args);
            }
        }
    }
}

/// <summary>
/// Network-wide instantiate and destroy, done locally.
/// </summary>
public static class PhotonNetwork
{
    public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, int group)
    {
        return UnityEngine.Object.Instantiate(Resources.Load<GameObject>(prefabName), position, rotation);
    }

    public static void Destroy(PhotonView targetView)
    {
        UnityEngine.Object.Destroy(targetView.gameObject);
    }
}
