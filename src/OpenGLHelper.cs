using System.Drawing;

namespace Arkanoid
{
	public enum TextureType { Sky, Repeating };

	/// <summary>
	/// SKELETON: GL helpers
	/// </summary>
	public class OpenGLHelper
	{
		public static int LoadTexture(string path, TextureType type) { return -1; }
		public static int LoadTexture(Bitmap image, TextureType type) { return -1; }
		public static void DrawTexturedBox(Vector3 center, Vector3 size, int textureId, Color color) { }
		public static void DrawAxisAlignedTexturedRectangle(int[] position, int[] size, float[] normal, int textureId, Color color) { }

		public class Font3D
		{
			public static void Init(System.IntPtr dc, string a, string fontName, float depth, int b, bool c, int d, int e, bool f, bool g, bool h, bool i) { }
			public static void DrawString(float x, float y, float z, Color color, string text, float size) { }
		}
	}
}
