/*
 * Draws the field's four inner surfaces as textured rectangles sized from Globals.GameFieldSize,
 * each taking its texture from the skin held at render time, so a ChangeSkin call shows on the
 * next render.
 */
using System.Drawing;

namespace Arkanoid
{
	/// <summary>
	/// The playfield: its bottom plane, the back wall and the side walls, textured from a skin
	/// </summary>
	public class GameField
	{
		private Skin mSkin;

		public GameField(Skin skin)
		{
			mSkin = skin;
		}

		public void ChangeSkin(Skin skin)
		{
			mSkin = skin;
		}

		public void render()
		{
			int width = Globals.GameFieldSize[0], height = Globals.GameFieldSize[1], depth = Globals.GameFieldSize[2];

			// All normals point into the field: the floor at z = 0 faces +z, the back wall at y =
			// height faces -y, and the side walls at x = 0 and x = width face each other.
			OpenGLHelper.DrawAxisAlignedTexturedRectangle(new int[] { 0, 0, 0 }, new int[] { width, height },
				new float[] { 0, 0, 1 }, mSkin[Skin.SkinSide.GameFieldBottom], Color.White);
			OpenGLHelper.DrawAxisAlignedTexturedRectangle(new int[] { 0, height, 0 }, new int[] { width, depth },
				new float[] { 0, -1, 0 }, mSkin[Skin.SkinSide.GameFieldBack], Color.White);
			OpenGLHelper.DrawAxisAlignedTexturedRectangle(new int[] { 0, 0, 0 }, new int[] { depth, height },
				new float[] { 1, 0, 0 }, mSkin[Skin.SkinSide.GameFieldLeft], Color.White);
			OpenGLHelper.DrawAxisAlignedTexturedRectangle(new int[] { width, 0, 0 }, new int[] { depth, height },
				new float[] { -1, 0, 0 }, mSkin[Skin.SkinSide.GameFieldRight], Color.White);
		}
	}
}
