using UnityEngine;

/// <summary>
/// Third-person orbit camera around the player, re-aligned to the up axis of any gravity zone the
/// player's BoxGravity reports.
/// </summary>
public class CameraOrbitCopy : MonoBehaviour
{

	private float colDist;

	//Orbit distance from player
	private float distance = 5.0f;

	//Axis sensitivity
	private float xSens = 1.0f;
	private float ySens = 1.0f;

	//Clamping for y axis
	private float yMin = -80.0f;
	private float yMax = 80.0f;

	//The actual axis
	private float xAxis;
	private float yAxis;
	private float zAxis;
	private float zoom;

	//The Player
	public GameObject player;

	public Vector3 offset;

	private Vector3 forward;

	private Rigidbody playerRigid;
	private BoxGravity gravityScript;
	
	
	void Start()
	{
		// Aims two units above the player's pivot; a gravity zone later replaces this with its own
		// up direction.
		offset = new Vector3 (0, 2, 0);
		Cursor.visible = false;
		// Locks and hides the cursor so mouse deltas drive the orbit instead of moving a pointer.
		Cursor.lockState = CursorLockMode.Locked;

		playerRigid = player.GetComponent<Rigidbody> ();
		gravityScript = player.GetComponent<BoxGravity> ();
	}

	void Update()
	{	
		if (player != null) {
			//Get the x and y axis using an axis system
			xAxis += Input.GetAxis ("Mouse X") * 2f;
			// Negated so moving the mouse up tilts the camera down; clamped to plus or minus 80
			// degrees so it never flips over the top.
			yAxis += Input.GetAxis ("Mouse Y") * -1f;
			yAxis = Mathf.Clamp (yAxis, yMin, yMax);
			zoom = Input.GetAxis ("Mouse ScrollWheel") * -1f;
			// Scroll is scaled by 10 and clamped to 2..10; one wheel notch of 0.1 moves the camera
			// one unit.
			distance = distance + zoom * 10f;
			distance = Mathf.Clamp (distance, 2, 10);



			transform.LookAt (player.transform.position + offset);


		}

		// Runs even when player is null, so gravityScript must still exist here.
		if (gravityScript.gravity != null) {
			float x = gameObject.transform.eulerAngles.x;
			float y = gameObject.transform.eulerAngles.y;
			float x1 = gravityScript.gravity.transform.eulerAngles.x;
			float y1 = gravityScript.gravity.transform.eulerAngles.y;
			float z1 = gravityScript.gravity.transform.eulerAngles.z;
			Debug.Log (x1 + " " + y1 + " " + z1);

			offset = gravityScript.gravity.up * 2f;
			// Mixes the camera's pitch with the zone's roll and pitch; LateUpdate then only moves
			// the position, so this tilt survives.
			transform.rotation = Quaternion.Euler(x -  z1, y, x1);
		}

		

	}

	// Calculate the x and y axis to be converted in quaternions
	void LateUpdate ()
	{
		if (player != null) {
			//Set up the axis system
			Vector3 axis = new Vector3 (0.0f, 0.0f, -distance);
			
			// Pitch comes from yAxis and yaw from xAxis; the vector (0,0,-distance) is rotated to
			// put the camera behind the target.
			Quaternion rotation = Quaternion.Euler (yAxis, xAxis, 0);
			
			transform.position = player.transform.position + offset + rotation * axis;

		}
	}
}
