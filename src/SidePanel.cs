using System;
using System.Drawing;

namespace Arkanoid
{
	/// <summary>
	/// The panel right of the field showing level, time, points, spare balls and frame rate
	/// </summary>
	public class SidePanel
	{
		public void render(int fps, int ballsLeft, int points, TimeSpan time, string levelName, Skin skin)
		{
			int left = Globals.GameFieldSize[0], z = Globals.GameFieldSize[2];

			OpenGLHelper.DrawAxisAlignedTexturedRectangle(new int[] { left, 0, z },
				new int[] { Globals.InfoFieldWidth, Globals.InfoFieldHight },
				new float[] { 0, 0, 1 }, skin[Skin.SkinSide.SidePanel], Color.White);

			// Text lines above the wind bar (y 159..290)
			string[] lines = new string[] {
				levelName,
				string.Format("Time {0}:{1:00}", (int)time.TotalMinutes, time.Seconds),
				"Points " + points,
				"Balls " + ballsLeft,
				"FPS " + fps };
			for (int i = 0; i < lines.Length; i++)
			{
				OpenGLHelper.Font3D.DrawString(left + 15, 550 - 50 * i, z + 1, Color.Yellow, lines[i], 20f);
			}
		}
	}
}
