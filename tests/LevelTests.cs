/*
 * Sets up MyCamera with stub icons, textures, shop prefabs and enemy targets. It then drives it
 * with clicks, drags, touches and stored values to check the HUD, shop, camera control, view
 * picker, waves, intro and game-over prompts. Level sets Screen.width before the first Frame, and
 * the HUD scale follows it. PlayerPrefs and the static fields MyCamera.gzoom and
 * wallItem.selectedItem carry state between the components and the tests. The W tests build
 * wallItem objects and a camera instead, and check selection, panels, dragging and turning.
 */
using UnityEngine;
using Xunit;

// L1-L9: MyCamera on the object named "Camera", on a 1024 x 768 screen unless a test says otherwise.
// W1-W2: wallItem, seen by a camera 20 up and 20 back from the origin.
public class LevelTests : Play
{
	MyCamera level;

	void Level(int width = 1024)
	{
		// The HUD scale follows this width: 1300 gives sc 1.2 and 1800 gives 1.5.
		Screen.width = width;
		level = Add<MyCamera>(name: "Camera");
		level.cam = level.gameObject.AddComponent<Camera>();
		level.guiTextureScore = Icon();
		level.guiTextureDrag = Icon();
		level.guiCastleIcon = Icon();
		level.guiCameraIcon = Icon();
		level.otherIcons = new[] { Icon() };
		level.black = Tex("black");
		level.red = Tex("red");
		level.wallItems = new[] { Tex("warrior"), Tex("archer") };
		level.wallItemsInst = new[] { Engine.Prefab(new GameObject("warrior")).transform, Engine.Prefab(new GameObject("archer")).transform };
		level.waveIcon = new[] { Tex("w1"), Tex("w2"), Tex("w3") };
		level.enemyTargets = new[] { At(30, 0, 30), At(-30, 0, 30) };
	}

	static GUITexture Icon()
	{
		var icon = Add<GUITexture>();
		// Every icon starts with the same inset, so scaling is easy to read: at 1.2, a width of
		// 100 becomes 120 and a height of 50 becomes 60.
		icon.pixelInset = new Rect(10, 20, 100, 50);
		return icon;
	}

	static Collider Ground(float x, float y, float z, float width, float height, float depth)
	{
		var box = Add<Collider>(x, y, z);
		box.transform.localScale = new Vector3(width, height, depth);
		// Placement uses hits on layer 8. L2 puts a ground box on layer 9 to make a click miss.
		box.gameObject.layer = 8;
		return box;
	}

	static void Waves(params float[] distances)
	{
		PlayerPrefs.SetInt("waves", distances.Length);
		// Wave keys are 1-based. For example, Waves(3, 5) stores waves = 2, wavesDist1 = 3 and
		// wavesDist2 = 5.
		for (int n = 1; n <= distances.Length; n++) PlayerPrefs.SetFloat("wavesDist" + n, distances[n - 1]);
	}

	[Fact]
	public void L1_start_resets_the_counters_finds_the_path_and_draws_the_HUD()
	{
		PlayerPrefs.SetInt("enemiesKilled", 4);
		Level();
		level.prefix = "wp";
		level.path = new Transform[2];
		// wp1 is made before wp0 yet lands in path[1], so its slot follows the number in its name,
		// not the order it was made.
		Transform wp1 = Add<Transform>(name: "wp1");
		Add<Transform>(name: "wp0");
		Frame();
		Assert.Same(wp1, level.path[1]);
		Assert.Equal(40, PlayerPrefs.GetInt("coinsLeft"));
		Assert.True(Drew("Gold Coins: 40") && Drew("Enemies killed: 0") && Drew("Soldiers killed: 0") && Drew("Waves: 1"));
		Assert.False(Drew("Castle damage: "));
		Near(110, level.guiTextureDrag.pixelInset.x);
		PlayerPrefs.SetInt("castleDamage", 7);
		// After 25 s with castleDamage 7 the bar appears. The red width is 128 * 7 / 21, about
		// 42.7 px, so 21 points fill the 128 px texture.
		Run(25);
		Assert.True(Drew("Castle damage: "));
		Near(128 * 7 / 21f, GUI.drawn.Find(d => d.text == "red").rect.width);
	}

	[Fact]
	public void L1_wide_screens_scale_the_HUD()
	{
		Level(1300);
		Frame();
		Assert.Equal(1.2f, level.sc);
		Near(120, level.guiTextureScore.pixelInset.width);
		Near(60, level.guiCastleIcon.pixelInset.height);
		// At 1300 the drag icon's x is 12, the base 10 times 1.2. At 1024 it was 110.
		Near(12, level.guiTextureDrag.pixelInset.x);
		Engine.Reset();
		Level(1800);
		Frame();
		Assert.Equal(1.5f, level.sc);
	}

