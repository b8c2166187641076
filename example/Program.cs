// The start: plays the game from its menu into a level on the engine stand-in (stubs/UnityEngine). It does
// the engine's part and no more: it builds the scenes that the engine would load from scene files, plays
// frames and presses as a player would. All that it prints is computed by the scripts of src/.
using System;
using UnityEngine;

static class Program
{
	const float Step = 0.02f;
	static string scene = "";
	static MyGuiCamera menu;

	static void Main()
	{
		Application.loadedLevelName = "GuiMain";
		Play(1);
		Show("GuiMain, the title orbit (mode " + menu.mode + ")");
		Click(5, 5);
		Play(2);
		Show("Main menu (mode " + menu.mode + "): Start, Options, Store and High score");
		Tap(menu.guiStartBtn);
		Play(2);
		Tap(menu.guiPickRightBtn);
		Show("Level pick (mode " + menu.mode + "), level " + menu.level + ": " + menu.pickTexts0.text + ", " + menu.pickTexts1.text);
		Tap(menu.guiPickBtn);
		Play(0.5f);
		Show(scene + ", the HUD");
		Click(314, 64);
		Play(0.5f);
		Show("After a press on the warrior's shop button over the ground");
		Play(4);
		Show("The enemy walked past the castle's fire point into the warrior");
		Play(22);
		Show("25 s into the level: the castle's damage");
		Console.WriteLine("Castle part broken: " + !GameObject.Find("orig").GetComponent<Renderer>().enabled);
	}

	// Plays frames; when a script loads a level, the scene is emptied and that level is built.
	static void Play(float seconds)
	{
		for (int i = 0; i < (int)(seconds / Step + 0.5f); i++)
		{
			if (Application.loadedLevelName != scene)
			{
				scene = Application.loadedLevelName;
				Engine.Clear();
				if (scene == "GuiMain") BuildMenu();
				else BuildLevel();
			}
			Engine.Frame(Step);
		}
	}

	static void Show(string title)
	{
		Console.WriteLine("== " + title);
		foreach (Drawn d in GUI.drawn) Console.WriteLine("   " + (d.text.Trim() == "" ? "[button]" : d.text) + " " + d.rect);
		string[] keys = { "coinsLeft", "enemiesKilled", "soldiersKilled", "castleDamage", "highscore" };
		Console.WriteLine("   PlayerPrefs: " + string.Join(", ", Array.ConvertAll(keys, key => key + " " + PlayerPrefs.GetInt(key))));
	}

	// The mouse rests at a screen point (y from the bottom) for a frame, then clicks there.
	static void Click(float x, float y)
	{
		Input.mousePosition = new Vector3(x, y);
		Play(Step);
		Input.Press(x, y);
		Play(Step);
		Input.Release();
	}

	// A menu button: its rect is centred on its transform's screen point.
	static void Tap(Transform button)
	{
		Vector3 p = menu.cam.WorldToScreenPoint(button.position);
		Click(p.x, p.y);
	}

	static Transform At(Vector3 position, string name = "") { var t = new GameObject(name).transform; t.position = position; return t; }

	static Texture2D Blank(string name) { return new Texture2D(128, 128) { name = name }; }

	static T Part<T>(Vector3 position, string name = "") where T : Component { return At(position, name).gameObject.AddComponent<T>(); }

	// The menu camera rests 10 before its follow point, 8 in the level pick; the buttons stand around it.
	static void BuildMenu()
	{
		menu = Part<MyGuiCamera>(Vector3.zero, "Camera");
		menu.cam = menu.gameObject.AddComponent<Camera>();
		menu.distanceAway = 10;
		menu.follow0 = At(Vector3.zero);
		Transform rest = At(Vector3.zero);
		menu.follow = new[] { rest, rest, rest, rest, rest, rest };
		menu.guiStartBtn = menu.guiStartBtn1 = menu.guiStartBtn2 = menu.guiPickBtn = At(Vector3.zero);
		menu.guiStartBtn0 = At(new Vector3(0, 3, 0));
		menu.guiStartBtn3 = menu.guiPickBackBtn = At(new Vector3(0, -3, 0));
		menu.guiPickLeftBtn = At(new Vector3(3, 0, 0));
		menu.guiPickRightBtn = At(new Vector3(-3, 0, 0));
		menu.startColliders = new[] { Part<Collider>(new Vector3(0, -1, 0)).transform };
		menu.startClothPrefabRef = Engine.Prefab(new GameObject("cloth")).transform;
		menu.pickMaterial = new Material();
		menu.pickTextures = new[] { Blank("village"), Blank("pentagon"), Blank("mountain") };
		menu.pickTexts0 = Part<TextMesh>(Vector3.zero);
		menu.pickTexts1 = Part<TextMesh>(Vector3.zero);
		menu.pickString0 = new[] { "Village", "Pentagon", "Mountain" };
		menu.pickString1 = new[] { "Easy", "Medium", "Hard" };
		menu.black = Blank("black");
	}

