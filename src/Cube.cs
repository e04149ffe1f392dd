/*
 * Pushes a tagged cube away from any cube with the opposing tag that it hits, and takes health
 * from the one it hit. Start picks the opposing tag from the cube's own tag; with any other tag,
 * enemyTag stays unset and no collision matches.
 */
using UnityEngine;

public class Cube : MonoBehaviour
{
	private string enemyTag;

	private Player playerScript;
	private CubeMovement cubeScript;

	private float colForce = 200f;
	private Vector3 force;
	
	private Vector3 hitHeading;

	// Use this for initialization
	void Start ()
	{
		switch (gameObject.tag) {
		case "Enemy":
			enemyTag = "Friend";
			break;

		case "Friend":
			enemyTag = "Enemy";
			break;
		}
	}

	// Update is called once per frame
	void Update ()
	{
	}

	void OnCollisionEnter (Collision col)
	{
		if (col.gameObject.tag == enemyTag) {

			// The push is always 200 units along the line between the two centres, so each hit
			// deals 200/10 = 20 damage whatever the impact speed, unless the centres coincide.
			hitHeading = col.transform.position - gameObject.transform.position;
			force = hitHeading.normalized * colForce;

			var cubeRigid = gameObject.GetComponent<Rigidbody> ();
			cubeRigid.AddForce (-force);

			// A Friend cube damages the hit Enemy's CubeMovement.HP, and an Enemy cube damages the
			// hit Friend's Player.Health.
			switch(gameObject.tag){
			case "Friend":
				cubeScript = col.gameObject.GetComponent<CubeMovement>();
				cubeScript.HP -= force.magnitude/10;
				Debug.Log(force.magnitude/10);
				break;

			case "Enemy":
				playerScript = col.gameObject.GetComponent<Player>();
				playerScript.Health -= force.magnitude/10;
				break;
			}

		}
	}
}
