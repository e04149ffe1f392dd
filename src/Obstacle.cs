/*
 * Flashes a hit object from a hit colour back to its base colour and dims its core glow in line
 * with its remaining HP. Start picks the colours, starting HP and fade rate from the tag Friend,
 * Enemy or Obstacle. OnCollisionEnter arms the flash when a Laser, Enemy or Friend with a
 * different tag touches the object. Update then runs ColorChange each frame, and LateUpdate ends
 * the flash once the colour reaches resetColor.
 */
using UnityEngine;

public class Obstacle : MonoBehaviour {
	private float lerp;
	private Color changeColor = Color.cyan;
	private Color resetColor =  Color.white;
	private Color color;
	private Color coreColor;
	private float fadeRate;
	Renderer[] renderers;
	private bool active;
	private float HP;
	private float LightIntensity;
	private Color startCoreColor;
	private float startLightIntensity;

	void Start () {
		renderers = gameObject.GetComponentsInChildren<Renderer> ();
		switch (gameObject.tag) {
		case "Friend":
			changeColor = Color.yellow;
			resetColor = Color.cyan;
			coreColor = Color.white;
			var playerScript = gameObject.GetComponent<Player>();
			HP = playerScript.Health;
			LightIntensity = gameObject.GetComponent<Light>().intensity;
			fadeRate = 5f;
			break;

		case "Enemy":
			changeColor = Color.yellow;
			resetColor = Color.red;
			coreColor = Color.white;
			var cubeScript = gameObject.GetComponent<CubeMovement>();
			HP = cubeScript.HP;
			LightIntensity = gameObject.GetComponent<Light>().intensity;
			fadeRate = 5f;
			break;

		case "Obstacle":
		
			changeColor = Color.cyan;
			resetColor = Color.white;
			coreColor = Color.white;
			HP = 100;
			fadeRate = 1f;
			break;
		}
		startCoreColor = coreColor;
		startLightIntensity = LightIntensity;

	}
	
	// Update is called once per frame
	void Update () {
		if (active) {
			ColorChange ();
		}
	}

	void LateUpdate () {

		// The colour reaches resetColor once lerp hits 1, because Color.Lerp clamps; that takes
		// 0.2 seconds at fade rate 5 and one second at rate 1.
		if (color == resetColor && active) {
			active = false;
			lerp = 0;
			// Scales the starting glow, so it follows the remaining HP.
			coreColor = startCoreColor * (HP / 100);
			coreColor.a = 100;
			LightIntensity = startLightIntensity * (HP / 100);

			
		}
	}

	void OnCollisionEnter (Collision col) {

		if (col.gameObject.tag == "Laser" || col.gameObject.tag == "Enemy" || col.gameObject.tag == "Friend") {
			// Contacts with the same tag are ignored, so enemies bumping each other do not flash.
			if(col.gameObject.tag != gameObject.tag){
				active = true;
				// Resetting lerp makes a hit during a fade start the flash over.
				lerp = 0;
			}
		}
		
	}

	void ColorChange () {
		switch (gameObject.tag) {
		case "Friend":
			var playerScript = gameObject.GetComponent<Player>();
			HP = playerScript.Health;
			break;
		
		case "Enemy":
			var cubeScript = gameObject.GetComponent<CubeMovement>();
			HP = cubeScript.HP;
			break;

		default:
			HP = 100;
			break;
		}
		lerp += fadeRate * Time.deltaTime;

		color = Color.Lerp (changeColor, resetColor, lerp);

		for (int i = 0; i < renderers.Length; i++) {

			// The object's own renderer gets the flashing colour, while each renderer found in
			// Start gets emission of twice coreColor, which LateUpdate scales by HP.
			gameObject.GetComponent<Renderer>().material.SetColor("_Color", color);
			gameObject.GetComponent<Renderer>().material.SetColor("_EmissionColor", color);
			renderers[i].material.SetColor("_EmissionColor", coreColor * 2f);
		
		}
	}


}