	[Fact]
	public void L2_a_shop_button_places_the_item_on_flat_ground_for_its_cost()
	{
		Level();
		Ground(0, -1, 0, 400, 2, 400);
		Frame();
		// The first shop button buys the warrior for 10 of the 40 starting coins. It is placed on
		// the box top at y 0, turned to the camera's yaw plus 180.
		Click(314, 64);
		Transform item = GameObject.Find("warrior(Clone)").transform;
		Near(0, item.position.y);
		Near((level.transform.eulerAngles.y + 180) % 360, item.eulerAngles.y, 0.1f);
		Assert.Equal(30, level.coinsLeft);
		Assert.Equal(30, PlayerPrefs.GetInt("coinsLeft"));
	}

	[Fact]
	public void L2_an_item_dearer_than_the_coins_left_has_no_button_and_draws_grey()
	{
		Level();
		Ground(0, -1, 0, 400, 2, 400);
		Frame();
		// Both the field and the stored value are lowered, since a higher stored count would be
		// taken back, as L3 shows.
		level.coinsLeft = 15;
		PlayerPrefs.SetInt("coinsLeft", 15);
		Click(378, 64);
		Assert.Null(GameObject.Find("archer(Clone)"));
		Assert.Equal(15, level.coinsLeft);
		Assert.Single(GUI.drawn, d => d.text == " ");
		Assert.Contains(GUI.drawn, d => d.text == "archer" && d.style == level.styleGrey);
		Assert.True(Drew("xxxx"));
	}

	[Fact]
	public void L2_a_steep_hit_or_a_miss_places_nothing_and_costs_nothing()
	{
		Level();
		// The wall spans x -205 to -5 and is 400 tall, so the click lands on a steep face. The
		// second click misses because the ground is on layer 9.
		Collider wall = Ground(-105, 0, -60, 200, 400, 400);
		Frame();
		Click(314, 64);
		wall.enabled = false;
		Ground(0, -1, 0, 400, 2, 400).gameObject.layer = 9;
		Click(314, 64);
		Assert.Null(GameObject.Find("warrior(Clone)"));
		Assert.Equal(40, level.coinsLeft);
	}

	[Fact]
	public void L3_only_a_higher_stored_coin_count_is_taken_with_the_coin_sound()
	{
		Level();
		Frame();
		var sound = Private<AudioSource>(level, "coinMusic");
		// 10 is below the 40 held, so it is ignored without sound. 45 is above, so it is taken and
		// the coin sound plays.
		PlayerPrefs.SetInt("coinsLeft", 10);
		Frame();
		Assert.Equal(40, level.coinsLeft);
		Assert.False(sound.isPlaying);
		PlayerPrefs.SetInt("coinsLeft", 45);
		Frame();
		Assert.Equal(45, level.coinsLeft);
		Assert.True(sound.isPlaying);
	}

	[Fact]
	public void L4_drags_pan_turn_and_zoom_the_camera_unless_an_item_is_selected()
	{
		Level();
		Frame();
		// A 50 px left drag pans the target to x -12, about -0.24 units per pixel.
		Drag(new Vector3(500, 400), 50, 0);
		Frame();
		Near(-12, level.targetPosition.x, 0.05f);
		Input.Release();
		Input.held[1] = true;
		Input.mousePosition = new Vector3(580, 400);
		Frame();
		Near(-3.14f / 2 + 30 * Mathf.Deg2Rad, level.angleStart);
		Input.Release();
		Input.held[2] = true;
		Input.mousePosition = new Vector3(680, 400);
		Frame();
		Input.Release();
		Frame();
		Near(18, MyCamera.gzoom);
		Near(30, level.height);
		// The camera sits at the target, offset by zoom along the angle in x and z and by height
		// in y.
		Near(level.targetPosition + new Vector3(18 * Mathf.Cos(level.angle), 30, 18 * Mathf.Sin(level.angle)), level.transform.position);
		wallItem.selectedItem = Add<wallItem>();
		wallItem.selectedItem.enabled = false;
		Drag(new Vector3(500, 400), 50, 0);
		Near(-12, level.targetPosition.x, 0.05f);
	}

