using System;
using System.Drawing;

namespace Arkanoid
{
	/// <summary>
	/// The paddle: follows the mouse along the bottom of the field
	/// </summary>
	public class Shuttle
	{
		public enum Size { medium, large };

		/// <summary>Width, height and depth</summary>
		public float[] mShuttleSize = new float[] { 80, 15, 20 };

		/// <summary>
		/// Speed toward the mouse in units per second
		/// </summary>
		private const float Speed = 2000f;
		/// <summary>
		/// Camera distance to the plane z = 100 (which fills the view) and to the shuttle's plane z = 50
		/// </summary>
		private const float ViewDistance = 300f, ShuttleDistance = 350f;

		private float mX = Globals.GameFieldSize[0] / 2;
		private float mDesiredX = Globals.GameFieldSize[0] / 2;

		public Vector3 Position
		{
			get
			{
				return new Vector3(mX, 0, Globals.GameFieldSize[2] / 2);
			}
		}

		public void SetShuttleSize(Size size)
		{
			mShuttleSize[0] = size == Size.large ? 120 : 80;
		}

		/// <summary>
		/// Aims the shuttle under the mouse: x = panel pixels, seen through the perspective at z = 50
		/// </summary>
		public void SetDesiredPos(int x)
		{
			float center = (Globals.GameFieldSize[0] + Globals.InfoFieldWidth) / 2;
			float xAtView = (float)x * (Globals.GameFieldSize[0] + Globals.InfoFieldWidth) / Globals.OGLPanelWidth;
			mDesiredX = center + (xAtView - center) * ShuttleDistance / ViewDistance;
		}

		/// <summary>
		/// Moves toward the desired position, inside the field
		/// </summary>
		public void update(double elapsedSeconds)
		{
			float half = mShuttleSize[0] / 2;
			float target = Math.Max(half, Math.Min(Globals.GameFieldSize[0] - half, mDesiredX));
			float step = (float)(Speed * elapsedSeconds);
			mX = Math.Abs(target - mX) <= step ? target : mX + Math.Sign(target - mX) * step;
		}

		/// <summary>
		/// Draws the shuttle as a textured box
		/// </summary>
		public void render()
		{
			OpenGLHelper.DrawTexturedBox(
				new Vector3(mX, mShuttleSize[1] / 2, Globals.GameFieldSize[2] / 2),
				new Vector3(mShuttleSize[0], mShuttleSize[1], mShuttleSize[2]),
				Globals.Textures.GetOpenGLIndex("shuttle"),
				Color.White);
		}
	}
}
