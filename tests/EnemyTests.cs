using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// Jobs 14 to 26, the enemies, bosses and projectiles, through the scene as the example builds it.
public class EnemyTests
{
	static FallingObject Bear(float x, float y)
	{
		GameObject bear = Game.Bear();
		bear.transform.position = new Vector3(x, y, 0f);
		return bear.GetComponent<FallingObject>();
	}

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
		for (int i = 0; i < 300 && !spat; i++)
		{
			Play.Steps(1);
			GameObject tongue = Play.Find("Tongue(Clone)");
			spat = tongue != null && tongue.GetComponent<Projectiles>().Velocity.x < 0f;
		}
		Assert.True(spat);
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
		for (int i = 0; i < 200 && HP(body) == 6; i++) Play.Steps(1);
		Assert.Equal(4, HP(body));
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
		int shots = Play.Fired("Shot(Clone)", 100);
		Assert.InRange(shots, 1, 2);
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
		Assert.InRange(Play.Fired("SinerProjectile(Clone)", 100), 8, 10);
	}

	[Fact]
	public void StalactiteFallsOnTheBearNearByOrBreaksOnTheBackdropAndHurtsHalfInTheTree()
	{
		Play.Start();
		FallingObject body = Bear(-12.3f, 6f);
		Play.Steps(40);
		Assert.Null(Play.Find("Stalac Might"));
		Assert.Equal(4, HP(body));

		Play.Start();
		Transform stone = Play.Find("Stalac Might").transform;
		Bear(-13.9f, 6f);
		Play.Steps(2);
		Assert.True(stone.position.y < 11f);
		Bear(-40f, 6f);
		Play.Steps(60);
		Assert.NotNull(Play.Find("Deathparticles(Clone)"));
		Play.Steps(15);
		Assert.Null(Play.Find("Stalac Might"));

		GameObject copy = (GameObject)Object.Instantiate(Play.Find("Smashy").GetComponent<Smashy>().Stalag);
		Play.Steps(1);
		Play.Set(copy.GetComponent<Stalactite>(), "world", 0);
		body = Game.Bear().GetComponent<FallingObject>();
		Play.Call(copy.GetComponent<Stalactite>(), "HurtPerson", body.gameObject);
		Assert.Equal(5, HP(body));
	}
}
