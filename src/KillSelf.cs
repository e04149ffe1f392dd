using UnityEngine;

/// <summary>
/// Destroys its object after delay seconds; changing delay after Start has no effect.
/// </summary>
public class KillSelf : MonoBehaviour {

	public float delay = 5f;

	// Use this for initialization
	void Start () {
		Destroy (gameObject, delay);
	}

}
