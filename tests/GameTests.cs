/*
 * Each test starts the scene with Play.Start, drives the bear by Horizontal, Jump, Fire1 and Fire2
 * input through Play.Steps or by moving it directly, and checks the world number, camera mode,
 * music clip, textures and status text that result. Worlds.Master returns the CollisionDetection
 * that holds world, music and switching state. Long fixed step counts give transitions time to
 * finish before their end state is read.
 */
using UnityEngine;
using Xunit;

// The bear and the game, through the scene as the example builds it.
public class GameTests
{
	[Fact]
	public void CameraSwaysAndChasesTheBearOnceItLeavesTheMiddle()
	{
		GameObject bear = Play.Start();
		Play.Steps(50);
		Transform cam = Camera.main.transform;
		// From the bear's start at x -30 the camera holds -30 while its x angle is not 0; once the
		// bear is moved to -24 the camera passes -25.
		Assert.Equal(-30f, cam.position.x, 1);
		Assert.NotEqual(0f, cam.rotation.eulerAngles.x);
		bear.transform.position = new Vector3(-24f, 6f, 0f);
		Play.Steps(100);
		Assert.True(cam.position.x > -25f);
	}

	[Fact]
	public void ClawHurtsOneFacedEnemyEveryHalfSecondWithAHitSound()
	{
		GameObject bear = Play.Start();
		bear.transform.position = new Vector3(-21.5f, 6f, 0f);
		Play.Steps(60);
		Spitter spitter = Play.Find("Spitter").GetComponent<Spitter>();
		Play.Steps(1, "Fire1=1");
		Assert.Equal(4, Play.Get<int>(spitter, "hp"));
		Assert.NotNull(Play.Find("smallhit(Clone)"));
		// Holding Fire1 for 21 steps in all stays under 25, half a second, so no second hit lands.
		Play.Steps(20, "Fire1=1");
		Assert.Equal(4, Play.Get<int>(spitter, "hp"));
		Play.Steps(10);
		Assert.Null(Play.Find("smallhit(Clone)"));
		// One step of left input turns the bear away, so 30 steps of Fire1 leave the spitter at 4.
		Play.Steps(1, "Horizontal=-1");
		Play.Steps(30, "Fire1=1");
		Assert.Equal(4, Play.Get<int>(spitter, "hp"));
	}

	[Fact]
	public void Fire2ByTheSecondDoorTurnsIntoTheCaveUnlessItsItemIsOwned()
	{
		GameObject bear = Play.Start();
		FallingObject body = bear.GetComponent<FallingObject>();
		// With hascrossbow set, Fire2 at the door leaves world 1; once it is cleared the same
		// input gives world -1, camera mode 6, preboss and x -40.27.
		Play.Set(body, "hascrossbow", true);
		bear.transform.position = new Vector3(-42f, 7.6f, 0f);
		Play.Steps(1, "Fire2=1");
		Assert.Equal(1, Worlds.Master().world);
		Play.Set(body, "hascrossbow", false);
		Play.Steps(1, "Fire2=1");
		Assert.Equal(-1, Worlds.Master().world);
		Assert.Equal(6, body.cameramode);
		Assert.Equal("preboss", Worlds.Master().musicplayer.clip.name);
		Assert.Equal(-40.27f, bear.transform.position.x, 2);
		// A hit straight after the switch leaves HP at 6; 190 steps later the pivot stands at 90
		// degrees with Skate shown and Spitter hidden.
		body.ReduceHP(1);
		Assert.Equal(6, Play.Get<int>(body, "HP"));
		Play.Steps(190);
		Assert.False(Worlds.Master().switchingworld);
		Assert.Equal(90f, Worlds.Master().Pivot.transform.localRotation.eulerAngles.y, 1);
		Assert.True(Play.Find("Skate").renderer.enabled);
		Assert.False(Play.Find("Spitter").renderer.enabled);
	}

