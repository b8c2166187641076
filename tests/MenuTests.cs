/*
 * Builds MyGuiCamera with placeholder buttons near the origin and runs one frame. It then changes
 * modes and clicks buttons at their projected screen points to check stored settings, mode
 * changes, loaded levels, opened links and camera placement. Mode sets the mode directly and runs
 * 3 s, so the camera reaches its rest point before Tap projects a button through it. Here -1 is
 * the title, 0 the main menu, 1 the level pick, 2 options and 5 the high score.
 */
using UnityEngine;
using Xunit;

// M1-M6: MyGuiCamera, on the object named "Camera". The buttons stand in front of the camera's rest
// point, 10 before follow (8 in the level pick).
public class MenuTests : Play
{
	MyGuiCamera gui;

	MyGuiCamera Menu()
	{
		gui = Add<MyGuiCamera>(name: "Camera");
		gui.cam = gui.gameObject.AddComponent<Camera>();
		gui.distanceAway = 10;
		gui.follow0 = At(0, 0, 0);
		Transform f = At(0, 0, 0);
		// All six follow slots share one transform, so every mode rests before the same point.
		gui.follow = new[] { f, f, f, f, f, f };
		gui.guiStartBtn1 = gui.guiStartBtn2 = At(0, 0, 0);
		gui.guiStartBtn = gui.guiStartBtn0 = gui.guiPickBtn = At(0, 3, 0);
		gui.guiStartBtn3 = gui.guiPickBackBtn = At(0, -3, 0);
		gui.guiPickLeftBtn = At(3, 2, 0);
		gui.guiPickRightBtn = At(-3, 2, 0);
		gui.startColliders = new[] { Add<Collider>(0, 0, 0).transform };
		gui.startClothPrefabRef = Engine.Prefab(new GameObject("cloth")).transform;
		gui.pickMaterial = new Material();
		gui.pickTextures = new[] { Tex("t0"), Tex("t1"), Tex("t2") };
		gui.pickTexts0 = Add<TextMesh>();
		gui.pickTexts1 = Add<TextMesh>();
		gui.pickString0 = new[] { "a0", "b0", "c0" };
		gui.pickString1 = new[] { "a1", "b1", "c1" };
		Frame();
		return gui;
	}

	// Sets a mode and lets the camera settle at its rest point.
	void Mode(int mode)
	{
		gui.mode = mode;
		Run(3);
	}

	// A click dx to the right of a button's screen point.
	void Tap(Transform button, float dx = 0)
	{
		Vector3 p = gui.cam.WorldToScreenPoint(button.position);
		Click(p.x + dx, p.y);
	}

	[Fact]
	public void M1_first_run_writes_defaults_and_the_title_orbits_until_a_click()
	{
		Menu();
		Assert.True(PlayerPrefs.HasKey("checkpoint") && PlayerPrefs.HasKey("highscore"));
		Assert.Equal(1f, PlayerPrefs.GetFloat("volume"));
		Near(new Vector3(0, 1.6f, -0.4f), gui.startColliders[0].position);
		Assert.Equal(-1, gui.mode);
		// After the one frame in Menu, the orbit angle is 0.03 and the camera sits at 0.2 * (77,
		// 33, 0), looking back at the origin.
		Near(0.03f, gui.angle, 0.001f);
		Near(0.2f * new Vector3(77, 33, 0), gui.transform.position);
		Near(new Vector3(-77, -33, 0).normalized, gui.transform.forward);
		Click(5, 5);
		Assert.Equal(0, gui.mode);
	}

	[Fact]
	public void M1_a_touch_or_ten_seconds_leave_the_title()
	{
		Menu();
		Touch(5, 5);
		Assert.Equal(0, gui.mode);
		Engine.Reset();
		Menu();
		// 9.9 s stays on the title, and 10.1 s leaves it.
		Run(9.9f);
		Assert.Equal(-1, gui.mode);
		Run(0.2f);
		Assert.Equal(0, gui.mode);
	}

	[Fact]
	public void M1_a_saved_checkpoint_keeps_the_settings_and_seeds_the_options()
	{
		PlayerPrefs.SetInt("checkpoint", 2);
		PlayerPrefs.SetFloat("volume", 0.3f);
		PlayerPrefs.SetInt("difficulty", 2);
		Menu();
		Mode(2);
		// Going back from options keeps the saved volume 0.3 and difficulty 2, so the options
		// start from the stored values.
		Click(256, 641);
		Assert.Equal(2, PlayerPrefs.GetInt("checkpoint"));
		Assert.Equal(0.3f, PlayerPrefs.GetFloat("volume"));
		Assert.Equal(2, PlayerPrefs.GetInt("difficulty"));
	}

