/*
 * Each test starts the scene with Play.Start, moves the bear or writes an enemy's active state
 * directly, advances Play.Steps and then checks positions, textures, spawned clones and fields
 * read by name through Play.Get. Boss fights are entered with Worlds.Enter and begun by writing
 * active, so a test can jump straight to one state. Waits of unknown length step one at a time
 * under a cap, so a state that never comes fails the next assertion instead of hanging. Boss tests
 * end with ReduceHP and read the surprise value of the Chest(Clone) that appears.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The enemies, bosses and projectiles, through the scene as the example builds it.
public class EnemyTests
{
	/// <summary>
	/// Places the bear returned by Game.Bear at (x, y, 0) and returns its FallingObject, so a test
	/// can drop the bear next to the enemy under test.
	/// </summary>
	static FallingObject Bear(float x, float y)
	{
		GameObject bear = Game.Bear();
		bear.transform.position = new Vector3(x, y, 0f);
		return bear.GetComponent<FallingObject>();
	}

	/// <summary>
	/// Reads the bear's HP field by name; the tests treat 6 as unhurt, so a drop from 6 to 4 is a
	/// two-point hit.
	/// </summary>
	static int HP(FallingObject body) { return Play.Get<int>(body, "HP"); }

	[Fact]
	public void SpitterRisesNearTheBearThenDodgesAndSpitsAtIt()
	{
		Play.Start();
		Transform spitter = Play.Find("Spitter").transform;
		Play.Steps(20);
		Assert.Equal(4.5f, spitter.position.y, 2);
		Bear(-23f, 6f);
		Play.Steps(40);
		Assert.True(spitter.position.y > 5.5f);
		bool spat = false;
		// Steps singly, up to 300 times, until a Tongue(Clone) exists with negative x velocity,
		// that is one flying left toward the bear.
		for (int i = 0; i < 300 && !spat; i++)
		{
			Play.Steps(1);
			GameObject tongue = Play.Find("Tongue(Clone)");
			spat = tongue != null && tongue.GetComponent<Projectiles>().Velocity.x < 0f;
		}
		Assert.True(spat);
		// xUnit rounds both values to one decimal, so -20.04 would still count as -20; the spitter
		// must have moved at least about 0.05.
		Assert.NotEqual(-20f, spitter.position.x, 1);
	}

	[Fact]
	public void SwarnileChasesTrailingDustAndBitesForTwoWithItsMouthAndOneWithItsTail()
	{
		Play.Start();
		FallingObject body = Bear(-46f, 6f);
		Transform swarnile = Play.Find("Swarnile").transform;
		Play.Steps(20);
		Assert.True(swarnile.position.x > -51.9f);
		Assert.True(Play.Count("Dust(Clone)") >= 5);
		// Waits at most 200 steps for the first hit, which must take HP from 6 to 4.
		for (int i = 0; i < 200 && HP(body) == 6; i++) Play.Steps(1);
		Assert.Equal(4, HP(body));
		// The 30 idle steps outlast the 26 after which GameTests sees a second hit count, so the
		// direct HurtPerson call with false takes exactly one more.
		Play.Steps(30);
		Play.Call(swarnile.GetComponent<Swarnile>(), "HurtPerson", body.gameObject, false);
		Assert.Equal(3, HP(body));
	}

	[Fact]
	public void FleanceFacesTheBearBacksAwayAndFiresAtMostOnceASecond()
	{
		Play.Start();
		Transform fleance = Play.Find("Fleance").transform;
		Quaternion facing = fleance.rotation;
		Bear(-74f, 6f);
		// Play.Fired counts Shot(Clone) over 100 steps; other tests pair 50 steps with a second,
		// so firing at most once a second allows one or two shots.
		int shots = Play.Fired("Shot(Clone)", 100);
		Assert.InRange(shots, 1, 2);
		// The bear stands at -74, so ending west of -75.2 means Fleance backed away, and a changed
		// y angle means it turned.
		Assert.True(fleance.position.x < -75.2f);
		Assert.NotEqual(facing.eulerAngles.y, fleance.rotation.eulerAngles.y, 1);
	}

	[Fact]
	public void SinerWakesChargesForASecondThenBlastsAStreamForTwo()
	{
		Play.Start();
		GameObject siner = Play.Find("Siner");
		Play.Steps(5);
		Assert.Equal("asleep", siner.renderer.material.mainTexture.name);
		Bear(2f, 6f);
		Play.Steps(45);
		Assert.Equal("awake", siner.renderer.material.mainTexture.name);
		Assert.Equal(0, Play.Count("SinerProjectile(Clone)"));
		// The 100 steps after waking, two seconds at 50 steps a second, must yield 8 to 10
		// SinerProjectile clones.
		Assert.InRange(Play.Fired("SinerProjectile(Clone)", 100), 8, 10);
	}

	[Fact]
	public void StalactiteFallsOnTheBearNearByOrBreaksOnTheBackdropAndHurtsHalfInTheTree()
	{
		Play.Start();
		FallingObject body = Bear(-12.3f, 6f);
		Play.Steps(1);
		// After a HurtBaddy from the bear at -12.3, the stalactite survives one step, is gone 38
		// later, and the bear is down from 6 to 4.
		body.HurtBaddy(Play.Find("Stalac Might"), 1);
		Play.Steps(1);
		Assert.NotNull(Play.Find("Stalac Might"));
		Play.Steps(38);
		Assert.Null(Play.Find("Stalac Might"));
		Assert.Equal(4, HP(body));

		Play.Start();
		Transform stone = Play.Find("Stalac Might").transform;
		// Standing at -13.9 alone makes the stone drop below y 11 within two steps; with the bear
		// moved to -40 it leaves Deathparticles and is gone 15 steps later.
		Bear(-13.9f, 6f);
		Play.Steps(2);
		Assert.True(stone.position.y < 11f);
		Bear(-40f, 6f);
		Play.Steps(60);
		Assert.NotNull(Play.Find("Deathparticles(Clone)"));
		Play.Steps(15);
		Assert.Null(Play.Find("Stalac Might"));

		// A fresh copy of Smashy's Stalag prefab with its world field written to 0 costs only one
		// HP, 6 to 5, through HurtPerson.
		GameObject copy = (GameObject)Object.Instantiate(Play.Find("Smashy").GetComponent<Smashy>().Stalag);
		Play.Steps(1);
		Play.Set(copy.GetComponent<Stalactite>(), "world", 0);
		body = Game.Bear().GetComponent<FallingObject>();
		Play.Call(copy.GetComponent<Stalactite>(), "HurtPerson", body.gameObject);
		Assert.Equal(5, HP(body));
	}

	[Fact]
	public void SmashyPoundsLeapsDropsStalactitesAtEachLandingSlamsTheBearAndItsDeathBeatsTheTree()
	{
		Play.Start();
		Worlds.Enter(-4.57f, 24.49f);
		Smashy smashy = Play.Find("Smashy").GetComponent<Smashy>();
		// Writing active 1 starts the fight at once; 55 steps in it shows poundleft, 40 more and
		// it is in state 3 above y 20.
		smashy.active = 1;
		Play.Steps(55);
		Assert.Equal("poundleft", smashy.renderer.material.mainTexture.name);
		Play.Steps(40);
		Assert.Equal(3, smashy.active);
		Assert.True(smashy.transform.position.y > 20f);
		// Landing must end between y 19.45 and 19.65 with exactly three objects named Compare in
		// the scene.
		for (int i = 0; i < 400 && smashy.active == 3; i++) Play.Steps(1);
		Assert.InRange(smashy.transform.position.y, 19.45f, 19.65f);
		Assert.Equal(3, Play.Count("Compare"));
		for (int i = 0; i < 400 && smashy.active != 6; i++) Play.Steps(1);
		for (int i = 0; i < 400 && !Play.Get<bool>(smashy, "countsasattacking"); i++) Play.Steps(1);
		// Only once countsasattacking is true is the bear placed half a unit right of Smashy at
		// its height, so one step of contact takes it from 6 to 4.
		FallingObject body = Bear(smashy.transform.position.x + 0.5f, smashy.transform.position.y);
		Play.Steps(1);
		Assert.Equal(4, HP(body));
		GameObject stone = (GameObject)Object.Instantiate(smashy.Stalag);
		Play.Steps(1);
		int hp = Play.Get<int>(smashy, "hp");
		Play.Call(stone.GetComponent<Stalactite>(), "HurtPerson", smashy.gameObject);
		Assert.Equal(hp - 1, Play.Get<int>(smashy, "hp"));
		// ReduceHP(15) ends the fight; 80 steps later the chest carries surprise 0 at x 19.86.
		smashy.ReduceHP(15);
		Play.Steps(80);
		Chest chest = Play.Find("Chest(Clone)").GetComponent<Chest>();
		Assert.Equal(0, chest.surprise);
		Assert.Equal(19.86f, chest.transform.position.x, 2);
	}

	[Fact]
	public void SkateShowsItsLimbsWindsUpSkatesTheEdgesFasterFiresFiveAtEachLandingAndRests()
	{
		Play.Start(3);
		GameObject arm = Play.Find("Left Arm");
		Play.Steps(1);
		Assert.False(arm.renderer.enabled);
		Worlds.Enter(-42f, 7.36f);
		Assert.True(arm.renderer.enabled);
		Skate skate = Play.Find("Skate").GetComponent<Skate>();
		Quaternion wound = arm.transform.rotation;
		skate.active = 1;
		Play.Steps(10);
		Assert.NotEqual(wound.eulerAngles.z, arm.transform.rotation.eulerAngles.z, 1);
		// Each wait is capped and stepped singly, so the assertion after it reads the state right
		// as it changes.
		for (int i = 0; i < 300 && skate.active != 6; i++) Play.Steps(1);
		Assert.True(Play.Get<float>(skate, "speedmod") > 1.15f);
		for (int i = 0; i < 300 && skate.active == 6; i++) Play.Steps(1);
		Assert.Equal(5, Play.Count("Shot(Clone)"));
		for (int i = 0; i < 3000 && skate.active != 9; i++) Play.Steps(1);
		Assert.Equal(9, skate.active);
		// State 9 must be over within 151 steps, about three seconds at 50 steps a second.
		Play.Steps(151);
		Assert.NotEqual(9, skate.active);
		skate.ReduceHP(11);
		Play.Steps(80);
		Assert.Equal(-1, Play.Find("Chest(Clone)").GetComponent<Chest>().surprise);
	}

	[Fact]
	public void RadfishMovesBetweenFiveSpotsSpawnsAtMostTwentyFishAndItsGunkPinsTheBearForTheBites()
	{
		Play.Start(5);
		Worlds.Enter(-64.89f, 5.97f);
		Radfish radfish = Play.Find("Radfish").GetComponent<Radfish>();
		radfish.active = 1;
		Play.Steps(52);
		Assert.Equal(4, radfish.active);
		Vector3 picked = Play.Get<Vector3>(radfish, "chosenposition");
		Play.Steps(20);
		Assert.Equal(picked, Play.Get<Vector3>(radfish, "chosenposition"));
		var spots = new HashSet<float>();
		for (int i = 0; i < 40; i++)
		{
			// PickLocationandGo is started as a coroutine through Play.Call forty times, each pick
			// floored to tenths of x; active 12 is written after each.
			radfish.StartCoroutine((IEnumerator)Play.Call(radfish, "PickLocationandGo"));
			Play.Steps(50);
			spots.Add(Mathf.Floor(Play.Get<Vector3>(radfish, "chosenposition").x * 10f));
			radfish.active = 12;
		}
		// The midpoint of -43.95007 and -35.74622 is -39.848145, floored at tenths to -399, which
		// one of the forty picks must hit.
		Assert.Contains(Mathf.Floor((-43.95007f + (-35.74622f + 43.95007f) * 0.5f) * 10f), spots);
		radfish.active = 5;
		Play.Steps(100);
		Assert.Equal(7, Play.Count("BabyRadFish(Clone)"));
		radfish.fishno = 18;
		radfish.active = 5;
		Play.Steps(100);
		// The first state-5 run leaves 7 baby fish; with fishno set to 18 a second run adds only
		// two, to 9, as a limit of twenty would allow.
		Assert.Equal(9, Play.Count("BabyRadFish(Clone)"));
		FallingObject body = Bear(-40f, 4f);
		radfish.active = 7;
		for (int i = 0; i < 100 && !body.gunked; i++) Play.Steps(1);
		Assert.True(body.gunked);
		Vector3 pinned = body.transform.position;
		Play.Steps(20, "Horizontal=1");
		// Once gunked, 20 steps of right input leave the bear's x unchanged to two decimals.
		Assert.Equal(pinned.x, body.transform.position.x, 2);
		Play.Steps(100);
		Assert.True(HP(body) < 6);
		foreach (GameObject fish in GameObject.FindGameObjectsWithTag("MyCongratulationsNooneLikesYouAnymore"))
			if (fish.name == "BabyRadFish(Clone)") Assert.InRange(fish.transform.position.x, -47f, -33f);
		radfish.ReduceHP(31);
		Play.Steps(80);
		Assert.Equal(-2, Play.Find("Chest(Clone)").GetComponent<Chest>().surprise);
		Worlds.Master().Returntooverworld();
		Play.Steps(2);
		Assert.Equal(0, Play.Count("BabyRadFish(Clone)"));
	}

	[Fact]
	public void SinistarDriftsFiresEveryStepAndSpawnsACrabInTheFreeCornerOppositeIt()
	{
		Play.Start();
		Worlds.Enter(-87.86f, -1.26f);
		Sinistar sinistar = Play.Find("Sinistar").GetComponent<Sinistar>();
		sinistar.active = 1;
		Vector3 start = sinistar.transform.position;
		Assert.Equal(50, Play.Fired("Shot(Clone)", 50));
		Assert.NotEqual(start.x, sinistar.transform.position.x, 1);
		Play.Steps(210);
		GameObject crab = Play.Find("Siner(Clone)");
		// The crab goes to the side away from the sinistar: at x -62, right of -64.47, it appears
		// at -69; at -66 it would appear at -59.94.
		Assert.Equal(sinistar.transform.position.x > -64.47f ? -69f : -59.94f, crab.transform.position.x, 1);
		Assert.True(Play.Get<bool>(sinistar, "bl") || Play.Get<bool>(sinistar, "br"));
		crab.GetComponent<Siner>().ReduceHP(6);
		Play.Steps(1);
		// Killing the crab with ReduceHP(6) clears all four corner flags within one step.
		Assert.False(Play.Get<bool>(sinistar, "bl") || Play.Get<bool>(sinistar, "br") || Play.Get<bool>(sinistar, "tl") || Play.Get<bool>(sinistar, "tr"));
		Play.Steps(300);
		Assert.True(Play.Get<float>(sinistar, "timesincegroan") > 10f);
		sinistar.ReduceHP(26);
		Play.Steps(80);
		Assert.Equal(-3, Play.Find("Chest(Clone)").GetComponent<Chest>().surprise);
	}

	[Fact]
	public void WizardRaisesHisArmAttacksTeleportsToAnySpotLowersItAndWaits()
	{
		Play.Start(7);
		Worlds.Enter(16.45f, 5.97f);
		Wizard wizard = Play.Find("Wizard").GetComponent<Wizard>();
		wizard.active = 1;
		for (int i = 0; i < 40 && wizard.active == 1; i++) Play.Steps(1);
		Assert.InRange(wizard.arm.transform.localRotation.eulerAngles.y, 30f, 32f);
		Assert.Equal(21, wizard.active);
		for (int i = 0; i < 40 && wizard.active == 21; i++) Play.Steps(1);
		Play.Steps(1);
		Assert.Equal(23, wizard.active);
		Play.Steps(75);
		Assert.NotEqual(23, wizard.active);
		var spots = new HashSet<float>();
		// State 2 is written and run one step eighty times; -28.62474 gives Round(-286.2474),
		// -286, which must be among the spots collected.
		for (int i = 0; i < 80; i++)
		{
			wizard.active = 2;
			Play.Steps(1);
			spots.Add(System.MathF.Round(wizard.transform.position.x * 10f));
		}
		Assert.Contains(System.MathF.Round(-28.62474f * 10f), spots);
	}

	[Fact]
	public void WizardsNineAttacksSpawnWhatTheyShouldAndTheVortexPullsThenShrinksAway()
	{
		Play.Start();
		Worlds.Enter(16.45f, 5.97f);
		Wizard wizard = Play.Find("Wizard").GetComponent<Wizard>();
		FallingObject body = Bear(-20f, 6f);
		Play.Steps(5);
		// Each pair is a state written into active and the clone its single step must add;
		// afterwards active must be 21 or above.
		var attacks = new (int state, string made)[] { (3, "Potato(Clone)"), (24, "Chaser(Clone)"), (5, "Fireball(Clone)"), (7, "Vortex(Clone)"), (27, "Fireball(Clone)"), (11, "DarkOrb(Clone)"), (13, "Swarnile(Clone)") };
		foreach (var attack in attacks)
		{
			int before = Play.Count(attack.made);
			wizard.active = attack.state;
			Play.Steps(1);
			Assert.True(Play.Count(attack.made) > before, attack.made);
			Assert.True(wizard.active >= 21);
		}
		Assert.Equal(-4, Play.Find("Swarnile(Clone)").GetComponent<Swarnile>().world);
		// made.Add is true only for an object not in the snapshot, so only Fireball clones made by
		// state 16 are counted: 22, each aimed at the bear by a positive dot product.
		var made = new HashSet<GameObject>(Engine.Objects);
		wizard.active = 16;
		Play.Steps(1);
		int asteroids = 0;
		foreach (GameObject g in Engine.Objects)
		{
			if (g.name != "Fireball(Clone)" || !made.Add(g)) continue;
			asteroids++;
			Assert.True(Vector3.Dot(g.GetComponent<Projectiles>().Velocity, body.transform.position - g.transform.position) > 0f);
		}
		Assert.Equal(22, asteroids);
		Vector3 spot = wizard.transform.position;
		Vector3 bearspot = body.transform.position;
		wizard.active = 9;
		Play.Steps(1);
		// State 9 swaps wizard and bear: each ends within 0.3 of where the other stood.
		Assert.InRange(wizard.transform.position.x - bearspot.x, -0.3f, 0.3f);
		Assert.InRange(body.transform.position.x - spot.x, -0.3f, 0.3f);
		Transform vortex = Play.Find("Vortex(Clone)").transform;
		body.Velocity = Vector3.zero;
		Play.Steps(1);
		Assert.True(Vector3.Dot(body.Velocity, vortex.position - body.transform.position) > 0f);
		Play.Steps(760);
		Assert.True(vortex.localScale.x < 1f);
		Play.Steps(100);
		// Assert.False relies on the Object bool conversion, false once the shrinking vortex is
		// destroyed.
		Assert.False(vortex);
	}

	/// <summary>
	/// Clones a projectile prefab at (x, y, 0) with no rotation and overwrites Velocity and
	/// Launcher, so a shot can come from any spot, owned by launcher or by nobody.
	/// </summary>
	static Projectiles Shoot(GameObject prefab, float x, float y, Vector3 velocity, GameObject launcher = null)
	{
		Projectiles shot = ((GameObject)Object.Instantiate(prefab, new Vector3(x, y, 0f), Quaternion.identity)).GetComponent<Projectiles>();
		shot.Velocity = velocity;
		shot.Launcher = launcher;
		return shot;
	}

	[Fact]
	public void ShotsDragAndFallUnlessStraightShrinkAwayAndBreakOnTheBackdrop()
	{
		Play.Start();
		Play.Steps(1);
		Fleance fleance = Play.Find("Fleance").GetComponent<Fleance>();
		GameObject fireball = Play.Find("Wizard").GetComponent<Wizard>().Fireshit;
		Projectiles shot = Shoot(fleance.projectile, -10f, 20f, new Vector3(2f, 0f, 0f));
		Projectiles straight = Shoot(fireball, -8f, 20f, new Vector3(2f, 0f, 0f));
		Play.Set(straight, "world", 1);
		Projectiles chaser = Shoot(Play.Find("Wizard").GetComponent<Wizard>().Chaser, -8f, 25f, Vector3.zero);
		Play.Set(chaser, "world", 1);
		Play.Steps(10);
		// The Fleance shot slows below 1.3 and falls, the straight fireball keeps (2, 0), and the
		// chaser heads down and left toward the bear.
		Assert.True(shot.Velocity.x < 1.3f && shot.Velocity.y < -0.5f);
		Assert.Equal(new Vector3(2f, 0f, 0f).x, straight.Velocity.x, 3);
		Assert.Equal(0f, straight.Velocity.y, 3);
		Assert.True(chaser.Velocity.y < 0f && chaser.Velocity.x < 0f);
		straight.Velocity = Vector3.zero;
		Play.Steps(300);
		Assert.True(straight.transform.localScale.x < 1f);
		Assert.Equal(1f, chaser.transform.localScale.x);
		Play.Steps(50);
		Assert.False(straight);
		Projectiles falling = Shoot(fireball, -10f, 7f, new Vector3(0f, -3f, 0f));
		Play.Set(falling, "world", 1);
		Play.Steps(20);
		Assert.False(falling);
	}

	[Fact]
	public void ShotsHurtTheBearOnlyWhenFastNeverTheirLauncherGunkPinsAndPotatoesDoNothing()
	{
		FallingObject body = Play.Start().GetComponent<FallingObject>();
		Play.Steps(30);
		Wizard wizard = Play.Find("Wizard").GetComponent<Wizard>();
		GameObject shotprefab = Play.Find("Fleance").GetComponent<Fleance>().projectile;
		// Speed decides the hit: at speed 1 nothing is lost, at 8 one HP, 6 to 5, and even the
		// fast shot is harmless when the bear launched it.
		Shoot(shotprefab, -30f, 7f, new Vector3(0f, -1f, 0f));
		Play.Steps(20);
		Assert.Equal(6, HP(body));
		Shoot(shotprefab, -30f, 7f, new Vector3(0f, -1f, 0f), body.gameObject);
		Shoot(shotprefab, -30f, 8f, new Vector3(0f, -8f, 0f), body.gameObject);
		Play.Steps(20);
		Assert.Equal(6, HP(body));
		Shoot(shotprefab, -30f, 8f, new Vector3(0f, -8f, 0f));
		Play.Steps(20);
		Assert.Equal(5, HP(body));
		Projectiles potato = Shoot(wizard.potato, -30f, 8f, new Vector3(0f, -8f, 0f));
		Play.Steps(20);
		Assert.False(potato);
		Assert.Equal(5, HP(body));
		Assert.Null(Play.Find("smallhit(Clone)"));
		Projectiles gunk = Shoot(Play.Find("Radfish").GetComponent<Radfish>().gunk, -30f, 8f, new Vector3(0f, -8f, 0f));
		Play.Set(gunk, "world", 1);
		Play.Steps(20);
		Assert.True(body.gunked);
		Assert.Equal(5, HP(body));
		Vector3 pinned = body.transform.position;
		Play.Steps(60, "Horizontal=1 Jump=1");
		// Gunk pins the bear exactly through 60 steps of right and jump, and gunked clears 50
		// steps later.
		Assert.Equal(pinned, body.transform.position);
		Play.Steps(50);
		Assert.False(body.gunked);
		Spitter spitter = Play.Find("Spitter").GetComponent<Spitter>();
		// The bear's own Projectile, fired with the bear as launcher, still takes the spitter's hp
		// to 4.
		Shoot(body.Projectile, -20.2f, 4.5f, new Vector3(-1f, 0f, 0f), body.gameObject);
		Play.Steps(2);
		Assert.Equal(4, Play.Get<int>(spitter, "hp"));
	}

	[Fact]
	public void DarkOrbBurstsIntoFiveShotsFlyingBack()
	{
		Play.Start();
		Worlds.Enter(16.45f, 5.97f);
		Bear(-20f, 6f);
		Play.Steps(2);
		Wizard wizard = Play.Find("Wizard").GetComponent<Wizard>();
		wizard.active = 11;
		Play.Steps(1);
		Projectiles orb = Play.Find("DarkOrb(Clone)").GetComponent<Projectiles>();
		Vector3 velocity = orb.Velocity;
		int before = Play.Count("Fireball(Clone)");
		for (int i = 0; i < 100 && orb; i++) Play.Steps(1);
		// Five more Fireball clones must exist once the orb is gone, and every Fireball in the
		// scene must move against the orb's saved velocity.
		Assert.Equal(before + 5, Play.Count("Fireball(Clone)"));
		foreach (GameObject g in Engine.Objects)
			if (g.name == "Fireball(Clone)") Assert.True(Vector3.Dot(g.GetComponent<Projectiles>().Velocity, velocity) < 0f);
	}

	[Fact]
	public void DoomTakesHitsOnlyWhileShown()
	{
		FallingObject body = Play.Start().GetComponent<FallingObject>();
		Play.Steps(1);
		GameObject doom = Play.Find("Doom");
		// While Doom's renderer is off a hit leaves hp at 100; once it is shown the same hit takes
		// it to 99.
		body.HurtBaddy(doom, 1);
		Assert.Equal(100, Play.Get<int>(doom.GetComponent<Doom>(), "hp"));
		doom.renderer.enabled = true;
		body.HurtBaddy(doom, 1);
		Assert.Equal(99, Play.Get<int>(doom.GetComponent<Doom>(), "hp"));
	}

	[Fact]
	public void CollisionCamerasAreOnOrOffAsCollisionCamsOnSays()
	{
		Play.Start();
		Play.Steps(1);
		// Iterating a Transform yields its children; a second Play.Start with CollisionCamsOn set
		// turns every child camera on after one step.
		foreach (Transform child in Play.Find("CollisionCameras").transform) Assert.False(child.camera.enabled);
		Play.Start();
		Play.Find("CollisionCameras").GetComponent<CollisionCameras>().CollisionCamsOn = true;
		Play.Steps(1);
		foreach (Transform child in Play.Find("CollisionCameras").transform) Assert.True(child.camera.enabled);
	}
}
