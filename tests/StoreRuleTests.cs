using UnityEngine;
using Xunit;

public class StoreRuleTests : GameTest {
	[Fact]
	public void StepsBackFromTheFirstCharacterWrapToTheLastOfTheStoreMode () {
		StartGame();
		Click("StartButton");
		Frames(200);
		Click("StoreButton");
		Frames(60);
		Click("BackChar");
		Assert.Equal("Roxy", Text("NameChar"));
		Click("RivalSelect");
		Assert.Equal("Butch", Text("NameChar"));
		Click("BackChar");
		Assert.Equal("Ingrid", Text("NameChar"));
	}
}
