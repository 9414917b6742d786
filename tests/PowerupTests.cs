/*
 * Checks, without a window, that power-ups dropped onto the shuttle take effect, that a missed one
 * does nothing, that timed effects end after enough frames, and that a restart clears them. A
 * second test checks that holding Right lowers the manager's wind power and stops the ball from
 * allowing wind, and that releasing it lets the power rise again.
 */
using System.Collections;
using System.Windows.Forms;
using Xunit;
using static Arkanoid.Tests.TestGame;

namespace Arkanoid.Tests
{
	public class PowerupTests
	{
		/// <summary>Drops a power-up of the type at (x, y) and plays one frame, in which it falls 7.5</summary>
		static void Drop(GameInstance game, int type, float x, float y = 10)
		{
			// The falling list is read from the current level's private field. Each power-up must
			// be caught or fall past the bottom within this one 0.05 s frame for the empty check
			// to hold.
			ArrayList falling = (ArrayList)Get(Get(game, "mCurrentLevel"), "mPowerups");
			falling.Add(Powerups.SpawnPowerup(type, new Vector3(x, y, 50)));
			game.GameUpdate(0.05);
			Assert.Empty(falling);
		}

		[Fact]
		public void CollectedPowerupsActAndTimedOnesRunOut()
		{
			Start();
			GameInstance game = Globals.GameInstance;
			game.GameInit(System.IntPtr.Zero, 800, 600, Load());
			Shuttle shuttle = (Shuttle)Get(game, "mShuttle");
			ArrayList balls = (ArrayList)Get(game, "mBalls");
			float x = shuttle.Position.x, width = shuttle.mShuttleSize[0];

			Drop(game, 1, x);
			Assert.True(((Ball)balls[0]).IsDestroyerBall);
			Drop(game, 2, x);
			Assert.Equal(PowerupMoney.moneybonus, Get(game, "mPoints"));
			Drop(game, 3, x);
			Assert.True(shuttle.mShuttleSize[0] > width);
			Drop(game, 4, x);
			Assert.Equal(Globals.BallsOnStart + 1, Get(game, "mBallsTillDeath"));
			Drop(game, 5, x);
			// The one ball in play plus three new ones gives 4.
			Assert.Equal(4, balls.Count);
			// The new balls fly back along the first ball's direction and across it
			Vector3 d = ((Ball)balls[0]).Direction;
			Assert.Equal(-d.y, ((Ball)balls[1]).Direction.y, 5);
			Assert.Equal(d.y, ((Ball)balls[2]).Direction.x, 5);
			Assert.Equal(-d.x, ((Ball)balls[3]).Direction.y, 5);

			// Missed: it falls past the bottom without effect
			Drop(game, 2, x + 200, 5);
			Assert.Equal(PowerupMoney.moneybonus, Get(game, "mPoints"));

			// After sixteen one-second frames the destroyer effect is over but four balls remain.
			// Five more leave one ball and the shuttle back at its starting width.
			Run(game, 16, 1);
			Assert.False(((Ball)balls[0]).IsDestroyerBall);
			Assert.Equal(4, balls.Count);
			Run(game, 5, 1);
			Assert.Single(balls);
			Assert.Equal(width, shuttle.mShuttleSize[0]);

			Drop(game, 1, x);
			Drop(game, 5, x);
			// Restart is called while both effects are active, so it must clear them itself.
			game.Restart();
			Assert.Single(balls);
			Assert.False(((Ball)balls[0]).IsDestroyerBall);
		}

		[Fact]
		public void WindDrainsWhileGravityIsSetAndComesBack()
		{
			GameInstance game = Play();
			PowerupManager manager = (PowerupManager)Get(game, "mPowerupManager");
			Ball ball = (Ball)((ArrayList)Get(game, "mBalls"))[0];
			game.OnKeyPress(Keys.Right);
			// Two half-second frames with Right held still allow wind, and nine more bring the
			// power below 1.
			Run(game, 2, 0.5);
			Assert.True(ball.windAllowed);
			Run(game, 9, 0.5);
			float drained = (float)Get(manager, "mCurrentWindPower");
			Assert.True(drained < 1);
			Assert.False(ball.windAllowed);
			game.OnKeyRelease(Keys.Right);
			Run(game, 4, 0.5);
			Assert.True((float)Get(manager, "mCurrentWindPower") > drained);
		}
	}
}
