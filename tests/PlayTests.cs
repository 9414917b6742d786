/*
 * Plays the game through GameInstance, Level and Ball using TestGame's Load, Play and Run helpers,
 * and reads private state by field name through Get. Throw swaps the first entry of mBalls for a
 * ball with a chosen direction and position. Clear breaks every block of the running level and
 * sets its running time. Together these let each scenario start from a known state without playing
 * up to it. The tests cover block hits, scoring and level changes, bounces off walls, the shuttle
 * and blocks, lost balls, camera keys and the wind.
 */
using System;
using System.Collections;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using State = Arkanoid.GameInstance.GameState;
using static Arkanoid.Tests.TestGame;

namespace Arkanoid.Tests
{
	public class PlayTests
	{
		/// <summary>Puts a ball flying from (x, y) toward (dx, dy) in place of the game's ball</summary>
		static Ball Throw(GameInstance game, float dx, float dy, float x, float y)
		{
			Ball ball = new Ball(new Vector3(dx, dy, 0), new Vector3(x, y, 50));
			((ArrayList)Get(game, "mBalls"))[0] = ball;
			return ball;
		}

		/// <summary>Destroys every block of the level in play, which has run for the seconds given</summary>
		static void Clear(GameInstance game, float seconds)
		{
			Level level = (Level)Get(game, "mCurrentLevel");
			foreach (Block block in level.Blocks)
			{
				block.Destroyed = true;
			}
			level.RunningTime = seconds;
		}

		[Fact]
		public void LevelIsFinishedWithItsLastBlockAndInitMakesItWhole()
		{
			// The campaign's second level is used. With false as the second argument, the steel
			// block survives its first hit; the loop below passes true to break each remaining
			// block in one hit.
			Level level = Load()[1];
			level.InitForRendering();
			Block steel = level.Blocks.First(b => b.Type == "steel");
			Assert.Equal(0, level.HitBlock(steel, false));
			Assert.False(steel.Destroyed);
			Assert.Equal(30, level.HitBlock(steel, false));
			Assert.True(steel.Destroyed);

			Block last = level.Blocks[level.Blocks.Length - 1];
			foreach (Block block in level.Blocks)
			{
				if (block != last && !block.Destroyed)
				{
					level.HitBlock(block, true);
				}
			}
			Assert.False(level.LevelFinished());
			level.HitBlock(last, true);
			Assert.True(level.LevelFinished());
			// Breaking the level's blocks has left at least one powerup falling.
			Assert.NotEmpty((ArrayList)Get(level, "mPowerups"));

			// InitForRendering restores every block and empties the powerups, so the steel block
			// again scores 0 on its first hit.
			level.InitForRendering();
			Assert.DoesNotContain(level.Blocks, b => b.Destroyed);
			Assert.Empty((ArrayList)Get(level, "mPowerups"));
			Assert.Equal(0, level.HitBlock(steel, false));
		}

		[Fact]
		public void ClearedLevelsPayTheirBonusLessTheirTimeAndTheLastLeadsToGameOver()
		{
			Campaign campaign = Load();
			GameInstance game = Globals.GameInstance;
			game.GameInit(IntPtr.Zero, 800, 600, campaign);
			GameField field = (GameField)Get(game, "mGameField");
			field.ChangeSkin(null);
			// The first level is cleared at 5 s of running time, so the score becomes its finish
			// bonus less 5. For example, a bonus of 100 gives 95.
			Clear(game, 5);
			Run(game, 10, 0.5);
			Level level = (Level)Get(game, "mCurrentLevel");
			Assert.Equal(campaign.Levels[1], level.filename);
			Assert.Same(Globals.Skins[level.Skinname], Get(field, "mSkin"));
			Assert.Equal(State.BallOnShuttle, Get(game, "mGameState"));
			int points = campaign[0].LevelFinishBonusPoints - 5;
			Assert.Equal(points, Get(game, "mPoints"));

			// The second and last level is cleared at 0 s. After GameOver, one more update adds
			// that level's bonus and 50 points for each of the BallsOnStart spare balls, leaving
			// no balls to lose.
			Clear(game, 0);
			for (int i = 0; i < 10 && (State)Get(game, "mGameState") != State.GameOver; i++)
			{
				game.GameUpdate(0.5);
			}
			game.GameUpdate(0.5);
			Assert.Equal(points + level.LevelFinishBonusPoints + Globals.BallsOnStart * 50, Get(game, "mPoints"));
			Assert.Equal(0, Get(game, "mBallsTillDeath"));
		}

