/*
 * Fills the scene at start with 30 Red Cube prefabs and 30 of each obstacle prefab, placed at
 * random within ±100 units of the origin on each axis. It also reloads the active scene when
 * Cancel is pressed. The index argument picks a name from cube or obstacles, and Resources.Load
 * turns that name into a prefab.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class DoStuff : MonoBehaviour {

	private float yMin;
	private float yMax = 100;
	private float zRange = 50;
	string[] cube = { "Red Cube"};
	string[] obstacles = { "Obstacle1", "Obstacle2", "Obstacle3"};
	private Vector3 randPos;
	
	void Start () {
		SpawnCubes (30, 0, 100f, 100f, 100f);
		SpawnObstacles (30, 0, 100f, 100f, 100f);
		SpawnObstacles (30, 1, 100f, 100f, 100f);
		SpawnObstacles (30, 2, 100f, 100f, 100f);
	}

	void Update()
	{
		if (Input.GetButtonDown ("Cancel")) {
			// Reloading by name restarts the scene, so Start spawns a fresh random layout.
			SceneManager.LoadScene(SceneManager.GetActiveScene().name);
		}

	}

	void SpawnCubes (int number, int index, float xRange, float yRange, float zRange) {
		for (int i = 0; i < number; i++) {
			var spawned = Instantiate (Resources.Load (cube[index])) as GameObject;
			spawned.transform.position = new Vector3 (Random.Range(-xRange, xRange), Random.Range (-yRange, yRange), Random.Range (-zRange, zRange));
		}
	}

	void SpawnObstacles (int number, int index, float xRange, float yRange, float zRange) {
		for (int i = 0; i < number; i++) {
			var spawned = Instantiate (Resources.Load (obstacles[index])) as GameObject;
			
			randPos = new Vector3(Random.Range(-xRange, xRange), Random.Range (-yRange, yRange), Random.Range (-zRange, zRange));
			
			spawned.transform.position = randPos;

			if(obstacles[index] == "Obstacle3"){

				// Obstacle3 pieces are lowered by about 6 units with up to 0.1 of jitter, and
				// about half of them are turned 90 degrees about y.
				spawned.transform.Translate(new Vector3(0, -6 + Random.Range(-0.1f, 0.1f), 0));
				if(Random.value > 0.5f){
					spawned.transform.Rotate(new Vector3(0, 90, 0));
				}
			}
		}
	}
}
