using UnityEngine;

/// <summary>
/// Plays a random death clip at a random pitch, then removes itself after 5 seconds.
/// </summary>
public class DeathSound : MonoBehaviour {

	// Use this for initialization
	void Start () {
		var deathSound = Resources.LoadAll ("deaths");
		// The integer Range excludes its maximum, so it picks any clip in "deaths".
		int randVal = Random.Range (0, deathSound.Length);
		var source = gameObject.GetComponent<AudioSource> ();
		source.pitch = Random.Range (0.8f, 1.2f);
		source.PlayOneShot (deathSound[randVal] as AudioClip);
		Destroy (gameObject, 5f);


	}
}
