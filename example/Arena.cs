/*
 * Builds, in code, every prefab the scripts load by path and the arena scene, then loads that
 * scene. Register must run before the load. It fills Resources, which takes each prefab out of the
 * live scene, and it hands Build to the scene manager. The immediate LoadScene then runs Build,
 * and every later reload runs it again. Build makes the player, camera, HUD and level object, and
 * keeps three of them in static fields. Body and Pieces shape both the player and the enemy
 * prefab.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The host's part that Unity would load from its files: the arena scene and the prefabs of
/// Resources, built in code. Art (meshes, materials, sounds) is blank placeholders.
/// </summary>
public static class Arena {

	/// <summary>
	/// Replaced by each Build, so after a reload these refer to the new scene's objects.
	/// </summary>
	public static GameObject player;
	public static GameObject healthBar;
	public static Text text;

	public static void Load () {
		Register ();
		SceneManager.LoadScene ("Arena");
	}

	static void Register () {
		var redCube = Body ("Red Cube", "Enemy", 2.5f, typeof (Renderer), typeof (Light), typeof (CubeMovement), typeof (Cube), typeof (Obstacle));
		Pieces<CubeChildren> (redCube);
		Resources.Register ("Red Cube", redCube);

		var sizes = new[] { new Vector3 (4, 4, 4), new Vector3 (2, 12, 2), new Vector3 (12, 1, 4) };
		for (int i = 0; i < 3; i++) {
			var obstacle = new GameObject ("Obstacle" + (i + 1), typeof (BoxCollider), typeof (Renderer), typeof (Obstacle)) { tag = "Obstacle" };
			obstacle.transform.localScale = sizes[i];
			if (i == 0) {
				// The gravity zone: a trigger above Obstacle1.
				var zone = new GameObject ("Gravity zone", typeof (BoxCollider)) { tag = "BoxGravity" };
				zone.GetComponent<BoxCollider> ().isTrigger = true;
				// As a child, the zone is copied along with every Obstacle1 instance.
				zone.transform.parent = obstacle.transform;
				zone.transform.localPosition = new Vector3 (0, 8, 0);
				zone.transform.localScale = new Vector3 (12, 12, 12);
			}
			Resources.Register (obstacle.name, obstacle);
		}

		var hit = new GameObject ("Laser hit", typeof (ParticleSystem), typeof (ParticleGravity), typeof (KillSelf));
		hit.GetComponent<KillSelf> ().delay = 1;
		Resources.Register ("Laser hit", hit);
		var laser = Body ("Laser", "Laser", 0.5f, typeof (Laser));
		// The hit prefab is made first so that the laser can hold it.
		laser.GetComponent<Laser> ().Particles = hit;
		new GameObject ("Emitter").transform.parent = laser.transform;
		Resources.Register ("Laser", laser);

		var sparks = new GameObject ("Sparks", typeof (ParticleSystem), typeof (KillSelf));
		sparks.GetComponent<KillSelf> ().delay = 0.1f;
		Resources.Register ("Sparks", sparks);
		Resources.Register ("FireTrail", new GameObject ("FireTrail", typeof (ParticleSystem), typeof (ParticleSystemRenderer)));
		Resources.Register ("PlayDeath", new GameObject ("PlayDeath", typeof (AudioSource), typeof (DeathSound)));
		// The names under deaths/ are what LoadAll of that folder matches: death0 to death9.
		for (int i = 0; i < 10; i++)
			Resources.Register ("deaths/death" + i, new AudioClip { name = "death" + i });

		// Build is stored here, not run; it runs on each load of Arena, the first one from Load.
		SceneManager.Register ("Arena", Build);
	}

	static void Build () {
		player = Body ("Player", "Friend", 1, typeof (Renderer), typeof (Light), typeof (AudioSource), typeof (Player), typeof (Cube), typeof (Obstacle), typeof (BoxGravity), typeof (ChangeTheColor));
		Pieces<PlayerChildren> (player);
		var camera = new GameObject ("Main Camera", typeof (Camera), typeof (CameraOrbitCopy)) { tag = "MainCamera" };
		camera.GetComponent<CameraOrbitCopy> ().player = player;
		healthBar = new GameObject ("Health bar", typeof (HealthBar));
		text = new GameObject ("Enemies left", typeof (Text), typeof (EnemysLeft)).GetComponent<Text> ();
		new GameObject ("Level", typeof (DoStuff));
	}

	// A weightless cube with a Rigidbody and a box collider as wide as its scale.
	static GameObject Body (string name, string tag, float scale, params System.Type[] components) {
		var body = new GameObject (name, components) { tag = tag };
		body.AddComponent<BoxCollider> ();
		// There is no built-in gravity, so only forces that scripts add move these bodies.
		body.AddComponent<Rigidbody> ().useGravity = false;
		body.transform.localScale = new Vector3 (scale, scale, scale);
		return body;
	}

	// Eight corner pieces, each with its own renderer and collider.
	static void Pieces<T> (GameObject body) where T : MonoBehaviour {
		float corner = body.transform.localScale.x / 4;
		for (int i = 0; i < 8; i++) {
			var piece = new GameObject ("Piece", typeof (Renderer), typeof (BoxCollider), typeof (T));
			piece.transform.parent = body.transform;
			// The bits of i pick the corner: i % 2 for x, i / 2 % 2 for y and i / 4 for z. Each
			// bit is shifted by -0.5 and scaled by 2 x corner, so every offset is plus or minus a
			// quarter of the body's scale. For the 2.5 enemy, i = 5 gives (0.625, -0.625, 0.625).
			piece.transform.localPosition = new Vector3 (i % 2 - 0.5f, i / 2 % 2 - 0.5f, i / 4 - 0.5f) * 2 * corner;
			piece.transform.localScale = new Vector3 (0.3f, 0.3f, 0.3f);
		}
	}
}