	[Fact]
	public void TowerDoorsOpenInTurnThenTheWizardWakesToBoss2()
	{
		GameObject bear = Play.Start();
		FallingObject body = bear.GetComponent<FallingObject>();
		Worlds.Enter(16.45f, 5.97f);
		Assert.Equal(21, body.cameramode);
		BossDoor first = null;
		foreach (GameObject door in GameObject.FindGameObjectsWithTag("BossDoor"))
			if (door.GetComponent<BossDoor>().number == 22) first = door.GetComponent<BossDoor>();
		// Walks left for at most 1500 steps, jumping on every 40th, until camera mode reaches 23.
		for (int i = 0; i < 1500 && body.cameramode < 23; i++) Play.Steps(1, i % 40 == 0 ? "Horizontal=-1 Jump=1" : "Horizontal=-1");
		Assert.Equal(23, body.cameramode);
		Assert.Equal("door4", first.renderer.material.mainTexture.name);
		Assert.NotNull(Play.Find("smallhit(Clone)"));
		// Door 22 shows door4 when mode 23 begins; 170 steps later it shows door5 and the bear is
		// over 1.5 left of where it triggered it.
		float trigger = bear.transform.position.x;
		Play.Steps(170);
		Assert.Equal("door5", first.renderer.material.mainTexture.name);
		Assert.True(bear.transform.position.x < trigger - 1.5f);
		for (int i = 0; i < 1500 && body.cameramode < 24; i++) Play.Steps(1, i % 40 == 0 ? "Horizontal=-1 Jump=1" : "Horizontal=-1");
		Assert.Equal(0, Play.Find("Wizard").GetComponent<Wizard>().active);
		Play.Steps(170);
		Assert.NotEqual(0, Play.Find("Wizard").GetComponent<Wizard>().active);
		Assert.Equal("boss2", Worlds.Master().musicplayer.clip.name);
	}

	[Fact]
	public void HitsCostHpAsHalfHeartsWithAGraceWindowAndArmourDoublesIt()
	{
		FallingObject body = Play.Start().GetComponent<FallingObject>();
		Play.Steps(1);
		body.ReduceHP(1);
		// Two points make a heart: 5 HP reads full, full, half.
		Assert.Equal("Fullheart,Fullheart,HalfHeart", Worlds.Status("hearts"));
		// A second hit at once is ignored; after 26 steps ReduceHP(2) counts, leaving 3, read as
		// full, half, empty.
		body.ReduceHP(2);
		Assert.Equal(5, Play.Get<int>(body, "HP"));
		Play.Steps(26);
		body.ReduceHP(2);
		Assert.Equal("Fullheart,HalfHeart,-", Worlds.Status("hearts"));
		// Awardobject(-3) raises HP from 3 to 6 while the hearts still read 3 and the armour row
		// shows the same pattern.
		body.Awardobject(-3);
		Assert.Equal(6, Play.Get<int>(body, "HP"));
		Assert.Equal("Fullheart,HalfHeart,-", Worlds.Status("hearts"));
		Assert.Equal("FullArmour,HalfArmour,-", Worlds.Status("armour"));
	}

	[Fact]
	public void GameOverTurnsEnemiesToDeathFadesToBlackThenTheWizardSpeaksAndTheGameRestarts()
	{
		FallingObject body = Play.Start().GetComponent<FallingObject>();
		Play.Steps(6600);
		// HP 0 plus one hit starts game over: a step later nothing carries the enemy tag and
		// death(Clone) exists.
		Play.Set(body, "HP", 0);
		body.ReduceHP(1);
		Play.Steps(1);
		Assert.Empty(GameObject.FindGameObjectsWithTag("MyCongratulationsNooneLikesYouAnymore"));
		Assert.NotNull(Play.Find("death(Clone)"));
		Play.Steps(26);
		body.ReduceHP(1);
		Assert.Equal(-1, Play.Get<int>(body, "HP"));
		// 750 steps fade the Backdrop green below 0.1 and bring Wizard(Clone) and its line; 475
		// more give a new bear at -30 with the Spitter back.
		Play.Steps(750);
		Assert.True(Play.Find("Backdrop").renderer.material.color.g < 0.1f);
		Assert.NotNull(Play.Find("Wizard(Clone)"));
		Assert.Contains("The denizens of this world will know and fear you.", Game.Status());
		Play.Steps(475);
		GameObject bear = Game.Bear();
		Assert.NotSame(body.gameObject, bear);
		Assert.Equal(-30f, bear.transform.position.x, 1);
		Assert.NotNull(Play.Find("Spitter"));
		Assert.Null(Play.Find("Wizard(Clone)"));
		Play.Steps(50);
		Assert.False(Play.Get<bool>(Worlds.Master(), "GameOverisalreadygogoing"));
		// Moving lastbubbletime to -200 with the bear at -10, where the air test drains air,
		// starts game over again within one step.
		Play.Set(Worlds.Master(), "lastbubbletime", -200f);
		Game.Bear().transform.position = new Vector3(-10f, 6f, 0f);
		Play.Steps(1);
		Assert.True(Play.Get<bool>(Worlds.Master(), "GameOverisalreadygogoing"));
		Play.Steps(80);
		Assert.Null(Play.Find("Chest(Clone)"));
		Assert.Equal("initialsong", Worlds.Master().musicplayer.clip.name);
	}

