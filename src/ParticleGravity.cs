/*
 * Pulls each live particle against gravity while inTrigger is set; Laser sets both fields after
 * spawning the burst.
 */
using UnityEngine;

public class ParticleGravity : MonoBehaviour {
	private ParticleSystem.Particle[] particle;
	private ParticleSystem system;
	public Vector3 gravity; 
	public bool inTrigger;
	private Laser laserScript;

	void Start () {
		system = gameObject.GetComponent<ParticleSystem> ();
		// GetParticles fills at most this many, so count never exceeds 1000.
		particle = new ParticleSystem.Particle[1000];
		laserScript = gameObject.GetComponentInParent<Laser> ();
	}
	
	// Update is called once per frame
	void Update () {

		int count = system.GetParticles (particle);

		if (inTrigger) {
			for (int i = 0; i < count; i++) {
				// With gravity (0,1,0), each particle loses 10 units per second of upward speed.
				particle[i].velocity -= gravity * Time.deltaTime * 10;

			}

			system.SetParticles(particle, count); 
		}
	}
}
