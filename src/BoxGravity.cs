using UnityEngine;

/// <summary>
/// While inside a trigger tagged BoxGravity, reports that zone and pulls the Rigidbody along its down.
/// </summary>
public class BoxGravity : MonoBehaviour {

	public Transform gravity;

	private float gravityForce = 10f;

	void OnTriggerStay (Collider col) {
		if (col.tag == "BoxGravity") {
			gravity = col.transform;
			gameObject.GetComponent<Rigidbody> ().AddForce (-gravity.up * gravityForce);
		}
	}

	/// <summary>
	/// Leaving any trigger clears gravity, as it does for Laser.
	/// </summary>
	void OnTriggerExit () {
		gravity = null;
	}
}