	[Fact]
	public void L4_two_fingers_pinch_and_turn_and_zoom_and_height_stay_in_range()
	{
		Level();
		Frame();
		Input.touches.Add(new UnityEngine.Touch { position = new Vector2(400, 400), deltaPosition = new Vector2(50, 0), phase = TouchPhase.Moved });
		Frame();
		Input.touches[0] = new UnityEngine.Touch { position = new Vector2(400, 400), phase = TouchPhase.Stationary };
		Frame();
		Near(-12, level.targetPosition.x, 0.05f);
		Input.touches.Add(new UnityEngine.Touch { position = new Vector2(500, 400), phase = TouchPhase.Began });
		Frame();
		// Spreading the second finger 100 px gives zoom 19 and height 35. Swinging it round the
		// first over 2 s turns the angle by a further -pi/2.
		Input.touches[1] = new UnityEngine.Touch { position = new Vector2(600, 400), deltaPosition = new Vector2(100, 0), phase = TouchPhase.Moved };
		Frame();
		Near(19, level.zoom);
		Near(35, level.height);
		Input.touches[1] = new UnityEngine.Touch { position = new Vector2(400, 600), deltaPosition = new Vector2(-200, 200), phase = TouchPhase.Moved };
		Run(2);
		Near(-3.14f / 2 - Mathf.PI / 2, level.angle);
		Input.touches.Clear();
		Input.held[2] = true;
		// Huge middle-button moves meet the clamps: zoom stays within 4 to 38 and height within 2
		// to 120.
		Input.mousePosition = new Vector3(1000, 0);
		Frame();
		Assert.Equal(4, level.zoom);
		Assert.Equal(2, level.height);
		Input.mousePosition = new Vector3(-1000, 0);
		Frame();
		Assert.Equal(38, level.zoom);
		Assert.Equal(120, level.height);
	}

	[Fact]
	public void L5_view_picker_sets_views_follows_enemies_and_closes()
	{
		Level();
		Frame();
		// The camera icon opens the view picker (mode 1), hides the other icons and sets the
		// camera icon's green to 0.1.
		Click(974, 662);
		Frame();
		Assert.Equal(1, level.mode);
		Assert.False(level.otherIcons[0].enabled);
		Assert.Equal(0.1f, level.guiCameraIcon.color.g);
		Click(512, 194);
		Assert.Equal(90, level.height);
		Click(412, 494);
		Assert.Equal(20, level.height);
		Near(new Vector3(-2, 0, -50), level.targetPosition);
		// This choice follows an enemy. After 1 s, enemyCam is 1 and the target sits on the first
		// enemy target.
		Click(512, 344);
		Run(1);
		Assert.Equal(1, level.enemyCam);
		Near(level.enemyTargets[0].position, level.targetPosition);
		Touch(512, 89);
		Assert.Equal(0, level.mode);
		Click(974, 662);
		Click(100, 100);
		Assert.Equal(0, level.mode);
	}

	[Fact]
	public void L6_wave_progress_panel_lists_the_coming_waves()
	{
		Waves(3, 5, 60, 120);
		Level();
		Frame();
		// After 21 s there is no > marker and one wave is counted. After 1.5 s more, the panel at
		// (39, 693) lists waves 2 and 3 only, with the third icon at x 250.
		Run(21);
		Assert.False(Drew(">"));
		Assert.True(Drew("Waves: 1"));
		Run(1.5f);
		Click(39, 693);
		Assert.True(Drew("Wave 2 [") && Drew("Wave 3 [") && !Drew("Wave 1 [") && !Drew("Wave 4 ["));
		Near(250, GUI.drawn.Find(d => d.text == "w3").rect.x);
		Click(39, 693);
		Frame();
		Assert.False(Drew("Wave 2 ["));
		Run(3);
		Assert.True(Drew("Waves: 3"));
	}

	[Fact]
	public void L7_a_new_wave_shows_a_banner_and_raises_the_high_score_only()
	{
		Waves(5, 150, 150);
		Level();
		Frame();
		Run(26);
		Assert.False(Drew("New Wave Approaching"));
		// Lowering the next stored distance to 50 brings the banner at once and sets highscore to
		// 2. The banner is gone 5.1 s later.
		PlayerPrefs.SetFloat("wavesDist2", 50);
		Frame();
		Assert.True(Drew("New Wave Approaching"));
		Assert.Equal(2, PlayerPrefs.GetInt("highscore"));
		Run(5.1f);
		Assert.False(Drew("New Wave Approaching"));
		PlayerPrefs.SetInt("highscore", 9);
		PlayerPrefs.SetFloat("wavesDist3", 50);
		Frame();
		Assert.True(Drew("New Wave Approaching"));
		Assert.Equal(9, PlayerPrefs.GetInt("highscore"));
	}

