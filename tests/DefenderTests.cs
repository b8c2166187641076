/*
 * Builds each defender from bare components and drives it with timed frames and pointer input. It
 * then checks turning, aiming, shooting and dying through transforms, animator parameters, tagged
 * clones and stored counters. The auto defenders share the Spine and Template wiring: a look point
 * with a child, a bone expected to copy that child, and a disabled held projectile that each shot
 * clones. Shoots plays the loading state before the shot state, because the held projectile is
 * shown in the first and cloned in the second.
 */
using UnityEngine;
using Xunit;

// U1-U6: the defenders, at the origin. Hand-steered ones are seen by a camera 20 up and 20 back.
public class DefenderTests : Play
{
	// The spine's look, its child and the bone that copies the child.
	static Transform[] Spine()
	{
		// All three start 1 above the origin, so a look at an enemy on the ground points 1 down,
		// as the (10, -1, 10) check in U3 shows.
		Transform look = At(0, 1, 0), child = At(0, 1, 0);
		child.parent = look;
		return new[] { look, child, At(0, 1, 0) };
	}

	static rotArcherAuto Archer()
	{
		var archer = Add<rotArcherAuto>();
		archer.gameObject.AddComponent<Animator>();
		archer.arrowRen = Template(archer.transform);
		Transform[] spine = Spine();
		archer.spineLookAt = spine[0];
		archer.spineLookAtChild = spine[1];
		archer.spineMatch = spine[2];
		return archer;
	}

	/// <summary>
	/// Subtracts one for the held template, which also carries the arrowFired tag, so 0 means every
	/// fired clone is gone and only the template is left.
	/// </summary>
	static int Fired() { return GameObject.FindGameObjectsWithTag("arrowFired").Length - 1; }

	// The loading state shows the held arrow; a second of the shot state clones it once, with its script
	// enabled, and hides the held one.
	static void Shoots(Animator avatar, MonoBehaviour held, string loading, string shot)
	{
		avatar.Play(loading);
		Frame();
		Assert.True(held.renderer.enabled);
		avatar.Play(shot);
		Run(1);
		Assert.Equal(1, Fired());
		Assert.True(GameObject.Find("arrow(Clone)").GetComponent<ballistaRot>().enabled);
		Assert.False(held.renderer.enabled);
	}

	[Fact]
	public void U1_archer_turns_when_grabbed_and_walks_while_pressed()
	{
		var archer = Add<rotArcher>();
		var avatar = archer.gameObject.AddComponent<Animator>();
		archer.gameObject.AddComponent<CharacterController>();
		archer.cam = Eye(0, 20, -20);
		archer.speed = 5;
		Frame();
		Vector3 p = archer.cam.WorldToScreenPoint(Vector3.zero);
		Drag(p + new Vector3(90, 0), 100, 0);
		// A press starting 90 px right of the archer leaves the heading at 0 while the 100 px drag
		// walks it 0.2 forward and down to -0.044. A press starting 70 px right turns it to 30.
		Near(0, archer.transform.eulerAngles.y);
		Near(new Vector3(0, -0.044f, 0.2f), archer.transform.position);
		Assert.True(archer.vel > 0);
		Assert.Equal(archer.vel, avatar.GetFloat("Speed"));
		Input.Release();
		Drag(p + new Vector3(70, 0), 100, 0);
		Near(30, archer.transform.eulerAngles.y);
	}

	[Fact]
	public void U2_ballista_turns_and_tilts_within_limits()
	{
		var ballista = Add<rotBallista>();
		ballista.cam = Eye(0, 20, -20);
		Frame();
		Drag(ballista.cam.WorldToScreenPoint(Vector3.zero) + new Vector3(240, 0), 100, 50);
		Near(new Vector3(0, 30, 15), ballista.transform.eulerAngles);
		// A further jump of 500 px each way overshoots, so 111 heading and 50 tilt are the clamped
		// limits.
		Input.mousePosition = Input.mousePosition + new Vector3(500, 500);
		Frame();
		Near(new Vector3(0, 111, 50), ballista.transform.eulerAngles);
	}

	[Fact]
	public void U3_auto_archer_faces_the_nearest_enemy_and_shoots_once_per_aim()
	{
		rotArcherAuto archer = Archer();
		var avatar = archer.GetComponent<Animator>();
		Enemy(10, 10);
		Enemy(-30, 0);
		// 2.9 s is 145 frames and the archer has not turned yet. By 5.1 s it faces (10, 10), about
		// 14.1 away and nearer than (-30, 0), so its yaw is 45.
		Run(2.9f);
		Near(0, archer.transform.eulerAngles.y);
		Run(2.2f);
		Near(45, archer.transform.eulerAngles.y);
		Near(new Vector3(10, -1, 10).normalized, archer.spineMatch.forward);
		Shoots(avatar, archer.arrowRen, "ARCH_ready_arrow_fromBack", "ARCH_aim");
		Assert.Equal(1, PlayerPrefs.GetInt("arrows"));
		Assert.True(Private<AudioSource>(archer, "shootMusic").isPlaying);
		// Leaving the aim state and coming back re-arms the shot, and a second clone appears after
		// one frame.
		avatar.Play("ARCH_walk");
		Frame();
		avatar.Play("ARCH_aim");
		Frame();
		Assert.Equal(2, Fired());
		Run(10.1f);
		Assert.Equal(0, Fired());
	}

