/*
 * Runs the example arena through the engine's frame loop and checks the game's behaviour from
 * outside: movement, shooting, damage, death effects, HUD and camera. Each test starts from
 * Arena.Load, mostly through EmptyArena. It then alternates Frames, which replaces the held input
 * before stepping, with Spawn of registered prefabs at chosen points. It asserts on positions,
 * velocities, health, colours and text. A frame is 0.02 s, so 50 frames are one second, and a
 * Destroy called between frames takes effect at the end of the next Step.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The stand-in's scene is static: one test at a time.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// The jobs, run through the arena as the example builds it.
/// </summary>
public class ArenaTests {

	// The arena after its first frames, cleared of enemies and obstacles so that a test places its own;
	// returns the player.
	static GameObject EmptyArena () {
		Arena.Load ();
		Frames (1);
		foreach (var o in GameObject.FindGameObjectsWithTag ("Enemy").Concat (GameObject.FindGameObjectsWithTag ("Obstacle")))
			Object.Destroy (o);
		// Objects destroyed between frames are removed at the end of the first of these frames.
		Frames (5);
		return Arena.player;
	}

	static void Frames (int count, string input = null, float value = 1) {
		// The previous call's input is dropped, so a button held in one call is released in the
		// next.
		Input.Clear ();
		if (input != null)
			Input.Set (input, value);
		for (int i = 0; i < count; i++)
			Engine.Step ();
	}

	static GameObject Spawn (string prefab, float x, float y, float z) =>
		(GameObject)Object.Instantiate (Resources.Load (prefab), new Vector3 (x, y, z), Quaternion.identity);

	// Obstacle1's gravity zone centred at (0, 0, z), turned about z by roll degrees.
	static Transform Zone (float z, float roll) {
		// Obstacle1 sits 8 below the point and its zone child 8 above it, so the zone is centred
		// at (0, 0, z). The obstacle's own box, 4 high, spans y -10 to -6 and stays clear of a
		// body at the origin.
		var zone = Spawn ("Obstacle1", 0, -8, z).transform.FindChild ("Gravity zone");
		// Turning about z makes the zone's up (-sin roll, cos roll, 0): with roll 90 it is (-1, 0,
		// 0), so its down is +x.
		zone.localRotation = Quaternion.Euler (0, 0, roll);
		return zone;
	}

	static GameObject[] Lasers => GameObject.FindGameObjectsWithTag ("Laser");

	/// <summary>
	/// A colour that was never set reads as default (0, 0, 0, 0).
	/// </summary>
	static Color Flash (Component cube) => cube.GetComponent<Renderer> ().material.GetColor ("_Color");

	static Vector3[] Velocities (Component effect) {
		var particles = new ParticleSystem.Particle[100];
		int count = effect.GetComponent<ParticleSystem> ().GetParticles (particles);
		return particles.Take (count).Select (p => p.velocity).ToArray ();
	}

	static void Near (Vector3 expected, Vector3 actual) => Assert.True ((expected - actual).magnitude < 0.01f, expected + " != " + actual);

	[Fact]
	public void LevelSpawnsAtRandomAndCancelReloadsIt () {
		Arena.Load ();
		Frames (1);
		var enemies = GameObject.FindGameObjectsWithTag ("Enemy");
		var obstacles = GameObject.FindGameObjectsWithTag ("Obstacle");
		Assert.Equal (30, enemies.Count (o => o.name == "Red Cube(Clone)"));
		for (int i = 1; i <= 3; i++)
			Assert.Equal (30, obstacles.Count (o => o.name == "Obstacle" + i + "(Clone)"));
		foreach (var o in enemies.Concat (obstacles)) {
			var p = o.transform.position + new Vector3 (0, o.name == "Obstacle3(Clone)" ? 6 : 0, 0);
			Assert.True (new[] { p.x, p.y, p.z }.All (c => c >= -100.1f && c <= 100.1f), o.name + " at " + p);
		}
		// Both turned and unturned copies must occur among the 30, which a fixed rotation would
		// fail.
		Assert.InRange (obstacles.Count (o => o.transform.eulerAngles.y > 89), 1, 29);

		var player = Arena.player;
		player.GetComponent<Player> ().Health = 40;
		// Cancel's reload waits until the frame ends. Engine.Clear then marks all old objects
		// destroyed, so old references compare equal to null, and the next frame runs the new
		// scene.
		Frames (1, "Cancel");
		Frames (1);
		Assert.True (player == null && enemies[0] == null && obstacles[0] == null);
		Assert.Equal (100, Arena.player.GetComponent<Player> ().Health);
		Assert.Equal (30, GameObject.FindGameObjectsWithTag ("Enemy").Length);
	}

	[Fact]
	public void InputPushesAndRollsThePlayerRelativeToTheCamera () {
		var player = EmptyArena ();
		Frames (50, "Vertical");
		Assert.True (player.transform.position.z > 0.5f);
		Assert.True (player.GetComponent<Rigidbody> ().angularVelocity.x > 1);
		Frames (50, "Horizontal");
		Assert.True (player.transform.position.x > 0.5f);
		Frames (50, "Jump");
		Assert.True (System.Math.Abs (player.transform.position.y) > 0.5f);
	}

	[Fact]
	public void NegativeInputPushesBackDampenBrakesAndDeadPlayersDoNotMove () {
		var player = EmptyArena ();
		var body = player.GetComponent<Rigidbody> ();
		Frames (50, "Vertical", -1);
		Assert.True (body.velocity.z < -0.5f);
		float speed = body.velocity.magnitude;
		Frames (50, "Dampen");
		Assert.True (body.velocity.magnitude < speed / 2);
		player.GetComponent<Player> ().Health = 0;
		Frames (1);
		var velocity = body.velocity;
		Frames (10, "Vertical");
		// The player has no drag and no gravity, so an exactly unchanged velocity means no force
		// was applied.
		Assert.Equal (velocity, body.velocity);
	}

	[Fact]
	public void FireAimsALaserAtTheCrosshairWithTheShotSound () {
		var player = EmptyArena ();
		// The obstacle spans y 0 to 4 and z 8 to 12, in the line of the aim, so the laser must
		// turn toward it.
		Spawn ("Obstacle1", 0, 2, 10);
		Frames (1, "Fire1");
		var laser = Assert.Single (Lasers).transform;
		Near (new Vector3 (0, 0, 1), laser.position);
		Assert.True ((-laser.forward - new Vector3 (0, 2, 8).normalized).magnitude < 0.07f);
		Assert.True (player.GetComponent<AudioSource> ().isPlaying);
	}

	[Fact]
	public void ShotsGoAlongTheCameraAtMostEveryFifthOfASecondAndNotOnceDead () {
		var player = EmptyArena ();
		Frames (10, "Fire1");
		var laser = Assert.Single (Lasers).transform;
		Assert.True ((-laser.forward - new Vector3 (0, 0, 1)).magnitude < 0.07f);
		// Ten held frames gave one shot and twelve give two, so shots are at least ten frames (0.2
		// s) apart.
		Frames (2, "Fire1");
		Assert.Equal (2, Lasers.Length);
		player.GetComponent<Player> ().Health = 0;
		Frames (20, "Fire1");
		Assert.Equal (2, Lasers.Length);
	}

	[Fact]
	public void LaserHitsAnEnemyAheadAndLeavesSparksThatOutsideZonesKeepTheirCourse () {
		EmptyArena ();
		var enemy = Spawn ("Red Cube", 0, 0, 20);
		Frames (1, "Fire1");
		// The laser covers 2 units a frame and the enemy's near face is at z 18.75 (20 - 1.25),
		// well within 15 frames. The hit costs 10 of its 100 HP.
		Frames (15);
		Assert.Equal (90, enemy.GetComponent<CubeMovement> ().HP);
		Assert.Empty (Lasers);
		var sparks = Assert.Single (Object.FindObjectsOfType<ParticleGravity> ());
		Assert.InRange (sparks.transform.position.z, 15, 20);
		var before = Velocities (sparks);
		Frames (1);
		Assert.Equal (before, Velocities (sparks));
	}

	[Fact]
	public void UnhitLaserFliesAHundredUnitsASecondForTwoSeconds () {
		EmptyArena ();
		Frames (1, "Fire1");
		var laser = Lasers[0];
		var start = laser.transform.position;
		Frames (1);
		// 100 units a second times 0.02 s is 2 units per frame.
		Assert.Equal (2, (laser.transform.position - start).magnitude, 3);
		Frames (99);
		Assert.True (laser != null);
		// The laser lives through 100 frames after the one that fired it, 2 s, and is gone after
		// one more.
		Frames (1);
		Assert.True (laser == null);
	}

	[Fact]
	public void LaserPassesThroughThePlayerWhoFiredIt () {
		EmptyArena ();
		// Spawned at the origin, the laser overlaps the player from its first step, yet it must
		// survive and leave no hit effect.
		var laser = Spawn ("Laser", 0, 0, 0);
		Frames (1);
		Assert.True (laser != null);
		Assert.Empty (Object.FindObjectsOfType<ParticleGravity> ());
	}

	[Fact]
	public void SparksOfALaserInAZoneArePulledAlongTheZonesDown () {
		EmptyArena ();
		var zone = Zone (20, 90);
		Spawn ("Red Cube", 0, 0, 20);
		Frames (1, "Fire1");
		Frames (15);
		var sparks = Assert.Single (Object.FindObjectsOfType<ParticleGravity> ());
		var before = Velocities (sparks);
		Frames (1);
		var after = Velocities (sparks);
		// With roll 90 the zone's up is (-1, 0, 0), so each particle's velocity must gain 0.2
		// along +x in one frame.
		Assert.All (Enumerable.Range (0, before.Length), i => Near (before[i] - zone.up * 0.2f, after[i]));
	}

	[Fact]
	public void EnemiesChaseThePlayerOrRollAboutAZonesUp () {
		EmptyArena ().GetComponent<Rigidbody> ().velocity = new Vector3 (10, 0, 0);
		var chaser = Spawn ("Red Cube", 0, 0, 30).GetComponent<Rigidbody> ();
		Zone (-30, 90);
		var rolling = Spawn ("Red Cube", 0, 0, -30).GetComponent<Rigidbody> ();
		Frames (50);
		// The chaser starts 30 ahead and must close in and follow the player's +x motion, while
		// the enemy in the zone must stay exactly at z -30.
		Assert.True (chaser.transform.position.z < 29.5f);
		Assert.True (chaser.angularVelocity.x < -1);
		Assert.True (chaser.velocity.x > 2);
		Assert.Equal (-30, rolling.transform.position.z);
		Assert.True (rolling.angularVelocity.y > 1);
	}

	[Fact]
	public void EnemiesStopChasingADeadPlayer () {
		EmptyArena ().GetComponent<Player> ().Health = 0;
		var enemy = Spawn ("Red Cube", 0, 0, 30).GetComponent<Rigidbody> ();
		Frames (50);
		// With no drag and no gravity, any force would leave a nonzero velocity.
		Assert.Equal (Vector3.zero, enemy.velocity);
	}

	[Fact]
	public void ContactCostsPlayerAndEnemyTwentyAndPushesThemApart () {
		var player = EmptyArena ();
		// At z 1.7 the boxes overlap, since the enemy's half width 1.25 plus the player's 0.5 is
		// 1.75.
		var enemy = Spawn ("Red Cube", 0, 0, 1.7f);
		Frames (2);
		Assert.Equal (80, player.GetComponent<Player> ().Health, 3);
		Assert.Equal (80, enemy.GetComponent<CubeMovement> ().HP, 3);
		Assert.True (player.GetComponent<Rigidbody> ().velocity.z < -1);
		Assert.True (enemy.GetComponent<Rigidbody> ().velocity.z > 1);
	}

	[Fact]
	public void ContactOfTheSameTagCostsNothingAndDoesNotFlash () {
		EmptyArena ();
		// The cubes are one unit apart, well under their combined half widths of 2.5, so they
		// touch at once.
		var cubes = new[] { Spawn ("Red Cube", 0, 0, 30), Spawn ("Red Cube", 0, 0, 31) };
		Frames (2);
		Assert.All (cubes, c => Assert.Equal (100, c.GetComponent<CubeMovement> ().HP));
		Assert.All (cubes, c => Assert.Equal (default (Color), Flash (c.transform)));
	}

	[Fact]
	public void DeadEnemySoundsOnceAndBreaksIntoFadingRedPieces () {
		EmptyArena ();
		var enemy = Spawn ("Red Cube", 0, 0, 30);
		var pieces = enemy.GetComponentsInChildren<CubeChildren> ();
		Frames (1);
		enemy.GetComponent<CubeMovement> ().HP = 0;
		Frames (10);
		var sound = Assert.Single (Object.FindObjectsOfType<DeathSound> ()).GetComponent<AudioSource> ();
		Assert.True (sound.isPlaying);
		Assert.InRange (sound.pitch, 0.8f, 1.2f);
		Assert.True (enemy == null);
		Assert.Equal ("Enemies left: 0", Arena.text.text);
		Assert.Equal (8, pieces.Length);
		Assert.All (pieces, p => {
			Assert.Null (p.transform.parent);
			Assert.True (p.GetComponent<Rigidbody> ().velocity.z > 10);
			Assert.True (p.transform.localScale.x < 0.3f);
			Assert.True (Flash (p).r > 1 && Flash (p).g == 0);
			Assert.NotNull (p.transform.FindChild ("FireTrail(Clone)"));
		});
		Frames (345);
		Assert.All (pieces, p => Assert.True (p == null));
		Assert.Empty (Object.FindObjectsOfType<DeathSound> ());
	}

	[Fact]
	public void DeadPlayerShrinksAndBreaksIntoCyanPiecesAwayFromTheLastEnemy () {
		var player = EmptyArena ();
		var pieces = player.GetComponentsInChildren<PlayerChildren> ();
		// The enemy in front at z 1.7 is the last one, so the pieces must fly toward -z.
		Spawn ("Red Cube", 0, 0, 1.7f);
		Frames (1);
		player.GetComponent<Player> ().Health = 0;
		Frames (10);
		Assert.True (Arena.healthBar == null);
		Assert.True (player.transform.localScale.x < 0.3f);
		Assert.Equal (8, pieces.Length);
		Assert.All (pieces, p => {
			Assert.Null (p.transform.parent);
			Assert.True (p.GetComponent<Rigidbody> ().velocity.z < -10);
			Assert.True (Flash (p).r == 0 && Flash (p).g > 1 && Flash (p).b == Flash (p).g);
			var trail = p.transform.FindChild ("FireTrail(Clone)").GetComponent<ParticleSystemRenderer> ();
			Assert.Equal (Color.cyan, trail.material.GetColor ("_EmissionColor"));
		});
		Frames (195);
		Assert.True (player == null);
	}

	[Fact]
	public void ObstacleHitByALaserFlashesCyanBackToWhiteInASecond () {
		EmptyArena ();
		// Obstacle2's box is 2 deep, so the laser reaches its face at z 19 within the 12 frames.
		var obstacle = Spawn ("Obstacle2", 0, 0, 20);
		Frames (1, "Fire1");
		Frames (12);
		var color = Flash (obstacle.transform);
		// Red is already rising back toward white's 1, while green and blue stay at cyan's 1.
		Assert.True (color.r > 0 && color.r < 0.5f && color.g == 1 && color.b == 1);
		Frames (50);
		Assert.Equal (Color.white, Flash (obstacle.transform));
	}

	[Fact]
	public void CubesFlashFromYellowInAFifthOfASecondThenTheirCoreGlowDims () {
		var player = EmptyArena ();
		var enemy = Spawn ("Red Cube", 0, 0, 1.7f);
		var core = enemy.GetComponentsInChildren<CubeChildren> ()[0].GetComponent<Renderer> ().material;
		Frames (1);
		Assert.True (Flash (player.transform).r > 0.5f && Flash (enemy.transform).g > 0.5f);
		Assert.Equal (2, core.GetColor ("_EmissionColor").r, 3);
		Frames (11);
		Assert.Equal (Color.cyan, Flash (player.transform));
		Assert.Equal (Color.red, Flash (enemy.transform));
		// One frame apart ends the contact, so the next overlap, 1.2 ahead and within 1.75, counts
		// as a new one and costs another 20.
		enemy.transform.position = new Vector3 (0, 0, 30);
		Frames (1);
		enemy.transform.position = player.transform.position + new Vector3 (0, 0, 1.2f);
		Frames (1);
		Assert.Equal (60, enemy.GetComponent<CubeMovement> ().HP, 3);
		Assert.Equal (1.6, core.GetColor ("_EmissionColor").r, 3);
	}

	[Fact]
	public void HudShowsHealthAsTheBarsWidthAndCountsEnemies () {
		var player = EmptyArena ();
		Spawn ("Red Cube", 0, 0, 30);
		Spawn ("Red Cube", 0, 0, -30);
		player.GetComponent<Player> ().Health = 50;
		Frames (1);
		Assert.Equal (150, Arena.healthBar.transform.localScale.x);
		Assert.Equal ("Enemies left: 2", Arena.text.text);
	}

	[Fact]
	public void MouseOrbitsTheCameraAndAZoneTiltsItsLook () {
		Cursor.visible = true;
		EmptyArena ();
		Assert.False (Cursor.visible);
		Assert.Equal (CursorLockMode.Locked, Cursor.lockState);
		var camera = Camera.main.transform;
		Frames (1, "Mouse X", 45);
		Near (new Vector3 (-5, 2, 0), camera.position);
		var zone = Zone (0, 30);
		Frames (2);
		// With roll 30 the zone's up is (-0.5, 0.866, 0), so the 2-unit rise tilts and the camera
		// should sit near (-6, 1.732, 0).
		Near (zone.up * 2 + new Vector3 (-5, 0, 0), camera.position);
		Assert.Equal (330, camera.eulerAngles.x, 1);
	}

	[Fact]
	public void CameraPitchAndZoomAreClamped () {
		EmptyArena ();
		var camera = Camera.main.transform;
		Frames (1, "Mouse Y", -100);
		// The offset from (0, 2, 0) is (0, 4.924, -0.868): its length is 5, and 4.924 / 5 = 0.985
		// is the sine of an 80-degree elevation, where the pitch stops.
		Near (new Vector3 (0, 6.924f, -0.868f), camera.position);
		Frames (1, "Mouse ScrollWheel", -1);
		Assert.Equal (10, (camera.position - new Vector3 (0, 2, 0)).magnitude, 3);
		Frames (1, "Mouse ScrollWheel", 1);
		Assert.Equal (2, (camera.position - new Vector3 (0, 2, 0)).magnitude, 3);
	}

	[Fact]
	public void ZonePullsItsBodyAlongItsDownUntilItLeaves () {
		var player = EmptyArena ();
		var gravity = player.GetComponent<BoxGravity> ();
		var body = player.GetComponent<Rigidbody> ();
		var zone = Zone (0, 90);
		// The player's box lies inside the zone's 12-unit box. BoxGravity's force of 10 (mass 1),
		// added in frame 1, is applied in frame 2, giving 0.2 along +x, which is -zone.up.
		Frames (2);
		Assert.Same (zone, gravity.gravity);
		Near (-zone.up * 0.2f, body.velocity);
		player.transform.position = new Vector3 (0, 0, 50);
		// This frame applies the force from frame 2, taking the velocity to 0.4, then finds no
		// overlap and sends OnTriggerExit, which clears gravity; no force follows.
		Frames (1);
		Assert.Null (gravity.gravity);
		var velocity = body.velocity;
		Frames (10);
		Assert.Equal (velocity, body.velocity);
	}

	[Fact]
	public void FireTurnsTheLightCyanAndSpawnsSparksEachFrame () {
		var player = EmptyArena ();
		Frames (3, "Fire1");
		Assert.Equal (Color.cyan, player.GetComponent<Light> ().color);
		// Sparks last 0.1 s, five frames, so all three made over three frames are still there.
		Assert.Equal (3, Object.FindObjectsOfType<KillSelf> ().Count (k => k.gameObject.name == "Sparks(Clone)"));
	}

	[Fact]
	public void KillSelfRemovesItsObjectAfterItsDelay () {
		EmptyArena ();
		var effect = new GameObject ("Effect", typeof (KillSelf));
		// The object survives 250 frames, 5 s, and is removed in the 251st.
		Frames (250);
		Assert.True (effect != null);
		Frames (1);
		Assert.True (effect == null);
	}
}
