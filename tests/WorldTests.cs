/*
 * Builds enemies, castle parts and small effects from bare components and checks them through
 * frames, tagged objects and PlayerPrefs counters. Skeleton wires a matchPosRot3 to its
 * RandomCharacterBase, a child skeleton with an Animation, a coin prefab and one transform and
 * target pair. Arrow supplies the kill trigger and Part the hidden castle pieces. Castle damage
 * travels through the stored castleDamage value, which startFire raises and damageBody and
 * damageBodyB read.
 */
using UnityEngine;
using Xunit;

// E1-E3: the enemies; C1-C4: the castle; X1-X4: the effects.
public class WorldTests : Play
{
	// An enemy at the origin whose skeleton stands 1 above it.
	static matchPosRot3 Skeleton(bool firstGuy = false)
	{
		var enemy = Add<matchPosRot3>();
		var character = enemy.gameObject.AddComponent<RandomCharacterBase>();
		character.firstGuy = firstGuy;
		enemy.randChar = character;
		// The skeleton stands 1 up. On death it is unparented and set at 0.85.
		enemy.skeleton = Add<Animation>(0, 1, 0).transform;
		enemy.skeleton.parent = enemy.transform;
		enemy.goldCoinAnim = Engine.Prefab(new GameObject("coin")).transform;
		enemy.transforms = new[] { At(0, 0, 0) };
		enemy.targets = new[] { At(0, 0, 0) };
		return enemy;
	}

	static Transform Arrow(float x)
	{
		Transform arrow = At(x, 0, 0);
		// Only the tag matters: an arrowFired object within 1.5 kills the enemy.
		arrow.gameObject.tag = "arrowFired";
		return arrow;
	}

	static Transform Part()
	{
		var part = Add<Renderer>();
		// Parts start hidden with their colliders off, so a break shows as them turning on.
		part.enabled = false;
		part.gameObject.AddComponent<Collider>().enabled = false;
		return part.transform;
	}

	[Fact]
	public void E1_slow_mover_walks_its_waypoints_then_stops_and_throws_rocks()
	{
		Add<Transform>(10, 0, 0, "wp0");
		Add<Transform>(10, 0, 10, "wp1");
		var mover = Add<slowMover>();
		var avatar = mover.gameObject.AddComponent<Animator>();
		mover.gameObject.AddComponent<CharacterController>();
		mover.prefix = "wp";
		mover.path = new Transform[2];
		mover.speed = 5;
		mover.seige = true;
		mover.rockRen = Template(mover.transform);
		mover.rockPrefab = Rock();
		// At speed 5 the mover reaches x about 5 in 1 s, heading yaw 90. SeigeDone becomes 1 only
		// once it stops near wp1, with z between 8 and 10 and Speed 0.
		Run(1);
		Assert.Equal(0, PlayerPrefs.GetInt("SeigeDone"));
		Near(5, mover.transform.position.x, 0.15f);
		Near(90, mover.transform.eulerAngles.y);
		Run(3);
		Assert.True(mover.doneMoving);
		Assert.InRange(mover.transform.position.z, 8, 10);
		Assert.Equal(0, avatar.GetFloat("Speed"));
		Assert.Equal(1, PlayerPrefs.GetInt("SeigeDone"));
		avatar.Play("Catapult_shot");
		Run(0.3f);
		Assert.True(GameObject.Find("rock(Clone)").GetComponent<ballistaRot>().enabled);
	}

	[Fact]
	public void E2_an_enabled_warrior_within_reach_kills_the_enemy_for_one_coin()
	{
		PlayerPrefs.SetInt("coinsLeft", 5);
		matchPosRot3 enemy = Skeleton();
		// Each frame the enemy's transform copies its target's rotation, yaw 45 here.
		enemy.targets[0].eulerAngles = new Vector3(0, 45, 0);
		var warrior = Add<rotWarriorAuto>(1, 0, 0);
		warrior.gameObject.AddComponent<Animation>();
		warrior.gameObject.tag = "warrior";
		// A disabled warrior 1 away does not kill. Once enabled, it kills on the next frame.
		warrior.enabled = false;
		Frame();
		Near(45, enemy.transforms[0].eulerAngles.y);
		Assert.False(enemy.died);
		warrior.enabled = true;
		Frame();
		Assert.Equal("die", enemy.skeleton.animation.playing);
		Assert.Null(enemy.skeleton.parent);
		Near(new Vector3(0, 0.85f, 0), enemy.skeleton.position);
		Assert.False(enemy.randChar.enabled || enemy.enabled);
		// The kill raises coins from 5 to 6 and counts one enemy. It drops a coin at 0.4 that is
		// gone by 3.1 s, and the enemy and skeleton are destroyed by 10.1 s.
		Assert.Equal(6, PlayerPrefs.GetInt("coinsLeft"));
		Assert.Equal(1, PlayerPrefs.GetInt("enemiesKilled"));
		Near(new Vector3(0, 0.4f, 0), GameObject.Find("coin(Clone)").transform.position);
		Run(3.1f);
		Assert.Null(GameObject.Find("coin(Clone)"));
		Run(7);
		Assert.False(enemy || enemy.skeleton);
	}

