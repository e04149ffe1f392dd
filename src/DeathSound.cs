using UnityEngine;

/// <summary>
/// Plays a random death clip at a random pitch, then removes itself after 5 seconds.
/// </summary>
public class DeathSound : MonoBehaviour {

	// Use this for initialization
	void Start () {
		var deathSound = Resources.LoadAll ("deaths");
		// The integer Range excludes 10, so it picks indices 1 to 9, which needs at least 10 clips
		// in "deaths"; index 0 is never chosen.
		int randVal = Random.Range (1, 10);
		var source = gameObject.GetComponent<AudioSource> ();
		source.pitch = Random.Range (0.8f, 1.2f);
		source.PlayOneShot (deathSound[randVal] as AudioClip);
		Destroy (gameObject, 5f);


	}
}
