using System;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Arkanoid.Tests
{
	/// <summary>
	/// Builds the game's globals once, as the program's start does, from the data beside the tests
	/// </summary>
	public static class TestGame
	{
		static bool mStarted = false;

		public static void Start()
		{
			if (!mStarted)
			{
				Program.InitGlobals(AppDomain.CurrentDomain.BaseDirectory + "/data/");
				mStarted = true;
			}
		}

		/// <summary>A private field of the game's objects</summary>
		public static object Get(object o, string name)
		{
			return o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
		}

		/// <summary>
		/// An Application.Idle handler, for a modal loop: answers the first open form of type T once it is ready
		/// </summary>
		public static EventHandler Answer<T>(Func<T, bool> ready, Action<T> answer) where T : Form
		{
			return (sender, e) =>
			{
				foreach (Form form in Application.OpenForms)
				{
					if (form is T && ready((T)form))
					{
						answer((T)form);
						return;
					}
				}
			};
		}

		public static Campaign Load()
		{
			Start();
			return Campaign.LoadFromFile(Globals.CampaignsBasePath + "Classic.xml");
		}

		/// <summary>The shipped campaign set up window-less, its ball launched</summary>
		public static GameInstance Play()
		{
			Campaign campaign = Load();
			GameInstance game = Globals.GameInstance;
			game.GameInit(IntPtr.Zero, 800, 600, campaign);
			game.OnMouseRelease(MouseButtons.Left);
			return game;
		}

		public static void Run(GameInstance game, int frames, double seconds = 0.02)
		{
			for (int i = 0; i < frames; i++)
			{
				game.GameUpdate(seconds);
			}
		}
	}
}