	[Fact]
	public void E2_an_arrow_kills_only_within_1_5_coins_stop_at_100_and_no_skeleton_cannot_die()
	{
		PlayerPrefs.SetInt("coinsLeft", 100);
		matchPosRot3 enemy = Skeleton(), bare = Skeleton();
		bare.skeleton = null;
		Transform arrow = Arrow(1.6f);
		Frame();
		Assert.False(enemy.died);
		// 1.6 away does not kill and 1.4 does, so the reach is 1.5. Coins stay at 100, and the
		// enemy without a skeleton never dies.
		arrow.position = new Vector3(1.4f, 0, 0);
		Frame();
		Assert.True(enemy.died);
		Assert.False(bare.died);
		Assert.Equal(100, PlayerPrefs.GetInt("coinsLeft"));
		Assert.Equal(1, PlayerPrefs.GetInt("enemiesKilled"));
	}

	[Fact]
	public void E2_the_first_guy_is_kept_and_counted_once_and_another_live_one_goes_after_100_s()
	{
		matchPosRot3 kept = Skeleton(true), other = Skeleton();
		other.transform.position = new Vector3(50, 0, 0);
		Arrow(0);
		// The arrow sits on the first guy for 101 s, yet it is counted once and never destroyed.
		// The other enemy, 50 away and alive, is gone by then.
		Run(101);
		Assert.True(kept.died && kept && kept.skeleton);
		Near(0.85f, kept.skeleton.position.y);
		Assert.Equal(1, PlayerPrefs.GetInt("coinsLeft"));
		Assert.Equal(1, PlayerPrefs.GetInt("enemiesKilled"));
		Assert.Null(GameObject.Find("coin(Clone)"));
		Assert.False(other);
	}

	[Fact]
	public void E3_an_open_siege_character_enables_its_scripts()
	{
		var siege = Add<SiegeCharacter>();
		siege.randChar = Add<RandomCharacterBase>();
		siege.posRot3 = Add<ballistaRot>();
		siege.randChar.enabled = siege.posRot3.enabled = false;
		Frame();
		Assert.False(siege.randChar.enabled);
		siege.open = true;
		Frame();
		Assert.True(siege.randChar.enabled && siege.posRot3.enabled);
	}

	[Fact]
	public void C1_enemies_within_8_start_one_fire_and_a_point_of_damage()
	{
		var fire = Add<startFire>(0, 0, 5);
		fire.fireRef = Engine.Prefab(new GameObject("fire") { tag = "fire" }).transform;
		MonoBehaviour enemy = Enemy(0, 20), other = Enemy(0, 20);
		Frame();
		// Both enemies are now 5 and 7 from the fire, inside 8. One fire appears between 2.9 and
		// 3.1 s, adds one point of damage and disables its script.
		enemy.transform.position = new Vector3(0, 0, 10);
		other.transform.position = new Vector3(0, 0, 12);
		Run(2.9f);
		Assert.Empty(GameObject.FindGameObjectsWithTag("fire"));
		Run(0.2f);
		Near(new Vector3(0, 0, 5), Assert.Single(GameObject.FindGameObjectsWithTag("fire")).transform.position);
		Assert.Equal(1, PlayerPrefs.GetInt("castleDamage"));
		Assert.False(fire.enabled);
	}

	[Fact]
	public void C2_an_enemy_at_the_gate_raises_it_until_it_is_past_4()
	{
		var gate = Add<gateOpen>();
		gate.gate = At(0, 0, 0);
		gate.gateInside = At(0, 0, 5);
		Enemy(0, 8);
		// An enemy at z 8 raises the gate to 1.5 in 10 s. By 40 s the gate stops between 4 and 4.5
		// and disables itself.
		Run(10);
		Near(1.5f, gate.gate.position.y);
		Run(30);
		Assert.False(gate.enabled);
		Assert.InRange(gate.gate.position.y, 4, 4.5f);
	}

