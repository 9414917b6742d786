using System;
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
	}
}
