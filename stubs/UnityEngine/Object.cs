// A plain stand-in for the Unity engine, not the engine: the objects of a scene and their components,
// written from the calls that src/ makes. Engine.cs plays the frames.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name = "";
		internal bool destroyed;

		internal virtual bool alive { get { return !destroyed; } }

		// False when null or destroyed, and a destroyed object equals null, as in the engine.
		public static implicit operator bool(Object o) { return (object)o != null && o.alive; }
		public static bool operator ==(Object a, Object b) { return a ? ReferenceEquals(a, b) : !b; }
		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static Object Instantiate(Object original) { return Engine.Clone(original); }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Object clone = Engine.Clone(original);
			Transform t = clone is GameObject ? ((GameObject)clone).transform : ((Component)clone).transform;
			t.position = position;
			t.rotation = rotation;
			return clone;
		}

		public static void Destroy(Object obj) { Destroy(obj, 0); }

		// The object and its children go at the end of the frame in which the delay runs out.
		public static void Destroy(Object obj, float t) { Engine.destroys.Add(new KeyValuePair<GameObject, float>((GameObject)obj, Time.time + t)); }
	}

	public sealed class GameObject : Object
	{
		public string tag = "Untagged";
		public int layer;
		public readonly Transform transform;
		internal List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			transform = (Transform)Add(typeof(Transform));
			Engine.objects.Add(this);
		}

		internal Component Add(Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		// As the inspector does for a script: null public arrays become empty, null styles and strings new.
		public Component AddComponent(Type type)
		{
			Component c = Add(type);
			if (c is MonoBehaviour)
				foreach (FieldInfo f in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
				{
					if (f.GetValue(c) != null) continue;
					if (f.FieldType.IsArray) f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
					else if (f.FieldType == typeof(GUIStyle)) f.SetValue(c, new GUIStyle());
					else if (f.FieldType == typeof(string)) f.SetValue(c, "");
				}
			return c;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		// The first component, in the order added, of that type.
		public Component GetComponent(Type type) { return components.Find(c => type.IsInstanceOfType(c)); }

		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

		public static GameObject Find(string name) { return Engine.objects.Find(o => o.name == name); }

		public static GameObject[] FindGameObjectsWithTag(string tag) { return Engine.objects.FindAll(o => o.tag == tag).ToArray(); }
	}

	public class Component : Object
	{
		public GameObject gameObject;

		internal override bool alive { get { return !destroyed && gameObject.alive; } }
		public Transform transform { get { return gameObject.transform; } }

		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public GUIText guiText { get { return GetComponent<GUIText>(); } }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool started;

		public static void print(object message) { Debug.Log(message); }
	}

	// Position and rotation are kept relative to the parent, so a child follows its parent's moves and turns.
	public sealed class Transform : Component
	{
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = new Vector3(1, 1, 1);
		Transform parentT;
		internal List<Transform> children = new List<Transform>();

		public Vector3 position
		{
			get { return parentT ? parentT.position + parentT.rotation * localPosition : localPosition; }
			set { localPosition = parentT ? Quaternion.Inverse(parentT.rotation) * (value - parentT.position) : value; }
		}

		public Quaternion rotation
		{
			get { return parentT ? parentT.rotation * localRotation : localRotation; }
			set { localRotation = parentT ? Quaternion.Inverse(parentT.rotation) * value : value; }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 forward { get { return rotation * new Vector3(0, 0, 1); } }

		// Setting the parent keeps the world pose.
		public Transform parent
		{
			get { return parentT; }
			set
			{
				Vector3 p = position;
				Quaternion r = rotation;
				if (parentT) parentT.children.Remove(this);
				parentT = value;
				if (value) value.children.Add(this);
				position = p;
				rotation = r;
			}
		}

		public void LookAt(Transform target) { LookAt(target.position); }
		public void LookAt(Transform target, Vector3 up) { LookAt(target.position); }
		public void LookAt(Vector3 target, Vector3 up) { LookAt(target); }

		// Turns forward toward the target with world up kept up, the only up that src/ passes.
		public void LookAt(Vector3 target)
		{
			Vector3 f = target - position;
			if (f.magnitude < 1e-6f) return;
			f = f.normalized;
			rotation = Quaternion.Euler(new Vector3(-Mathf.Asin(f.y) * Mathf.Rad2Deg, Mathf.Atan2(f.x, f.z) * Mathf.Rad2Deg, 0));
		}
	}
}