	[Fact]
	public void C3_past_the_threshold_the_part_breaks_into_top_and_bottom()
	{
		var body = Add<damageBody>();
		body.orig = Part();
		body.top = Part();
		body.bottom = Part();
		body.top.gameObject.AddComponent<Rigidbody>();
		body.orig.renderer.enabled = body.orig.collider.enabled = true;
		PlayerPrefs.SetInt("castleDamage", 2);
		Frame();
		Assert.False(body.top.rigidbody.active || body.top.renderer.enabled);
		// Damage 2 leaves the part whole. Damage 3 hides the original and shows the top and
		// bottom, with the top's rigidbody on.
		PlayerPrefs.SetInt("castleDamage", 3);
		Frame();
		Assert.False(body.orig.renderer.enabled || body.orig.collider.enabled);
		Assert.True(body.top.renderer.enabled && body.top.collider.enabled && body.top.rigidbody.active);
		Assert.True(body.bottom.renderer.enabled && body.bottom.collider.enabled);
	}

	[Fact]
	public void C4_two_thresholds_replace_the_part_twice()
	{
		var body = Add<damageBodyB>();
		body.orig = Part();
		body.top1 = Part();
		body.top2 = Part();
		body.orig.renderer.enabled = true;
		PlayerPrefs.SetInt("castleDamage", 3);
		Frame();
		Assert.False(body.orig.renderer.enabled || body.top2.renderer.enabled);
		Assert.True(body.top1.renderer.enabled);
		// Damage 3 swaps in top1, and 23 swaps it for top2 and disables the script.
		PlayerPrefs.SetInt("castleDamage", 23);
		Frame();
		Assert.False(body.top1.renderer.enabled || body.enabled);
		Assert.True(body.top2.renderer.enabled);
	}

	[Fact]
	public void X1_the_coin_spins_rises_and_shrinks()
	{
		var coin = Add<goldCoinAnimScript>();
		Run(1);
		Assert.All(new[] { coin.rot.x, coin.rot.y, coin.rot.z }, r => Assert.InRange(r, 0, 1));
		// After 50 frames rotb is 50 times rot, so the coin turns by rot each frame. It has also
		// risen 0.1 and shrunk to 0.9.
		Near(50 * coin.rot, coin.rotb);
		Near(coin.rotb, coin.transform.eulerAngles, 0.05f);
		Near(new Vector3(0, 0.1f, 0), coin.transform.position);
		Near(new Vector3(0.9f, 0.9f, 0.9f), coin.transform.localScale);
	}

	[Fact]
	public void X2_every_layer_culls_at_550_and_layers_8_to_12_sooner()
	{
		var lod = Add<lodFar>();
		lod.gameObject.AddComponent<Camera>();
		Frame();
		float[] d = lod.camera.layerCullDistances;
		// Layers without their own value, such as 0 and 31, use 550.
		Assert.Equal(new float[] { 550, 220, 140, 240, 240, 240, 550 }, new[] { d[0], d[8], d[9], d[10], d[11], d[12], d[31] });
	}

	[Fact]
	public void X3_fps_shows_the_mean_frame_rate_or_asks_for_a_GUIText()
	{
		var text = Add<fps>().gameObject.AddComponent<GUIText>();
		// 0.52 s is 26 frames of 0.02 s, which gives a mean of 50 per second.
		Run(0.52f);
		Assert.Equal("50.00", text.text);
		var console = System.Console.Out;
		var output = new System.IO.StringWriter();
		// Console output is captured to read the message from an fps without a GUIText, which also
		// disables itself.
		System.Console.SetOut(output);
		var bare = Add<fps>();
		Frame();
		System.Console.SetOut(console);
		Assert.False(bare.enabled);
		Assert.Contains("FramesPerSecond needs a GUIText component!", output.ToString());
	}

	[Fact]
	public void X4_ballista_parts_copy_their_targets_rotations()
	{
		var copy = Add<ballistaRot>();
		copy.transforms = new[] { At(0, 0, 0) };
		copy.targets = new[] { At(0, 0, 0) };
		copy.targets[0].eulerAngles = new Vector3(10, 20, 30);
		Frame();
		Near(new Vector3(10, 20, 30), copy.transforms[0].eulerAngles);
	}
}