	[Fact]
	public void M2_main_menu_buttons_and_colliders()
	{
		Menu();
		Click(5, 5);
		// The start collider is still on 1.7 s after leaving the title and off by 1.9 s.
		Run(1.7f);
		Assert.True(gui.startColliders[0].collider.enabled);
		Run(0.2f);
		Assert.False(gui.startColliders[0].collider.enabled);
		Tap(gui.guiStartBtn0, 270);
		Assert.Equal(2, gui.mode);
		Mode(0);
		// This button opens a different link for the default platform, Android and iPhone, and
		// stays in mode 0.
		Tap(gui.guiStartBtn1, 270);
		Assert.Equal("https://shop.example/castle-game", Application.openedURL);
		Application.platform = RuntimePlatform.Android;
		Tap(gui.guiStartBtn1, 270);
		Assert.Equal("https://store.example/developer/studio", Application.openedURL);
		Application.platform = RuntimePlatform.IPhonePlayer;
		Tap(gui.guiStartBtn1, 270);
		Assert.Equal("https://store.example/app/castle-game", Application.openedURL);
		Assert.Equal(0, gui.mode);
		Tap(gui.guiStartBtn3, 270);
		Assert.Equal(5, gui.mode);
		Mode(0);
		Tap(gui.guiStartBtn);
		Assert.Equal(1, gui.mode);
	}

	[Fact]
	public void M3_level_pick_steps_right_and_loads_the_level()
	{
		Menu();
		Mode(1);
		Tap(gui.guiPickRightBtn);
		Assert.Equal(1, gui.level);
		Assert.Same(gui.pickTextures[1], gui.pickMaterial.mainTexture);
		Assert.Equal("b0", gui.pickTexts0.text);
		Assert.Equal("b1", gui.pickTexts1.text);
		Tap(gui.guiPickBtn);
		Assert.Equal("Nav2Pentagon", Application.loadedLevelName);
		Tap(gui.guiPickBackBtn);
		Assert.Equal(0, gui.mode);
	}

	[Fact]
	public void M3_level_pick_wraps_both_ways()
	{
		Menu();
		Mode(1);
		// Left from index 0 wraps to 2, and right from 2 wraps back to 0.
		Tap(gui.guiPickLeftBtn);
		Assert.Equal("c1", gui.pickTexts1.text);
		Tap(gui.guiPickBtn);
		Assert.Equal("Nav2Mtn", Application.loadedLevelName);
		Tap(gui.guiPickRightBtn);
		Assert.Equal("a0", gui.pickTexts0.text);
		Tap(gui.guiPickBtn);
		Assert.Equal("Nav2", Application.loadedLevelName);
	}

	[Fact]
	public void M4_options_write_volume_and_difficulty_on_back()
	{
		Menu();
		Mode(2);
		// These change volume and difficulty on screen only. Nothing is stored until back writes
		// 0.25 and 2.
		Click(412, 469);
		Click(700, 349);
		Assert.Equal(1f, PlayerPrefs.GetFloat("volume"));
		Assert.Equal(0, PlayerPrefs.GetInt("difficulty"));
		Click(256, 641);
		Near(0.25f, PlayerPrefs.GetFloat("volume"));
		Assert.Equal(2, PlayerPrefs.GetInt("difficulty"));
		Assert.Equal(0, gui.mode);
	}

	[Fact]
	public void M5_high_score_panel()
	{
		Menu();
		PlayerPrefs.SetInt("highscore", 7);
		Mode(5);
		Assert.True(Drew("HIGH SCORE:") && Drew("7"));
		Click(256, 641);
		Assert.Equal(0, gui.mode);
	}

	[Fact]
	public void M6_camera_rests_before_follow_and_the_cloth_comes_back()
	{
		Menu();
		gui.distanceUp = 2;
		// Turned 90, the follow point faces +x, so the camera rests 10 along it and 2 up at (10,
		// 2, 0), looking back. The level pick rests 8 along instead.
		gui.follow[0].eulerAngles = new Vector3(0, 90, 0);
		Mode(0);
		Near(new Vector3(10, 2, 0), gui.transform.position);
		Near(new Vector3(-10, -2, 0).normalized, gui.transform.forward);
		Mode(1);
		Near(new Vector3(8, 2, 0), gui.transform.position);
		Transform cloth = gui.startClothPrefab;
		// A destroyed cloth is replaced by a new instance within two frames.
		Object.Destroy(cloth.gameObject);
		Frame();
		Frame();
		Assert.True(gui.startClothPrefab && gui.startClothPrefab != cloth);
	}
}
