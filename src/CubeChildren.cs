/*
 * Breaks one child piece off an enemy cube once the parent's CubeMovement.HP reaches zero. The
 * piece is unparented, given a working collider and its own Rigidbody, flung along the parent's
 * enemyDir with random spin, and destroyed after 7 seconds. Update polls the parent every frame,
 * and the activated flag lets NoHealth run only once. The shrink and fade keep running every frame
 * after that.
 */
using UnityEngine;

public class CubeChildren : MonoBehaviour {

	private CubeMovement enemyParentScript;

	private Rigidbody CubeRigid;
	private BoxCollider Col;

	private float Drag = 0.5f;
	private float deathForce = 1000f;
	private float scale;
	private float lerp;
	private float colorLerp;
	private bool dead;
	private bool activated = true;


	// Use this for initialization
	void Start () {
		enemyParentScript = gameObject.GetComponentInParent<CubeMovement>();
		Col = gameObject.GetComponent<BoxCollider> ();
		// The collider stays off while the piece is attached and is only turned on in NoHealth.
		Col.enabled = false;
	}
	
	// Update is called once per frame
	void Update () {

		if (enemyParentScript.HP <= 0) {
			dead = true;
		}

		if (dead) {
			// Scale shrinks from 0.3 to 0 over four seconds at 0.25 per second; lerp keeps growing
			// past 1, but Mathf.Lerp clamps it.
			lerp += 0.25f * Time.deltaTime;
			scale = Mathf.Lerp (0.3f, 0f, lerp);
			transform.localScale = new Vector3 (scale, scale, scale);

			colorLerp += 0.5f * Time.deltaTime;
			colorLerp = Mathf.Clamp(colorLerp, 0,1);
			var cubeRenderer = gameObject.GetComponent<Renderer>();

			// Red and alpha fall from 5 to 0 over two seconds; after one second colorLerp is 0.5
			// and both are 2.5, while green and blue stay 0.
			float val = Mathf.Lerp(5f, 0f, colorLerp);

			Color vCol = new Color(100, 0,0 );
			vCol.r = val;
			vCol.a = val;
			
			cubeRenderer.material.SetColor("_EmissionColor", vCol);
			cubeRenderer.material.SetColor("_Color", vCol);
		}

		if (enemyParentScript.HP <= 0 && activated) {
			NoHealth();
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
		// enemyDir points from the nearest Friend towards the parent cube, so the piece flies away
		// from the target.
		CubeRigid.AddForce (enemyParentScript.enemyDir.normalized *deathForce);

		CubeRigid.AddTorque (new Vector3(Random.Range(0,100f), Random.Range(0, 100f), Random.Range(0, 100f)));
		var trail = Instantiate (Resources.Load ("FireTrail"), gameObject.transform.position 
		           + new Vector3(0,.3f,0), gameObject.transform.rotation) as GameObject;
		           trail.transform.parent = gameObject.transform;

		Destroy (gameObject, 7f);
	}
}
