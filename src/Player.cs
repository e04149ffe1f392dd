/*
 * Steers the player cube from camera-relative input with torque and forces, fires spread lasers
 * towards whatever the main camera looks at, and shrinks the cube once Health is gone. Update runs
 * the three movement methods, then firing and dampening. Each movement method refreshes forward
 * from the camera before using it. enemyDir records the direction away from the last enemy that
 * hit the player, and PlayerChildren uses it to fling pieces.
 */
using UnityEngine;

public class Player : MonoBehaviour
{
	
	public RaycastHit hit;
	private float rotForce = 500.0f;
	private float colForce = 2000.0f;
	private float moveForce = 100.0f;
	private float delay = 0.1f;
	public float Health = 100;
	private float min = -2.0f;
	private float max = 2.0f;
	private float lerp;
	private float Drag = 2; 

	private CubeMovement badScript;

	public Vector3 enemyDir;



	Rigidbody cubeRigid;
	public Camera Cam;
	private Quaternion laserRot;
	public Vector3 laserHeading;

	private Vector3 forward;
	// Use this for initialization
	void Start ()
	{
		Cam = Camera.main;
		cubeRigid = gameObject.GetComponent<Rigidbody> ();

	
	}
	
	// Update is called once per frame
	void Update ()
	{
		ForwardMovement ();
		HorizontalMovement ();
		VerticalMovement ();

		// delay holds the next allowed fire time; setting it to now plus 0.2 limits firing to
		// about five shots per second.
		if (Input.GetButton ("Fire1") && delay < Time.time && Health > 0) {
			// A zero distance after the raycast, which only checks layer mask 1 within 1500 units,
			// is treated as a miss.
			hit.distance = 0;

			var source = gameObject.GetComponent<AudioSource>();
			source.Play();

			delay = 0.2f;
			delay += Time.time;
			
			Physics.Raycast (Cam.transform.position, Cam.transform.forward, out hit, 1500, 1, QueryTriggerInteraction.Ignore);

			if (hit.distance == 0) {
				laserHeading = -Cam.transform.forward;
			}
			
			else {
				// The heading points from the hit point back to the player, the reverse of travel,
				// because Laser moves along its negative forward axis.
				laserHeading = gameObject.transform.position - hit.point;
			}

			laserRot = Quaternion.LookRotation (laserHeading);  
			
			var laserPrefab = Resources.Load ("Laser", typeof(GameObject));

			// Each spread angle is random between -2 and 2 degrees; the bolt spawns one unit ahead
			// along the camera's forward axis.
			Quaternion spread = Quaternion.Euler(new Vector3(Random.Range(min, max), Random.Range(min, max), Random.Range(min, max)));
			Instantiate (laserPrefab, gameObject.transform.position + Cam.transform.forward, laserRot * spread);


		}
		if (Input.GetButton ("Dampen")) {
			var pRigid = gameObject.GetComponent<Rigidbody> ();
			
			// While Dampen is held, a force of twice the current velocity pushes against the
			// motion each frame.
			pRigid.AddForce (-pRigid.velocity * 2);
		}



	}
	
	void LateUpdate ()
	{
		if (Health <= 0) {
			Destroy (gameObject, 4f);
			// The cube shrinks from 0.3 to 0 over four seconds.
			lerp += 0.25f * Time.deltaTime;
			float scale = Mathf.Lerp(0.3f, 0f, lerp);
			transform.localScale = new Vector3(scale, scale, scale);
		}
	}
	
	void ForwardMovement ()
	{	
		if (Input.GetButton ("Vertical") && Health > 0) {
			
			ForwardVector ();
			
			Vector3 rollAxis = Cam.transform.right;
			
			var val = Input.GetAxis ("Vertical");
			
			cubeRigid.AddTorque (rollAxis * val * rotForce * Time.deltaTime);
			
			cubeRigid.AddForce (forward * val * Time.deltaTime * moveForce);
		}
	}

	void HorizontalMovement ()
	{
		if (Input.GetButton ("Horizontal") && Health > 0) {

			ForwardVector();

			Vector3 rollAxis = Cam.transform.forward;

			var val = Input.GetAxis("Horizontal") * -1;

			cubeRigid.AddTorque (rollAxis * val * rotForce * Time.deltaTime);
			// Crossing forward with world up gives a horizontal side direction; with forward
			// (0,0,1) it is (0,0,1)×(0,1,0) = (-1,0,0).
			cubeRigid.AddForce(Vector3.Cross(forward, Vector3.up) * val * moveForce * Time.deltaTime);
		}

	}

	void VerticalMovement ()
	{
		if (Input.GetButton ("Jump") && Health > 0) {

			ForwardVector();
			
			var val = Input.GetAxis("Jump");

			// With forward (0,0,1) the cross with right is (0,1,0), and the force is that
			// direction times -val.
			cubeRigid.AddForce(Vector3.Cross(forward, Vector3.right) * -val * moveForce * Time.deltaTime);
		}
		
	}

	void ForwardVector () {
		forward = Cam.transform.forward;
		forward = forward.normalized;
	}

	void OnCollisionEnter (Collision col)
	{

		if (col.gameObject.tag == "Enemy") {
			enemyDir = gameObject.transform.position - col.transform.position;

				}
	}
}
