using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Counts objects tagged Enemy every frame, broken-off pieces included if they keep the tag.
/// </summary>
public class EnemysLeft : MonoBehaviour {

	private float amount;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		var enemy = GameObject.FindGameObjectsWithTag ("Enemy");
		amount = enemy.Length;

		var txt = gameObject.GetComponent<Text>();

		txt.text = "Enemies left: " + amount;
	}
}
