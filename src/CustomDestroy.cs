/*
 * Only the owning client schedules a networked destroy of this object after m_TimeOut seconds,
 * optionally unparenting its children first so they stay.
 */
using UnityEngine;

public class CustomDestroy : MonoBehaviour {

	[SerializeField]
	private bool m_DetachChildren;
	[SerializeField]
	private float m_TimeOut = 1.0f;

	// Use this for initialization
	private void Awake()
	{
		if (GetComponent<PhotonView>().isMine) {

			Invoke("DestroyNow", m_TimeOut);
		}
	}

	private void DestroyNow()
	{
		if (m_DetachChildren)
		{
			transform.DetachChildren();
		}
		PhotonNetwork.Destroy(GetComponent<PhotonView>());
	}
}
