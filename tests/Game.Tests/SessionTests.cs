using Xunit;

namespace Game.Tests
{
	public class SessionTests : GameTest
	{
		[Fact]
		public void J1_StartButtonLeavesTheTitleScreenForHomeAndStartsTheWalkThrough()
		{
			Assert.Equal(GameManager.PlayType.Main, GameManager.Instance.currentPlayType);
			Play("wait 3", "tap UIButtonForGameStart", "wait 3");
			Assert.Equal(GameManager.PlayType.Home, GameManager.Instance.currentPlayType);
			Assert.False(IngameUIManager.isMain);
			Assert.True(Tutorial.Instance.isPlay);
			Assert.NotNull(HouseManager.Instance.currentHouse);
		}

		[Fact]
		public void J1_ReturningPlayerStartsAtHomeWithoutTheWalkThrough()
		{
			StartReturning(() => GameManager.gold = 123);
			Assert.False(Tutorial.Instance.isPlay);
			Assert.Equal(123, GameManager.gold);
			Assert.Equal(5, HouseManager.Instance.currentHouse.MaxFloor);
		}
	}
}
