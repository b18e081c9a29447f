/*
 * Puts one bear through a full run of Play steps and checks where it rests, how far right it
 * walks, which texture it shows and how high a jump lifts it.
 */
using UnityEngine;
using Xunit;

public class BearTests
{
	[Fact]
	public void SettlesWalksRightJumpsAndLandsOnTheFloor()
	{
		GameObject bear = Play.Start();
		Play.Steps(100);
		Assert.InRange(bear.transform.position.y, 5.9f, 5.98f);
		Assert.Equal(-30f, bear.transform.position.x, 2);

		// Play.Start is called again, so the walking half begins from a freshly started scene.
		bear = Play.Start();
		Play.Steps(100, "Horizontal=1");
		Assert.True(bear.transform.position.x > -27f);
		Assert.Equal("RBR", bear.renderer.material.mainTexture.name);
		Assert.InRange(bear.transform.position.y, 5.9f, 6.05f);
		Play.Steps(25, "Jump=1");
		Assert.True(bear.transform.position.y > 6.3f);
		Play.Steps(200);
		Assert.InRange(bear.transform.position.y, 5.9f, 6.05f);
		Play.Steps(100, "Horizontal=-1");
		Assert.Equal("RBL", bear.renderer.material.mainTexture.name);
		Assert.InRange(bear.transform.position.y, 5.9f, 6.05f);
	}
}