		[Fact]
		public void BallBouncesOffWallAndShuttleAndShuttleFollowsTheMouse()
		{
			GameInstance game = Play();
			// A ball flying left from x = 30 must have hit the left wall and be heading right
			// after ten runs.
			Ball ball = Throw(game, -1, 0, 30, 300);
			Run(game, 10);
			Assert.True(ball.Direction.x > 0);

			// Right of the shuttle's middle: back up and to the right
			ball = Throw(game, 0, -1, 330, 60);
			Run(game, 10);
			Assert.True(ball.Direction.y > 0 && ball.Direction.x > 0);
			Assert.Equal(State.BallInAir, Get(game, "mGameState"));

			// Pixel 100 of 800 lies at x = 100 on the plane z = 100, at x = 50 on the shuttle's plane
			Shuttle shuttle = (Shuttle)Get(game, "mShuttle");
			game.OnMouseMove(100, 300);
			Run(game, 10);
			Assert.Equal(50f, shuttle.Position.x, 3);
			// Pixel 0 asks for a spot left of the field, but update clamps the shuttle to half its
			// width from the edge.
			game.OnMouseMove(0, 300);
			Run(game, 10);
			Assert.Equal(shuttle.mShuttleSize[0] / 2, shuttle.Position.x, 3);
		}

		[Fact]
		public void BallDestroysBlockAndScoresAndDestroyerBallPassesThrough()
		{
			GameInstance game = Play();
			Level level = (Level)Get(game, "mCurrentLevel");
			// Hitting the destroyer block scores 20, drops one powerup and sends the ball back
			// down.
			Block block = level.Blocks.First(b => b.Type == "destroyer");
			Ball ball = Throw(game, 0, 1, block.X, block.Y - 40);
			Run(game, 10);
			Assert.True(block.Destroyed);
			Assert.True(ball.Direction.y < 0);
			Assert.Equal(20, Get(game, "mPoints"));
			Assert.Single((ArrayList)Get(level, "mPowerups"));

			// Through both red blocks of a column, still flying up
			ball = Throw(game, 0, 1, 225, 440);
			((PowerupManager)Get(game, "mPowerupManager")).ActivatePowerup(1, 15, (ArrayList)Get(game, "mBalls"));
			// With powerup 1 active for 15 s, the ball breaks both blocks of the column at x = 225
			// without turning, which raises the points from 20 to 40.
			Run(game, 12);
			Assert.True(level.Blocks.Where(b => b.X == 225).All(b => b.Destroyed));
			Assert.True(ball.Direction.y > 0);
			Assert.Equal(40, Get(game, "mPoints"));
		}

		[Fact]
		public void BallMeetingARowOrAColumnBouncesOffItsFaceAndBreaksOneBlock()
		{
			Level level = Load()[0];
			// Two neighbours in the row at y = 480, centred at x = 175 and 225, whose seam lies
			// midway at x = 200.
			Block[] pair = level.Blocks.Where(b => b.Y == 480 && (b.X == 175 || b.X == 225)).ToArray();
			int points = 0;
			// From below the seam of the two, at several angles and frame times
			for (float x = 190; x <= 210; x++)
			{
				foreach (float dx in new float[] { -0.8f, -0.4f, 0.4f, 0.8f })
				{
					foreach (double seconds in new double[] { 0.01, 0.02, 0.03 })
					{
						// Each of the 21 × 4 × 3 = 252 cases starts with both blocks whole. The
						// ball is stepped until it turns down or 20 steps pass. Exactly one block
						// must then be broken, and the sign of x must be kept, so the ball bounced
						// off the bottom face.
						level.InitForRendering();
						Ball ball = new Ball(new Vector3(dx, 1, 0), new Vector3(x, 455, 50));
						for (int i = 0; i < 20 && ball.Direction.y > 0; i++)
						{
							ball.update(seconds, new Shuttle(), level, State.BallInAir, ref points);
						}
						Assert.Single(pair, b => b.Destroyed);
						Assert.Equal(Math.Sign(dx), Math.Sign(ball.Direction.x));
					}
				}
			}

			// From the left of the seam of two stacked blocks
			Level column = new Level();
			// Two blocks stacked at y = 480 and 500 with x = 300. The ball starts at x = 262
			// moving right, at 57 heights from 476 to 504 in steps of 0.5, and must turn back with
			// the sign of its y direction kept.
			column.Blocks = new Block[] { new Block { X = 300, Y = 480, Type = "red" }, new Block { X = 300, Y = 500, Type = "red" } };
			for (float y = 476; y <= 504; y += 0.5f)
			{
				foreach (float dy in new float[] { -0.7f, -0.2f, 0.2f, 0.7f })
				{
					foreach (double seconds in new double[] { 0.01, 0.02, 0.03 })
					{
						column.InitForRendering();
						Ball ball = new Ball(new Vector3(1, dy, 0), new Vector3(262, y, 50));
						for (int i = 0; i < 20 && ball.Direction.x > 0; i++)
						{
							ball.update(seconds, new Shuttle(), column, State.BallInAir, ref points);
						}
						Assert.Single(column.Blocks, b => b.Destroyed);
						Assert.Equal(Math.Sign(dy), Math.Sign(ball.Direction.y));
					}
				}
			}
		}

