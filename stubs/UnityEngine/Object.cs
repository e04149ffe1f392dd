// Stand-in for the Unity engine: objects, GameObjects, components and the Transform hierarchy.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		internal virtual bool alive => !destroyed;

		// As in Unity, a destroyed object compares equal to null.
		public static bool operator == (Object a, Object b)
		{
			bool aNull = a is null || !a.alive, bNull = b is null || !b.alive;
			return aNull || bNull ? aNull && bNull : ReferenceEquals (a, b);
		}

		public static bool operator != (Object a, Object b) => !(a == b);

		/// <summary>
		/// A component passed in throws on the cast here, unlike Unity, which copies its GameObject
		/// and returns the copied component.
		/// </summary>
		public static Object Instantiate (Object original) => ((GameObject)original).Clone (null);

		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation)
		{
			var clone = ((GameObject)original).Clone (null);
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			return clone;
		}

		public static void Destroy (Object obj) => Destroy (obj, 0);

		/// <summary>
		/// A component throws on the cast here, unlike Unity, which destroys just that component.
		/// </summary>
		public static void Destroy (Object obj, float t) => Engine.Destroy ((GameObject)obj, t);

		public static T[] FindObjectsOfType<T> () where T : Component => Engine.live.SelectMany (o => o.components.OfType<T> ()).ToArray ();
	}

	public class GameObject : Object
	{
		/// <summary>
		/// Any tag string is accepted here, unlike Unity, which throws for a tag that is not
		/// defined.
		/// </summary>
		public string tag = "Untagged";
		public Transform transform;
		internal List<Component> components = new List<Component> ();

		public GameObject (string name, params System.Type[] components)
		{
			this.name = name;
			transform = AddComponent<Transform> ();
			foreach (var type in components)
				AddComponent (type);
			Engine.live.Add (this);
		}

		public GameObject gameObject => this;

		Component AddComponent (System.Type type)
		{
			var component = (Component)System.Activator.CreateInstance (type);
			component.gameObject = this;
			components.Add (component);
			return component;
		}

		public T AddComponent<T> () where T : Component => (T)AddComponent (typeof (T));

		public T GetComponent<T> () where T : Component => components.OfType<T> ().FirstOrDefault ();

		public T GetComponentInParent<T> () where T : Component
		{
			for (var t = transform; t is not null; t = t.parentTransform) {
				var found = t.gameObject.GetComponent<T> ();
				if (found is not null)
					return found;
			}
			return null;
		}

		public T[] GetComponentsInChildren<T> () where T : Component =>
			components.OfType<T> ().Concat (transform.children.SelectMany (c => c.gameObject.GetComponentsInChildren<T> ())).ToArray ();

		public static GameObject[] FindGameObjectsWithTag (string tag) => Engine.live.Where (o => o.tag == tag).ToArray ();

		public static GameObject FindGameObjectWithTag (string tag) => Engine.live.FirstOrDefault (o => o.tag == tag);

		// A live copy with copies of the components' fields and of the children.
		internal GameObject Clone (Transform parent)
		{
			var clone = new GameObject (parent is null ? name + "(Clone)" : name) { tag = tag };
			clone.transform.localPosition = transform.localPosition;
			clone.transform.localRotation = transform.localRotation;
			clone.transform.localScale = transform.localScale;
			foreach (var component in components.Where (c => c is not Transform)) {
				// Fields are copied as they stand, so references to the original's own components
				// or children are not redirected to the copies, as Unity does.
				var copy = component.Copy ();
				copy.gameObject = clone;
				clone.components.Add (copy);
			}
			if (parent is not null) {
				clone.transform.parentTransform = parent;
				parent.children.Add (clone.transform);
			}
			foreach (var child in transform.children.ToArray ())
				child.gameObject.Clone (clone.transform);
			return clone;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;

		internal override bool alive => gameObject.alive;

		public Transform transform => gameObject.transform;

		public string tag => gameObject.tag;

		public T GetComponent<T> () where T : Component => gameObject.GetComponent<T> ();

		internal Component Copy () => (Component)MemberwiseClone ();
	}

	public class Behaviour : Component
	{
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;
	}

	// Positions and rotations compose along the parent chain; scale stays each object's own.
	public class Transform : Component
	{
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;
		internal Transform parentTransform;
		internal List<Transform> children = new List<Transform> ();

		public Transform parent {
			get => parentTransform;
			set {
				Vector3 worldPosition = position;
				Quaternion worldRotation = rotation;
				parentTransform?.children.Remove (this);
				parentTransform = value;
				value?.children.Add (this);
				position = worldPosition;
				rotation = worldRotation;
			}
		}

		public Vector3 position {
			// The parent's scale is ignored here, unlike Unity, which scales localPosition by it.
			get => parentTransform is null ? localPosition : parentTransform.position + parentTransform.rotation * localPosition;
			set => localPosition = parentTransform is null ? value : Quaternion.Inverse (parentTransform.rotation) * (value - parentTransform.position);
		}

		public Quaternion rotation {
			get => parentTransform is null ? localRotation : parentTransform.rotation * localRotation;
			set => localRotation = parentTransform is null ? value : Quaternion.Inverse (parentTransform.rotation) * value;
		}

		public Vector3 eulerAngles => rotation.eulerAngles;
		public Vector3 forward => rotation * new Vector3 (0, 0, 1);
		public Vector3 up => rotation * Vector3.up;
		public Vector3 right => rotation * Vector3.right;

		public void LookAt (Vector3 worldPosition) => rotation = Quaternion.LookRotation (worldPosition - position);

		public void Translate (Vector3 translation) => position += rotation * translation;

		public void Rotate (Vector3 eulers) => localRotation = localRotation * Quaternion.Euler (eulers);

		public Transform FindChild (string name) => children.FirstOrDefault (c => c.gameObject.name == name);
	}
}
