/*
 * Sets this bar's x scale to the Friend Player's Health times 3, so 100 health gives 300.
 */
using UnityEngine;

public class HealthBar : MonoBehaviour {

	private Player playerScript;

	public GameObject player;

	private float HP;
	private float scale;
	private Transform bar;

	void Start () {

		player = GameObject.FindGameObjectWithTag("Friend");
		playerScript = player.GetComponent<Player> ();
		bar = gameObject.GetComponent<Transform> ();

	}

	void Update () {

		HP = playerScript.Health;

		if (HP <= 0) {
			// The bar removes itself once Health reaches zero.
			Destroy (gameObject);
		}
		
		scale = HP * 3;

		bar.transform.localScale = new Vector3 (scale, 25, 25);
	}


}
