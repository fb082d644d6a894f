/*
 * Runs the player on the Main scene through text commands, checking that the object tree and frame
 * count come out as expected. A handler that throws is logged to Host.Errors, and later commands
 * still run.
 */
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
			// Execute returns false for quit, while ordinary commands such as frames return true.
			Assert.False(kit.Player.Execute("quit"));
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void AnExceptionInAPointerHandlerIsLoggedAndPlayGoesOn()
		{
			TestKit kit = new TestKit("Main");
			kit.Run("frames 1");
			SequinsController.I.onFingerDown += () => throw new System.InvalidOperationException("tap");
			kit.Run("down 1 360 400", "up 1");
			Assert.Contains(Host.Errors, e => e.StartsWith("InvalidOperationException"));
			Assert.True(kit.Player.Execute("frames 1"));
		}
	}
}
