/*
 * Breaks one child piece off the player once the parent Player's Health reaches zero. NoHealth
 * unparents the piece, enables its collider, gives it a Rigidbody without gravity, flings it along
 * the parent's enemyDir with random spin, and attaches a cyan fire trail. Update calls NoHealth
 * only once through the activated flag, then shrinks and fades the piece every frame.
 */
using UnityEngine;

public class PlayerChildren : MonoBehaviour {

	private Player parentScript;
	private GameObject parent;
	private Rigidbody CubeRigid;
	private BoxCollider Col;

	private float Drag = 0.5f;
	private float deathForce = 1000f;
	private float scale;
	private float lerp;
	private float colorLerp;
	private bool activated = true;

	// Use this for initialization
	void Start () {
		parentScript = gameObject.GetComponentInParent<Player> ();
		Col = gameObject.GetComponent<BoxCollider> ();
		// The box collider stays off while the piece is attached to the player.
		Col.enabled = false;
	}
	
	// Update is called once per frame
	void Update () {

		if (parentScript.Health <= 0 && activated) {
			NoHealth();
		}

		if (parentScript.Health <= 0) {
			lerp += 0.25f * Time.deltaTime;
			// Scale falls from 0.3 to 0 over four seconds; Mathf.Lerp clamps once lerp passes 1.
			scale = Mathf.Lerp (0.3f, 0f, lerp);
			transform.localScale = new Vector3 (scale, scale, scale);

			colorLerp += 0.5f * Time.deltaTime;
			colorLerp = Mathf.Clamp(colorLerp, 0,1);
			var cubeRenderer = gameObject.GetComponent<Renderer>();

			// Green, blue and alpha fall from 5 to 0 over two seconds; after 0.5 seconds colorLerp
			// is 0.25 and each is 3.75, while red stays 0.
			float val = Mathf.Lerp(5f, 0f, colorLerp);

			Color vCol = new Color(0, 100,100 );
			vCol.b = val;
			vCol.g = val;
			vCol.a = val;
			
			cubeRenderer.material.SetColor("_EmissionColor", vCol);
			cubeRenderer.material.SetColor("_Color", vCol);
		}
	}

	void NoHealth () {
		activated = false;
		gameObject.transform.parent = null;
		Col.enabled = true;
		gameObject.AddComponent<Rigidbody> ();
		CubeRigid = gameObject.GetComponent<Rigidbody> ();
		CubeRigid.useGravity = false;
		CubeRigid.mass = 1f;
		CubeRigid.drag = Drag;
		CubeRigid.angularDrag = 0;
		Col.size = Vector3.one;
		// enemyDir stays zero until an enemy has hit the player, and a zero vector normalizes to
		// zero, so in that case the piece only spins.
		CubeRigid.AddForce (parentScript.enemyDir.normalized * deathForce);

		CubeRigid.AddTorque (new Vector3(Random.Range(0,100f), Random.Range(0, 100f), Random.Range(0, 100f)));
		var trail = Instantiate (Resources.Load ("FireTrail"), gameObject.transform.position 
		                         + new Vector3(0,.3f,0), gameObject.transform.rotation) as GameObject;
		// Parenting the trail makes it follow the piece and go with it when the piece is destroyed
		// after 7 seconds.
		trail.transform.parent = gameObject.transform;
		var trailRenderer = trail.GetComponent<ParticleSystemRenderer> ();
		trailRenderer.material.SetColor ("_EmissionColor", Color.cyan);
		Destroy (gameObject, 7f);
	}
}
