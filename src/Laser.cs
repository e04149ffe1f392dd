/*
 * Moves a bolt along its negative forward axis at 100 units per second, damages enemies it hits,
 * and leaves a particle burst that inherits the last gravity field the bolt was in. Start gives
 * the bolt a two-second life and excludes the player's box collider from its hits.
 */
using UnityEngine;

public class Laser : MonoBehaviour
{
	private Player playerScript;
	private GameObject player;

	private Transform source;

	public float pushForce;
	public Object Particles;

	private bool dead;
	public bool gravity;
	public Vector3 gDir;


	// Use this for initialization
	void Start ()
	{
		Destroy (gameObject, 2);
		gravity = false;
		gDir = Vector3.zero;
		
		player = GameObject.FindGameObjectWithTag ("Friend");
		Physics.IgnoreCollision (gameObject.GetComponent<Collider> (), player.GetComponent<BoxCollider> ());

		source = gameObject.transform.FindChild("Emitter");
	}
	
	// Update is called once per frame
	void Update ()
	{
		transform.position += transform.forward * Time.deltaTime * -100;

	}

	void OnCollisionEnter (Collision col)
	{

		dead = true;

		// The burst receives the gravity flag and direction, which ParticleGravity uses to bend
		// the sparks inside a BoxGravity field.
		var particles = Instantiate (Particles, source.position, gameObject.transform.rotation) as GameObject;
		
		var particleSc = particles.GetComponent<ParticleGravity> ();
		
		particleSc.inTrigger = gravity;
		
		particleSc.gravity = gDir;

		// Each enemy hit takes 10 HP, and the bolt is destroyed in LateUpdate at the end of this
		// frame.
		if (col.gameObject.tag == "Enemy") {
			CubeMovement enemyScript = col.gameObject.GetComponent<CubeMovement> ();
			enemyScript.HP -= 10;
		}
	}
	
	void OnTriggerStay (Collider col)
	{
		if (col.gameObject.tag == "BoxGravity") {
			gravity = true;
			gDir = col.gameObject.transform.up;
		} 
	}
	
	void OnTriggerExit ()
	{
		gravity = false;
	}

	void LateUpdate ()
	{
		if (dead) {
			Destroy (gameObject);
			
		}
	}
}
