using UnityEngine;

/// <summary>
/// While Fire1 is held, the light turns cyan and a Sparks prefab spawns every frame.
/// </summary>
public class ChangeTheColor : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
		if (Input.GetButton ("Fire1")) {
			gameObject.GetComponent<Light>().color = Color.cyan;
			Instantiate (Resources.Load ("Sparks"), gameObject.transform.position, gameObject.transform.rotation);
		}
	}
}
