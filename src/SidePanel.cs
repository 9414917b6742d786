using System;

namespace Arkanoid
{
	/// <summary>
	/// SKELETON: the side panel
	/// </summary>
	public class SidePanel
	{
		public void render(int fps, int ballsLeft, int points, TimeSpan time, string levelName, Skin skin) { }
	}
}
