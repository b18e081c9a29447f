/*
 * Times a Dust clone in an empty scene by stepping Engine by hand: full size through 25 steps,
 * below 0.9 squared, 0.81, three steps later, and gone 25 steps after that.
 */
using UnityEngine;
using Xunit;

public class EngineTests
{
	[Fact]
	public void DustKeepsItsSizeForHalfASecondThenShrinksAndIsGoneAfterOne()
	{
		Engine.Loader = () => { };
		Engine.Load();
		GameObject prefab = Engine.Prefab(new GameObject("Dust"));
		prefab.AddComponent<Dust>();
		GameObject puff = (GameObject)Object.Instantiate(prefab, Vector3.zero, Quaternion.identity);
		Assert.Equal("Dust(Clone)", puff.name);
		for (int i = 0; i < 25; i++) Engine.Step();
		Assert.Equal(1f, puff.transform.localScale.x);
		Engine.Step();
		Engine.Step();
		Engine.Step();
		Assert.True(puff.transform.localScale.x < 0.9f * 0.9f + 1e-4f);
		Assert.True(puff);
		for (int i = 0; i < 25; i++) Engine.Step();
		Assert.False(puff);
	}
}