	[Fact]
	public void U3_auto_archer_passes_over_an_enemy_whose_first_script_is_disabled()
	{
		rotArcherAuto archer = Archer();
		// With its first script disabled, the nearer enemy is passed over and the archer turns to
		// 270, toward (-30, 0).
		Enemy(10, 10).enabled = false;
		var target = Enemy(-30, 0);
		Run(5.1f);
		Near(270, archer.transform.eulerAngles.y);
		Object.Destroy(target.gameObject);
		Run(0.1f);
		Assert.Equal(0, archer.damage);
	}

	[Fact]
	public void U3_an_enemy_within_2_kills_the_archer_once()
	{
		rotArcherAuto archer = Archer();
		Enemy(1.5f, 0);
		Run(5.1f);
		Assert.Equal(10, archer.GetComponent<Animator>().GetFloat("Damage"));
		Run(3);
		// soldiersKilled stays at 1 through the extra seconds, so the death counts once. The
		// archer sinks to -0.84 and is destroyed by 16.1 s.
		Assert.Equal(1, PlayerPrefs.GetInt("soldiersKilled"));
		Near(-0.84f, archer.transform.position.y);
		Run(8);
		Assert.False(archer);
	}

	[Fact]
	public void U4_auto_ballista_aims_at_the_nearest_enemy_50_away_and_shoots_its_bolt()
	{
		var avatar = Add<Animator>();
		Transform frame = At(0, 0, 0);
		frame.parent = avatar.transform;
		var ballista = Add<rotBallistaAuto>();
		ballista.transform.parent = frame;
		ballista.arrowRen = Template(ballista.transform);
		Transform[] spine = Spine();
		ballista.spineLookAt = spine[0];
		ballista.spineLookAtChild = spine[1];
		ballista.spineMatch = spine[2];
		// The enemy 20 away is passed over. The spine points from height 1 down at the one 80
		// away.
		Enemy(20, 0);
		Enemy(0, 80);
		Run(5.1f);
		Near(new Vector3(0, -1, 80).normalized, ballista.spineMatch.forward);
		Shoots(avatar, ballista.arrowRen, "Ballista_Loaded", "Ballista_shot");
		// Console output is captured while no enemies remain, and restored before the check that
		// nothing was written.
		System.IO.TextWriter output = System.Console.Out;
		var log = new System.IO.StringWriter();
		System.Console.SetOut(log);
		foreach (GameObject enemy in GameObject.FindGameObjectsWithTag("enemy")) Object.Destroy(enemy);
		Run(5);
		System.Console.SetOut(output);
		Assert.Equal("", log.ToString());
	}

	[Fact]
	public void U5_auto_catapult_faces_a_siege_engine_and_throws_a_rock_after_0_15_s()
	{
		PlayerPrefs.SetInt("rocks", 5);
		var catapult = Add<rotCatapultAuto>();
		var avatar = catapult.gameObject.AddComponent<Animator>();
		catapult.rockRen = Template(catapult.transform);
		catapult.rockPrefab = Rock();
		Run(5.1f);
		Assert.Equal(0, PlayerPrefs.GetInt("rocks"));
		Assert.Equal(0, avatar.GetFloat("Speed"));
		Enemy(10, 0, "enemySeige");
		Run(5.1f);
		Assert.Equal(1, avatar.GetFloat("Speed"));
		Near(90, catapult.transform.eulerAngles.y);
		avatar.Play("Catapult_loading");
		Frame();
		Assert.True(catapult.rockRen.renderer.enabled);
		avatar.Play("Catapult_shot");
		// No rock exists after 5 frames, but one does after 10, which fits a 0.15 s delay. It
		// starts at the held rock with yaw 90 and adds one to rocks.
		Run(0.1f);
		Assert.Null(GameObject.Find("rock(Clone)"));
		Run(0.1f);
		Transform rock = GameObject.Find("rock(Clone)").transform;
		Assert.True(rock.GetComponent<ballistaRot>().enabled);
		Near(catapult.rockRen.transform.position, rock.position);
		Near(90, rock.eulerAngles.y);
		Assert.Equal(1, PlayerPrefs.GetInt("rocks"));
		Run(12);
		Assert.Null(GameObject.Find("rock(Clone)"));
	}

	[Fact]
	public void U6_auto_warrior_fights_the_nearest_enemy_and_dies_once_after_ten_blows()
	{
		Eye(0, 20, -20);
		var warrior = Add<rotWarriorAuto>();
		var blows = warrior.gameObject.AddComponent<Animation>();
		var item = warrior.gameObject.AddComponent<wallItem>();
		item.myrenderer = warrior.gameObject.AddComponent<Renderer>();
		var enemy = Enemy(10, 0);
		Run(5.1f);
		Assert.Equal("NPS_Warr_combat_mod", blows.playing);
		enemy.transform.position = new Vector3(2.8f, 0, 0);
		Run(0.3f);
		Assert.Equal("NPS_Warr_right_blow", blows.playing);
		Near(90, warrior.transform.eulerAngles.y);
		// At 2 away, after 3 s, enemiesIkilled is 11, the dying clip plays, and both the warrior
		// and its wallItem are disabled.
		enemy.transform.position = new Vector3(2, 0, 0);
		Run(3);
		Assert.Equal(11, warrior.enemiesIkilled);
		Assert.Equal("NPS_Warr_dying_belt", blows.playing);
		Assert.False(warrior.enabled || item.enabled);
		Run(1);
		Assert.Equal(1, PlayerPrefs.GetInt("soldiersKilled"));
		Run(9);
		Assert.False(warrior);
	}
}