	[Fact]
	public void L8_the_intro_types_out_in_rows_of_48()
	{
		Level();
		Frame();
		Run(4.9f);
		Assert.DoesNotContain(GUI.drawn, d => d.style == level.styleMedCenRegular);
		// About 7.5 s in, the intro shows 50 characters as a row of 48 and a row of 2. It is gone
		// 13 s later.
		Run(2.62f);
		var rows = GUI.drawn.FindAll(d => d.style == level.styleMedCenRegular);
		Assert.StartsWith("Defend your village", rows[0].text);
		Assert.Equal(48, rows[0].text.Length);
		Assert.Equal(2, rows[1].text.Length);
		Run(13);
		Assert.DoesNotContain(GUI.drawn, d => d.style == level.styleMedCenRegular);
	}

	[Fact]
	public void L9_game_over_offers_only_yes_and_the_menu_prompt_yes_and_no()
	{
		Level();
		Frame();
		Click(974, 736);
		Assert.True(Drew("Return To Main Menu?") && Drew("YES") && Drew("NO"));
		Click(512, 259);
		Assert.Equal(0, level.mode);
		// Damage 21, the full bar, ends the game within 26 s with YES only, and YES loads GuiMain.
		PlayerPrefs.SetInt("castleDamage", 21);
		Run(26);
		Assert.True(Drew("CASTLE DESTROYED") && Drew("Survived 1 Waves") && Drew("YES"));
		Assert.False(Drew("NO"));
		Click(512, 349);
		Assert.Equal("GuiMain", Application.loadedLevelName);
	}

	/// <summary>
	/// Separate normal and outlined materials let selection be read from the one the renderer
	/// holds. magPanel 2 becomes the panel's scale.
	/// </summary>
	wallItem Item(float x)
	{
		var item = Add<wallItem>(x, 0, 0);
		item.myrenderer = item.gameObject.AddComponent<Renderer>();
		item.myrenderer.sharedMaterial = new Material();
		item.materialOutlined = new Material();
		item.panelRef = Engine.Prefab(new GameObject("panel")).transform;
		item.magPanel = 2;
		return item;
	}

	// Presses dx pixels right of the item and holds for two more frames, still held.
	static void Hold(Camera eye, wallItem item, float dx)
	{
		Vector3 p = eye.WorldToScreenPoint(item.transform.position);
		Click(p.x + dx, p.y);
		Input.held[0] = true;
		Frame();
		Frame();
	}

	[Fact]
	public void W1_a_press_on_an_item_selects_it_with_a_panel_and_a_press_outside_clears_it()
	{
		MyCamera.gzoom = 20;
		Camera eye = Eye(0, 20, -20);
		wallItem item = Item(0);
		Frame();
		Hold(eye, item, 50);
		Assert.Same(item, wallItem.selectedItem);
		Assert.Same(item.materialOutlined, item.myrenderer.sharedMaterial);
		Assert.Same(item.transform, item.panel.parent);
		Near(new Vector3(2, 2, 2), item.panel.localScale);
		Near(-6, item.panel.position.y);
		Input.Release();
		Vector3 p = eye.WorldToScreenPoint(Vector3.zero);
		Click(p.x + 70, p.y);
		Assert.NotSame(item.materialOutlined, item.myrenderer.sharedMaterial);
		Assert.False(item.panel);
	}

	[Fact]
	public void W1_selecting_another_item_clears_the_first()
	{
		MyCamera.gzoom = 20;
		Camera eye = Eye(0, 20, -20);
		wallItem a = Item(-0.5f), b = Item(0.5f);
		Frame();
		Hold(eye, b, 50);
		Assert.True(b.panel);
		Input.Release();
		// Pressing 24 px left of b lands on a. That moves the outline to a and drops b's outline
		// and panel.
		Hold(eye, b, -24);
		Assert.Same(a.materialOutlined, a.myrenderer.sharedMaterial);
		Assert.NotSame(b.materialOutlined, b.myrenderer.sharedMaterial);
		Assert.False(b.panel);
	}

	[Fact]
	public void W2_a_held_item_follows_the_pointer_on_flat_ground_and_turns_within_limits()
	{
		MyCamera.gzoom = 20;
		Camera eye = Eye(0, 20, -20);
		wallItem item = Item(0);
		Ground(0, -1, 0, 100, 2, 100);
		Frame();
		Vector3 p = eye.WorldToScreenPoint(Vector3.zero), q = eye.WorldToScreenPoint(new Vector3(5, 0, 3));
		Drag(p, q.x - p.x, q.y - p.y);
		Near(new Vector3(5, 0, 3), item.transform.position, 0.05f);
		// A right-button jump of 500 px turns the item to the same 111 heading and 50 tilt limits
		// as the ballista.
		Input.held[1] = true;
		Input.mousePosition = q + new Vector3(500, 500);
		Frame();
		Near(111, item.transform.eulerAngles.y, 0.1f);
		Near(50, item.transform.eulerAngles.z, 0.1f);
	}
}
