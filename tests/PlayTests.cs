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

		[Fact]
		public void CampaignLoadsItsLevelsInOrderAndEveryPowerupCanDrop()
		{
			Campaign campaign = Load();
			Assert.Equal("Classic", campaign.Name);
			Assert.Equal((byte)1, campaign.CampaignVersion);
			Assert.Equal(2, campaign.LevelCount);
			ArrayList drops = new ArrayList();
			for (int i = 0; i < campaign.LevelCount; i++)
			{
				Level level = campaign[i];
				Assert.Equal("Level" + (i + 1) + ".xml", level.filename);
				Assert.NotNull(Globals.Skins[level.Skinname]);
				foreach (Block block in level.Blocks)
				{
					BlockType type = Globals.BlockTypes[block.Type];
					Assert.NotNull(Globals.Textures[type.Texture]);
					drops.Add(type.Powerup);
				}
			}
			Assert.Equal(new int[] { 0, 1, 2, 3, 4, 5 }, drops.Cast<int>().Distinct().OrderBy(p => p));
		}

		[Fact]
		public void LevelIsFinishedWithItsLastBlockAndInitMakesItWhole()
		{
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
			Assert.NotEmpty((ArrayList)Get(level, "mPowerups"));

			level.InitForRendering();
			Assert.DoesNotContain(level.Blocks, b => b.Destroyed);
			Assert.Empty((ArrayList)Get(level, "mPowerups"));
			Assert.Equal(0, level.HitBlock(steel, false));
		}

		[Fact]
		public void BallBouncesOffWallAndShuttleAndShuttleFollowsTheMouse()
		{
			GameInstance game = Play();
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
			game.OnMouseMove(0, 300);
			Run(game, 10);
			Assert.Equal(shuttle.mShuttleSize[0] / 2, shuttle.Position.x, 3);
		}

		[Fact]
		public void BallDestroysBlockAndScoresAndDestroyerBallPassesThrough()
		{
			GameInstance game = Play();
			Level level = (Level)Get(game, "mCurrentLevel");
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
			Run(game, 12);
			Assert.True(level.Blocks.Where(b => b.X == 225).All(b => b.Destroyed));
			Assert.True(ball.Direction.y > 0);
			Assert.Equal(40, Get(game, "mPoints"));
		}

		[Fact]
		public void MissedBallCostsOneSpareBall()
		{
			GameInstance game = Play();
			Throw(game, 0, -1, 500, 30);
			Run(game, 10);
			Assert.Equal(Globals.BallsOnStart - 1, Get(game, "mBallsTillDeath"));
			Assert.Equal(State.BallOnShuttle, Get(game, "mGameState"));

			// Below the ground in a state other than flight it is not lost again
			int points = 0;
			Ball ball = new Ball(new Vector3(0, -1, 0), new Vector3(300, -5, 50));
			Assert.Equal(State.PointsCountdown, ball.update(0.02, new Shuttle(), Load()[0], State.PointsCountdown, ref points));
		}

		[Fact]
		public void GravityPullsOnlyWhileWindIsAllowed()
		{
			Level level = Load()[0];
			int points = 0;
			Ball ball = new Ball(new Vector3(0, 1, 0), new Vector3(300, 200, 50));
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