	[Fact]
	public void AirEmptiesAwayFromBubblesRefillsByThemAndASnorkelFillsIt()
	{
		GameObject bear = Play.Start();
		Play.Steps(1);
		// Parsed with the invariant culture so the decimal point reads the same in any locale; it
		// is compared with the BBS slider's x.
		float full = float.Parse(Worlds.Status("air"), System.Globalization.CultureInfo.InvariantCulture);
		bear.transform.position = new Vector3(-10f, 6f, 0f);
		Play.Steps(500);
		Transform slider = Play.Find("BBS").transform;
		float low = slider.position.x;
		Assert.True(low < full - 0.01f);
		bear.transform.position = new Vector3(-30f, 6f, 0f);
		Play.Steps(100);
		Assert.True(slider.position.x > low + 0.005f);
		bear.transform.position = new Vector3(-10f, 6f, 0f);
		Play.Steps(500);
		// Awardobject(0) shows the Snorkel; after 100 steps the slider holds within two decimals
		// for 500 steps at full.
		bear.GetComponent<FallingObject>().Awardobject(0);
		Assert.True(Play.Find("Snorkel").renderer.enabled);
		Play.Steps(100);
		float kept = slider.position.x;
		Play.Steps(500);
		Assert.Equal(kept, slider.position.x, 2);
		Assert.True(kept >= full - 0.01f);
	}

	[Fact]
	public void BeatenBossBringsItsChestWhoseItemIsAwardedAndTheGameTurnsBack()
	{
		GameObject bear = Play.Start();
		CollisionDetection master = Worlds.Master();
		Worlds.Enter(-42f, 7.36f);
		// ReduceHP(11) removes Skate within a step and plays pretower; the chest then appears at x
		// -14.64.
		Play.Find("Skate").GetComponent<Skate>().ReduceHP(11);
		Play.Steps(1);
		Assert.Null(Play.Find("Skate"));
		Assert.Equal("pretower", master.musicplayer.clip.name);
		Play.Steps(80);
		GameObject chest = Play.Find("Chest(Clone)");
		Assert.Equal(-14.64f, chest.transform.position.x, 2);
		Play.Steps(80);
		Assert.True(chest.transform.position.y > 3.6f);
		// Standing on the chest opens it with HARPOON GET; 80 steps later hascrossbow is true, and
		// 80 after that world 1 plays atmos2.
		bear.transform.position = new Vector3(-14.64f, chest.transform.position.y, 0f);
		Play.Steps(80);
		Assert.Equal("chestopen", chest.renderer.material.mainTexture.name);
		Assert.NotNull(Play.Find("Harpoon(Clone)"));
		Assert.Contains("HARPOON GET", Game.Status());
		Play.Steps(80);
		Assert.True(Play.Get<bool>(bear.GetComponent<FallingObject>(), "hascrossbow"));
		Play.Steps(80);
		Assert.Equal(1, master.world);
		Assert.Equal("atmos2", master.musicplayer.clip.name);
		Play.Steps(190);
		Assert.Equal(0f, master.Pivot.transform.localRotation.eulerAngles.y, 1);
		Assert.False(Play.Find("BossDoor").renderer.enabled);
		Assert.Equal(-40.27f, bear.transform.position.x, 1);
		Assert.Null(Play.Find("Chest(Clone)"));
		// bosswinmusic is called twice in a row; 360 steps later the clip must be atmos3.
		master.bosswinmusic();
		master.bosswinmusic();
		Play.Steps(360);
		Assert.Equal("atmos3", master.musicplayer.clip.name);
	}

	[Fact]
	public void CrossbowFlippersChangeMovesAndTheBoltFliesAtTheMouseAndHurts()
	{
		GameObject bear = Play.Start();
		FallingObject body = bear.GetComponent<FallingObject>();
		Play.Steps(1);
		body.Awardobject(-2);
		// With flippers one jump step gives 2.5 less 0.02, 2.48; after Awardobject(-1) it is 0.6
		// times 2.5 less 0.02, 1.48.
		Play.Steps(1, "Horizontal=1 Jump=1");
		Assert.Equal(2.5f - 0.02f, body.Velocity.y, 2);
		Assert.Equal("RightBearRightFlipper", Play.Find("RightLeg").renderer.material.mainTexture.name);
		Play.Steps(100);
		body.Awardobject(-1);
		Assert.False(body.RightArm.renderer.enabled);
		Play.Steps(1, "Jump=1");
		Assert.Equal(0.6f * 2.5f - 0.02f, body.Velocity.y, 2);
		Play.Steps(200);
		GameObject spitter = Play.Find("Spitter");
		bear.transform.position = new Vector3(-23f, 6f, 0f);
		Play.Steps(100);
		// The spitter's screen point is sent as mouse input through Game.Run, formatted with the
		// invariant culture so the numbers use a decimal point.
		Vector3 aim = Camera.main.WorldToScreenPoint(spitter.transform.position);
		Game.Run("mouse " + aim.x.ToString(System.Globalization.CultureInfo.InvariantCulture) + " " + aim.y.ToString(System.Globalization.CultureInfo.InvariantCulture));
		Play.Steps(1, "Fire1=1");
		Assert.NotNull(Play.Find("RudeAmmo(Clone)"));
		Play.Steps(25);
		Assert.True(Play.Get<int>(spitter.GetComponent<Spitter>(), "hp") < 5);
	}

