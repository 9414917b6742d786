using System;
using System.Threading;
using System.Windows.Forms;
using Tao.Platform.X11;
using Xunit;
using static Arkanoid.Tests.TestGame;

namespace Arkanoid.Tests
{
	/// <summary>
	/// The main window as Program.Main runs it: its picker answered, the game played on its panel
	/// </summary>
	public class StartTests : IDisposable
	{
		Arkanoid mWindow;

		public StartTests()
		{
			Start();
			Globals.MainWindowInstance = mWindow = new Arkanoid();
		}

		public void Dispose()
		{
			// The frame loop and the GL context are let go with the window: later tests run on without them
			((System.Windows.Forms.Timer)Get(mWindow.OGLPanel, "mFrameTimer")).Stop();
			Glx.glXMakeCurrent((IntPtr)Get(mWindow.OGLPanel, "mDisplay"), IntPtr.Zero, IntPtr.Zero);
			mWindow.Close();
		}

		/// <summary>
		/// Answers the picker once its highscores are fetched, after the wait given
		/// </summary>
		static EventHandler AnswerPicker(Action<Highscores> answer, int waitMilliseconds = 0)
		{
			return Answer<Highscores>(picker => picker.cbCampaigns.Enabled, picker =>
			{
				Thread.Sleep(waitMilliseconds);
				answer(picker);
			});
		}

		/// <summary>Pumps messages for a while, so that the frame timer ticks</summary>
		static void Pump(int milliseconds)
		{
			for (int i = 0; i < milliseconds / 10; i++)
			{
				Application.DoEvents();
				Thread.Sleep(10);
			}
		}

		void ShowAndPlayNow()
		{
			EventHandler playNow = AnswerPicker(picker => ((Button)Get(picker, "btnPlayNow")).PerformClick());
			Application.Idle += playNow;
			try
			{
				mWindow.Show();
				Pump(500);
			}
			finally
			{
				Application.Idle -= playNow;
			}
		}

		[Fact]
		public void MainWindowPlaysTheCampaignPickedInItsPicker()
		{
			ShowAndPlayNow();
			Assert.True(mWindow.Visible);
			Assert.NotEqual(IntPtr.Zero, Get(mWindow.OGLPanel, "mContext"));
			Campaign campaign = Globals.GameInstance.CurrentCampaign;
			Assert.Equal("Classic", campaign.Name);
			Assert.Equal(campaign.Levels[0], ((Level)Get(Globals.GameInstance, "mCurrentLevel")).filename);
			Assert.NotEqual(0, Get(Globals.GameInstance, "mFramesThisSecond"));
		}

		[Fact]
		public void TimeInThePickerOpenedFromTheMenuIsNotPlayed()
		{
			ShowAndPlayNow();
			Globals.GameInstance.OnMouseRelease(MouseButtons.Left);
			EventHandler close = AnswerPicker(picker => picker.Close(), 2000);
			Application.Idle += close;
			try
			{
				mWindow.Menu.MenuItems[0].PerformClick();
			}
			finally
			{
				Application.Idle -= close;
			}
			Pump(100);
			Assert.False(Globals.GameInstance.Pause);
			Assert.InRange(((Level)Get(Globals.GameInstance, "mCurrentLevel")).RunningTime, 0.01f, 1f);
		}
	}
}
