using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The scene maker's and the player's part: a fresh scene each test, objects, presses and frames.
public abstract class Play
{
	protected Play() { Engine.Reset(); }

	protected static T Add<T>(float x = 0, float y = 0, float z = 0, string name = "") where T : Component
	{
		var o = new GameObject(name);
		o.transform.position = new Vector3(x, y, z);
		return typeof(T) == typeof(Transform) ? (T)(Component)o.transform : o.AddComponent<T>();
	}

	protected static Transform At(float x, float y, float z) { return Add<Transform>(x, y, z); }
	protected static Texture2D Tex(string name) { return new Texture2D(128, 128) { name = name }; }
	protected static void Frame() { Engine.Frame(0.02f); }
	protected static void Run(float seconds) { Engine.Frames((int)(seconds * 50 + 0.5f), 0.02f); }
	protected static bool Drew(string text) { return GUI.drawn.Exists(d => d.text == text); }
	protected static T Private<T>(object o, string field) { return (T)o.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o); }

	protected static Camera Eye(float x, float y, float z)
	{
		var cam = Add<Camera>(x, y, z, "Camera");
		cam.transform.LookAt(Vector3.zero);
		return cam;
	}

	// A hand-held arrow, bolt or rock: a child with a renderer and a disabled script.
	protected static MonoBehaviour Template(Transform holder)
	{
		var template = Add<ballistaRot>(0, 1, 0, "arrow");
		template.enabled = false;
		template.gameObject.tag = "arrowFired";
		template.gameObject.AddComponent<Renderer>();
		template.transform.parent = holder;
		return template;
	}

	protected static MonoBehaviour Enemy(float x, float z, string tag = "enemy")
	{
		var enemy = Add<RandomCharacterBase>(x, 0, z);
		enemy.gameObject.tag = tag;
		return enemy;
	}

	// A rock prefab, out of the scene, with a disabled script.
	protected static MonoBehaviour Rock()
	{
		var rock = Add<ballistaRot>(name: "rock");
		rock.enabled = false;
		Engine.Prefab(rock.gameObject);
		return rock;
	}

	// The mouse rests at a screen point (y from the bottom) for a frame, then presses for a frame.
	protected static void Click(float x, float y)
	{
		Input.mousePosition = new Vector3(x, y);
		Frame();
		Input.Press(x, y);
		Frame();
		Input.Release();
	}

	// A click that stays held and moves by (dx, dy) in the next frame.
	protected static void Drag(Vector3 from, float dx, float dy)
	{
		Click(from.x, from.y);
		Input.held[0] = true;
		Input.mousePosition = from + new Vector3(dx, dy);
		Frame();
	}

	protected static void Touch(float x, float y)
	{
		Input.touches.Add(new UnityEngine.Touch { position = new Vector2(x, y), phase = TouchPhase.Began });
		Frame();
		Input.touches.Clear();
	}

	protected static void Near(float expected, float actual, float within = 0.01f) { Assert.InRange(actual, expected - within, expected + within); }
	protected static void Near(Vector3 expected, Vector3 actual, float within = 0.01f) { Assert.True(Vector3.Distance(expected, actual) < within, expected + " != " + actual); }
}
