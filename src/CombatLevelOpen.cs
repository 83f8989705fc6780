using UnityEngine;

/// <summary>
/// Opens the gate while any object tagged Player is inside the trigger.
/// </summary>
public class CombatLevelOpen : MonoBehaviour {

	public Animator GateAnim;
	public bool GateOpen;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {

		GateAnim.SetBool ("Open", GateOpen);
	}

	void OnTriggerStay(Collider other){

		if (other.gameObject.tag == "Player") {
			GateOpen = true;
		}
	}

	void OnTriggerExit(Collider other){

		if (other.gameObject.tag == "Player") {
			// Any Player leaving closes the gate, even while another Player is still inside.
			GateOpen = false;
		}
	}
}
