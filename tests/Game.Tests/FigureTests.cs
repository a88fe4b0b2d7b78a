using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	// Rules of the player record that the jobs rest on (002_part Figure).
	public class FigureTests
	{
		[Fact]
		public void LevelFollowsExpThroughTheTableUpToLevelMax()
		{
			GlobalVariable.experienceTable = new int[] { 0, 0, 10, 30, 60 };
			var player = new Figure();
			player.setLevelMax(3);
			player.setExp(15);
			Assert.Equal(2, player.getLevel());
			Assert.Equal(30, player.getNextLevelExp());
			player.addExp(1000);
			Assert.Equal(30, player.getExp());
			Assert.Equal(3, player.getLevel());
		}
	}
}