	[Fact]
	public void TheTorpedoChestEndsTheGameWithItsLinesAndStays()
	{
		GameObject bear = Play.Start();
		Worlds.Enter(16.45f, 5.97f);
		Play.Find("Wizard").GetComponent<Wizard>().ReduceHP(31);
		Play.Steps(160);
		GameObject chest = Play.Find("Chest(Clone)");
		// Standing on the wizard's chest runs TORPEDO GET, CONGRATURATION, A WINNER IS YOU and the
		// wake-up line in turn, leaving world -4 with the chest kept.
		bear.transform.position = new Vector3(-39.38f, chest.transform.position.y, 0f);
		Play.Steps(80);
		Assert.Contains("TORPEDO GET", Game.Status());
		Play.Steps(150);
		Assert.Contains("CONGRATURATION", Game.Status());
		Play.Steps(75);
		Assert.Contains("A WINNER IS YOU", Game.Status());
		Play.Steps(500);
		Assert.Contains("POLITE BEAR WAKES UP. IT WAS ALL A DREAM. SCENE.", Game.Status());
		Assert.Equal(-4, Worlds.Master().world);
		Assert.NotNull(Play.Find("Chest(Clone)"));
	}

	[Fact]
	public void WorldsTintToTheirColoursAndShowOrHideTheirPieces()
	{
		Play.Start();
		Play.Steps(400);
		Color main = Play.Find("Backdrop").renderer.material.color;
		Assert.True(main.b < 0.7f && main.r > 0.9f);
		Worlds.Enter(-4.57f, 24.49f);
		Assert.False(Play.Find("Bubbles").GetComponent<ParticleSystem>().enableEmission);
		Assert.False(Play.Find("Worldtext").renderer.enabled);
		GameObject tree = null;
		// Keeps the last child of TreeWorld under Slolder; it is shown on entering and green
		// within 300 steps.
		foreach (Transform world in Play.Find("Slolder").transform) if (world.name == "TreeWorld") foreach (Transform piece in world) tree = piece.gameObject;
		Assert.True(tree.renderer.enabled);
		Play.Steps(300);
		Color green = tree.renderer.material.color;
		Assert.True(green.g > 0.9f && green.r < 0.2f && green.b < 0.2f);
	}

	[Fact]
	public void HealthBarsFollowTheirOwnerInStepsHideOutsideTheirWorldAndGoWithIt()
	{
		Play.Start();
		Play.Steps(5);
		GameObject stalactite = Play.Find("Stalac Might");
		HealthBar bar = GetBar("Stalac Might");
		Assert.Equal(stalactite.transform.position.y + 0.4f, bar.transform.position.y, 2);
		// The && skips GetBar when Smashy is not found; in either case no shown Smashy bar may
		// exist.
		Assert.False(Play.Find("Smashy") && GetBar("Smashy").renderer.enabled);
		Skate skate = Play.Find("Skate").GetComponent<Skate>();
		HealthBar skatebar = GetBar("Skate");
		Worlds.Enter(-42f, 7.36f);
		Assert.True(skatebar.renderer.enabled);
		// ReduceHP(3) gives the skate bar the HP3 texture, and 8 more, 11 in all, remove the bar
		// within a step.
		skate.ReduceHP(3);
		Assert.Equal("HP3", skatebar.renderer.material.mainTexture.name);
		skate.ReduceHP(8);
		Play.Steps(1);
		Assert.False(skatebar);
	}

	/// <summary>
	/// Scans objects tagged Healthbar for one whose masteroutput equals the owner's name, returning
	/// null when none does.
	/// </summary>
	static HealthBar GetBar(string owner)
	{
		foreach (GameObject g in GameObject.FindGameObjectsWithTag("Healthbar"))
			if (g.GetComponent<HealthBar>().masteroutput() == owner) return g.GetComponent<HealthBar>();
		return null;
	}
}
