using System;
using System.IO;
using System.Windows.Forms;
using Xunit;
using static Arkanoid.Tests.TestGame;

namespace Arkanoid.Tests
{
	public class StartTests
	{
		[Fact]
		public void StartBuildsGlobalsAndPlaysFramesOfTheShippedCampaign()
		{
			Start();
			Campaign campaign = Campaign.LoadFromFile(Directory.GetFiles(Globals.CampaignsBasePath, "*.xml")[0]);
			Globals.GameInstance.GameInit(IntPtr.Zero, 800, 600, campaign);
			Globals.GameInstance.OnMouseRelease(MouseButtons.Left);
			for (int i = 0; i < 30; i++)
			{
				Globals.GameInstance.GameUpdate(0.05);
				Globals.GameInstance.GameRender();
			}
			Level level = (Level)Get(Globals.GameInstance, "mCurrentLevel");
			Assert.Equal(1.5f, level.RunningTime, 3);
			Assert.Equal(GameInstance.GameState.BallInAir, Get(Globals.GameInstance, "mGameState"));
		}
	}
}
