// Stand-in for the Unity engine: camera, light, renderer, particles, audio and UI text, with no
// rendering or sound; they keep the values that the scripts set.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public static Camera main => GameObject.FindGameObjectWithTag ("MainCamera")?.GetComponent<Camera> ();
	}

	public class Light : Behaviour
	{
		public Color color = Color.white;
		public float intensity = 1;
	}

	public class Material
	{
		Dictionary<string, Color> colors = new Dictionary<string, Color> ();

		public void SetColor (string name, Color color) => colors[name] = color;

		public Color GetColor (string name) => colors.GetValueOrDefault (name);
	}

	public class Renderer : Component
	{
		Material own;

		public Material material => own ??= new Material ();
	}

	public class ParticleSystemRenderer : Renderer
	{
	}

	// A few particles, each with a velocity.
	public class ParticleSystem : Component
	{
		public struct Particle
		{
			public Vector3 velocity;
		}

		Particle[] particles;

		/// <summary>
		/// Eight particles with random velocities appear on first read here, unlike Unity, where
		/// GetParticles returns only particles the system has emitted.
		/// </summary>
		Particle[] current => particles ??= Enumerable.Range (0, 8).Select (i => new Particle {
			velocity = new Vector3 (Random.Range (-5f, 5f), Random.Range (-5f, 5f), Random.Range (-5f, 5f))
		}).ToArray ();

		public int GetParticles (Particle[] target)
		{
			int count = System.Math.Min (target.Length, current.Length);
			System.Array.Copy (current, target, count);
			return count;
		}

		public void SetParticles (Particle[] source, int count) => particles = source.Take (count).ToArray ();
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public float pitch = 1;
		public bool isPlaying;

		public void Play () => isPlaying = true;

		public void PlayOneShot (AudioClip clip) => isPlaying = true;
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text;
	}
}
