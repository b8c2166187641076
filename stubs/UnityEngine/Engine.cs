// A plain stand-in for the Unity engine, not the engine: the host's part. It plays one frame at a time,
// clones and destroys objects, and keeps templates out of the scene, in place of the engine's scene files.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<KeyValuePair<GameObject, float>> destroys = new List<KeyValuePair<GameObject, float>>();

		// Plays one frame: Start for each enabled script not yet started, then FixedUpdate, Update,
		// LateUpdate and OnGUI for each enabled script, then the destroys that fall due.
		public static void Frame(float seconds)
		{
			Time.deltaTime = seconds;
			Time.time += seconds;
			GUI.Begin();
			var scripts = new List<MonoBehaviour>();
			foreach (GameObject o in objects)
				foreach (Component c in o.components)
					if (c is MonoBehaviour) scripts.Add((MonoBehaviour)c);
			foreach (MonoBehaviour s in scripts)
				if (s && s.enabled && !s.started)
				{
					s.started = true;
					Call(s, "Start");
				}
			foreach (string step in new[] { "FixedUpdate", "Update", "LateUpdate", "OnGUI" })
				foreach (MonoBehaviour s in scripts)
					if (s && s.enabled && s.started) Call(s, step);
			foreach (var d in destroys.ToArray())
				if (d.Value <= Time.time)
				{
					destroys.Remove(d);
					DestroyNow(d.Key);
				}
			Input.EndFrame();
		}

		public static void Frames(int count, float seconds)
		{
			for (int i = 0; i < count; i++) Frame(seconds);
		}

		// An exception from a script is printed and the frame goes on, as in the engine.
		static void Call(MonoBehaviour s, string name)
		{
			MethodInfo m = s.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			if (m == null) return;
			try { m.Invoke(s, null); }
			catch (TargetInvocationException e) { Debug.Log(s.GetType().Name + "." + name + ": " + e.InnerException); }
		}

		static void DestroyNow(GameObject o)
		{
			if (!o) return;
			if (o.transform.parent) o.transform.parent.children.Remove(o.transform);
			Remove(o);
		}

		static void Remove(GameObject o)
		{
			o.destroyed = true;
			objects.Remove(o);
			foreach (Transform t in o.transform.children) Remove(t.gameObject);
		}

		// Takes an object and its children out of the scene, as a prefab asset that Instantiate clones into it.
		public static GameObject Prefab(GameObject o)
		{
			objects.Remove(o);
			foreach (Transform t in o.transform.children) Prefab(t.gameObject);
			return o;
		}

		// Empties the scene, as loading another one does.
		public static void Clear()
		{
			foreach (GameObject o in objects) o.destroyed = true;
			objects.Clear();
			destroys.Clear();
			GUI.Begin();
		}

		// For tests: the scene, PlayerPrefs, input, time, screen, the application's record and the GUI's.
		public static void Reset()
		{
			Clear();
			PlayerPrefs.DeleteAll();
			Input.Reset();
			GUI.color = new Color(1, 1, 1, 1);
			Time.time = 0;
			Time.deltaTime = 0.02f;
			Time.timeScale = 1;
			Screen.width = 1024;
			Screen.height = 768;
			Application.platform = RuntimePlatform.LinuxPlayer;
			Application.loadedLevelName = "";
			Application.openedURL = null;
		}

		// Clones the object with its children and their components at the scene's root. A reference into
		// the original's hierarchy points at the clone's counterpart; arrays are copied.
		internal static Object Clone(Object original)
		{
			var map = new Dictionary<Object, Object>();
			Copy(original is GameObject ? (GameObject)original : ((Component)original).gameObject, null, map);
			foreach (var pair in map)
				if (pair.Key is Component && !(pair.Key is Transform))
					for (Type t = pair.Key.GetType(); t != typeof(Component); t = t.BaseType)
						foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
							if (!f.IsDefined(typeof(NonSerializedAttribute))) f.SetValue(pair.Value, Remap(f.GetValue(pair.Key), map));
			return map[original];
		}

		static void Copy(GameObject o, Transform parent, Dictionary<Object, Object> map)
		{
			var c = new GameObject(parent ? o.name : o.name + "(Clone)") { tag = o.tag, layer = o.layer };
			Transform ct = c.transform, ot = o.transform;
			if (parent) ct.parent = parent;
			ct.localPosition = parent ? ot.localPosition : ot.position;
			ct.localRotation = parent ? ot.localRotation : ot.rotation;
			ct.localScale = ot.localScale;
			map[o] = c;
			map[ot] = ct;
			foreach (Component k in o.components)
				if (!(k is Transform)) map[k] = c.Add(k.GetType());
			foreach (Transform t in ot.children) Copy(t.gameObject, ct, map);
		}

		static object Remap(object v, Dictionary<Object, Object> map)
		{
			Object mapped;
			if (v is Object && map.TryGetValue((Object)v, out mapped)) return mapped;
			if (!(v is Array)) return v;
			var a = (Array)((Array)v).Clone();
			for (int i = 0; i < a.Length; i++) a.SetValue(Remap(a.GetValue(i), map), i);
			return a;
		}
	}
}
