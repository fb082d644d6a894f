using UnityEngine;
using Xunit;

namespace Tests
{
	[Collection("player")]
	public class PlayerTests
	{
		[Fact]
		public void MainStartsListsItsObjectsAndRunsFrames()
		{
			TestKit kit = new TestKit("Main");
			string printed = kit.Run("tree", "frames 10");
			Assert.Contains("Game", printed);
			Assert.Equal(10, Time.frameCount);
			Assert.False(kit.Player.Execute("quit"));
			Assert.Empty(Host.Errors);
		}
	}
}