	// The level's camera takes its place in the first frame; the road and the castle are then laid through
	// the ground point that the warrior's shop button drops an item on (50 px above the press).
	static void BuildLevel()
	{
		var level = Part<MyCamera>(Vector3.zero, "Camera");
		level.cam = level.gameObject.AddComponent<Camera>();
		level.black = Blank("black");
		level.red = Blank("red");
		level.guiTextureScore = Part<GUITexture>(Vector3.zero);
		level.guiTextureDrag = Part<GUITexture>(Vector3.zero);
		level.guiCastleIcon = Part<GUITexture>(Vector3.zero);
		level.guiCameraIcon = Part<GUITexture>(Vector3.zero);
		level.wallItems = new[] { Blank("warrior") };
		var warrior = new GameObject("warrior") { tag = "warrior" };
		warrior.AddComponent<rotWarriorAuto>();
		warrior.AddComponent<wallItem>().myrenderer = warrior.AddComponent<Renderer>();
		warrior.AddComponent<Animation>();
		level.wallItemsInst = new[] { Engine.Prefab(warrior).transform };
		var ground = Part<Collider>(new Vector3(0, -1, 0), "ground");
		ground.transform.localScale = new Vector3(400, 2, 400);
		ground.gameObject.layer = 8;
		Engine.Frame(Step);

		Ray ray = level.cam.ScreenPointToRay(new Vector3(314, 64 + 50));
		Vector3 drop = ray.origin + ray.direction * (-ray.origin.y / ray.direction.y);
		At(drop + new Vector3(0, 0, 10), "wp0");
		At(drop + new Vector3(0, 0, -6), "wp1");
		// slowMover presses down 1.1 a second and the stand-in has no ground to hold it: starting 3.3 up at
		// 10 a second, the enemy is on the ground when it reaches the warrior 30 away.
		var enemy = Part<slowMover>(drop + new Vector3(0, 3.3f, 30), "enemy");
		enemy.gameObject.tag = "enemy";
		enemy.prefix = "wp";
		enemy.path = new Transform[2];
		enemy.speed = 10;
		enemy.gameObject.AddComponent<Animator>();
		enemy.gameObject.AddComponent<CharacterController>();
		var body = enemy.gameObject.AddComponent<matchPosRot3>();
		body.randChar = enemy;
		body.skeleton = Part<Animation>(enemy.transform.position + Vector3.up).transform;
		body.skeleton.parent = enemy.transform;
		body.goldCoinAnim = Engine.Prefab(Part<goldCoinAnimScript>(Vector3.zero, "coin").gameObject).transform;
		enemy.gameObject.AddComponent<RandomCharacterBase>();

		Part<startFire>(drop + new Vector3(0, 0, 4)).fireRef = Engine.Prefab(new GameObject("fire")).transform;
		var gate = Part<gateOpen>(drop);
		gate.gate = At(drop + new Vector3(3, 0, 3), "gate");
		gate.gateInside = At(drop + new Vector3(0, 0, 3));
		var wall = Part<damageBody>(drop + new Vector3(3, 0, 6));
		wall.thresh = 0;
		wall.orig = Part<Renderer>(drop + new Vector3(3, 0, 6), "orig").transform;
		wall.top = Part<Renderer>(drop + new Vector3(3, 1, 6), "top").transform;
		wall.bottom = Part<Renderer>(drop + new Vector3(3, -1, 6), "bottom").transform;
		foreach (Transform part in new[] { wall.orig, wall.top, wall.bottom }) part.gameObject.AddComponent<Collider>();
		wall.top.gameObject.AddComponent<Rigidbody>();
	}
}