		[Fact]
		public void MissedBallCostsOneSpareBall()
		{
			GameInstance game = Play();
			// A ball falling from y = 30 at x = 500 is lost. This costs one spare ball and puts
			// the next ball on the shuttle.
			Throw(game, 0, -1, 500, 30);
			Run(game, 10);
			Assert.Equal(Globals.BallsOnStart - 1, Get(game, "mBallsTillDeath"));
			Assert.Equal(State.BallOnShuttle, Get(game, "mGameState"));

			// Below the ground in a state other than flight it is not lost again
			int points = 0;
			Ball ball = new Ball(new Vector3(0, -1, 0), new Vector3(300, -5, 50));
			// update returns the game state. Under PointsCountdown, a ball below y = 0 leaves that
			// state unchanged.
			Assert.Equal(State.PointsCountdown, ball.update(0.02, new Shuttle(), Load()[0], State.PointsCountdown, ref points));
		}

		[Fact]
		public void BallsLostTogetherCostOneSpareBallAndLeaveOne()
		{
			GameInstance game = Play();
			ArrayList balls = (ArrayList)Get(game, "mBalls");
			((PowerupManager)Get(game, "mPowerupManager")).ActivatePowerup(5, 20, balls);
			// After ActivatePowerup(5, 20, …), each ball in mBalls, however many there are, is
			// replaced by one falling at the same spot, so all are lost in the same frames.
			for (int i = 0; i < balls.Count; i++)
			{
				balls[i] = new Ball(new Vector3(0, -1, 0), new Vector3(500, 30, 50));
			}
			Run(game, 10);
			Assert.Single(balls);
			Assert.Equal(Globals.BallsOnStart - 1, Get(game, "mBallsTillDeath"));
			Assert.Equal(State.BallOnShuttle, Get(game, "mGameState"));
		}

		[Fact]
		public void LastBallLostEndsInTheScoreDialogAndARestart()
		{
			Globals.MainWindowInstance = new Arkanoid();
			GameInstance game = Play();
			Level level = (Level)Get(game, "mCurrentLevel");
			// A broken block and 100 points mark this game, so the restart can be seen to reset
			// both.
			level.Blocks[0].Destroyed = true;
			game.AddPoints(100);
			for (int i = 0; i < Globals.BallsOnStart; i++)
			{
				// Each round releases the ball from the shuttle and loses it, spending every one
				// of the BallsOnStart balls.
				game.OnMouseRelease(MouseButtons.Left);
				Throw(game, 0, -1, 500, 30);
				Run(game, 10);
			}
			string shown = null;
			// The score dialog is modal. The Idle handler reads its points label and closes it so
			// that Run can go on.
			EventHandler close = Answer<SubmitScore>(dialog => true, dialog =>
			{
				shown = ((Label)Get(dialog, "lblPoints")).Text;
				dialog.Close();
			});
			Application.Idle += close;
			try
			{
				Run(game, 10, 0.5);
			}
			finally
			{
				Application.Idle -= close;
			}
			// 100 less the level's 0.6 s, counted as a whole second
			Assert.Equal("You scored 99 points!", shown);
			// After the dialog, the game restarts with a new instance of the first level with
			// whole blocks, zero points, all balls and no pause.
			Assert.Equal(0, Get(game, "mPoints"));
			Assert.Equal(Globals.BallsOnStart, Get(game, "mBallsTillDeath"));
			Level first = (Level)Get(game, "mCurrentLevel");
			Assert.NotSame(level, first);
			Assert.Equal(level.filename, first.filename);
			Assert.DoesNotContain(first.Blocks, b => b.Destroyed);
			Assert.False(game.Pause);
		}

		[Fact]
		public void CameraKeysMoveTheCameraAndHeldF2Restarts()
		{
			GameInstance game = Play();
			game.AddPoints(100);
			// Holding Q and W through ten runs moves the camera to y = 310 and z = 395. Holding F2
			// through one run restarts the game, which resets y to 300.
			game.OnKeyPress(Keys.Q);
			game.OnKeyPress(Keys.W);
			Run(game, 10);
			Assert.Equal(310f, Get(game, "mYpos"));
			Assert.Equal(395f, Get(game, "mZpos"));
			game.OnKeyRelease(Keys.Q);
			game.OnKeyRelease(Keys.W);

			game.OnKeyPress(Keys.F2);
			Run(game, 1);
			game.OnKeyRelease(Keys.F2);
			Assert.Equal(0, Get(game, "mPoints"));
			Assert.Equal(State.BallOnShuttle, Get(game, "mGameState"));
			Assert.Equal(300f, Get(game, "mYpos"));
		}

		[Fact]
		public void GravityPullsOnlyWhileWindIsAllowed()
		{
			Level level = Load()[0];
			int points = 0;
			Ball ball = new Ball(new Vector3(0, 1, 0), new Vector3(300, 200, 50));
			// gravity is static and shared by every ball, so it is reset in finally. While
			// windAllowed is false, a pull of 0.5 along x leaves the direction unchanged.
			Ball.gravity = new Vector3(0.5f, 0, 0);
			try
			{
				ball.update(0.1, new Shuttle(), level, State.BallInAir, ref points);
				Assert.Equal(0f, ball.Direction.x);
				ball.windAllowed = true;
				ball.update(0.1, new Shuttle(), level, State.BallInAir, ref points);
				Assert.True(ball.Direction.x > 0);
			}
			finally
			{
				Ball.gravity = new Vector3();
			}
		}
	}
}
