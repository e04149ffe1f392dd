/*
 * Drives an enemy cube towards the nearest object tagged Friend by rolling it with torque and
 * pushing it with force, and spawns a death effect when its HP runs out. Each Update, while the
 * cube is alive and the Player found in Start still has Health, findEnemy refreshes the target and
 * enemyDir, which CubeChildren reads when the cube breaks apart. Inside a BoxGravity trigger the
 * cube only rolls about the field's up axis. Outside a trigger it also matches the target's
 * velocity and pushes towards it.
 */
using UnityEngine;

public class CubeMovement : MonoBehaviour
{
	private string enemyTag = "Friend";
	public Vector3 enemyDir;

	private float moveTorque = 10000.0f;
	private float nearestDist = 0;
	private float moveSpeed = 100.0f;
	private float enemyDist;
	private bool inGravity;
	public float HP = 100;
	private bool dead;
	private Vector3 nearestHeading;
	private Vector3 cubePos;
	private Vector3 enemyPos;
	private Vector3 enemyHeading;
	private GameObject nearestEnemy;
	private GameObject[] enemyList;
	Rigidbody cubeRigid;
	private Player enemyScript;

	private Transform gravity;

	/// <summary>
	/// Compares squared distances, so only targets under 100000 (about 316 units away) count. If
	/// nobody is in range, the previous target stays.
	/// </summary>
	private void findEnemy (string enemyTag)
	{

		cubePos = gameObject.transform.position;
		enemyList = GameObject.FindGameObjectsWithTag (enemyTag);
		nearestDist = 100000;

		for (int i = 0; i < enemyList.Length; i++) {
			enemyPos = enemyList [i].transform.position;
			// The heading runs from the target to this cube, which is why movement uses its
			// negative.
			enemyHeading = cubePos - enemyPos;
			enemyDist = enemyHeading.sqrMagnitude;


			if (enemyDist < nearestDist) {
				nearestDist = enemyDist;
				nearestHeading = enemyHeading;
				nearestEnemy = enemyList [i];
			}
		}
	}

	// Use this for initialization
	void Start () {

		nearestDist = 1000;
		// Only the first object tagged Friend is taken, and its Health reaching zero stops all
		// chasing.
		enemyScript = GameObject.FindGameObjectWithTag ("Friend").GetComponent<Player> ();

	}
	
	// Update is called once per frame
	void Update () {

		if (HP <= 0) {
			if(!dead){
			// The dead flag keeps the effect to a single spawn; LateUpdate then destroys the cube.
			Instantiate(Resources.Load("PlayDeath"), gameObject.transform.position, gameObject.transform.rotation);
				dead = true;
			}
		} 
		else {

			if(enemyScript.Health <= 0){

			}
			else{
			findEnemy (enemyTag);

		

			enemyDir = nearestHeading.normalized;
			cubeRigid = gameObject.GetComponent<Rigidbody> ();

			// The flat heading crossed with the same heading raised by one gives a horizontal axis
			// perpendicular to enemyDir; e.g. enemyDir (1,0,0) gives (1,0,0)×(1,1,0) = (0,0,1).
			Vector3 rollAxis = Vector3.Cross (new Vector3 (enemyDir.x, 0.0f, enemyDir.z), new Vector3 (enemyDir.x, 1.0f, enemyDir.z));

			if (inGravity) {
				cubeRigid.AddTorque (Vector3.Cross (gravity.transform.up, enemyDir) * Time.deltaTime * -moveTorque);

			} else {
				cubeRigid.AddTorque (rollAxis * Time.deltaTime * moveTorque);
				// The first force closes the gap between the target's velocity and this cube's,
				// and the second pushes along -enemyDir towards the target; both scale with
				// deltaTime.
				cubeRigid.AddForce((nearestEnemy.gameObject.GetComponent<Rigidbody>().velocity - gameObject.GetComponent<Rigidbody>().velocity) * Time.deltaTime * moveSpeed/5);
				cubeRigid.AddForce (enemyDir * Time.deltaTime * -moveSpeed);
					}
			}
		}
	}

	void LateUpdate () {
		if (dead) {
			Destroy(gameObject, 0.1f);
			
		}
	}
	
	void OnTriggerStay (Collider col) {
		// inGravity is only ever cleared here, by staying in contact with some other trigger.
		if (col.tag == "BoxGravity") {
			inGravity = true;
			gravity = col.transform;

		} else {
			inGravity = false;
		}
	}
}
