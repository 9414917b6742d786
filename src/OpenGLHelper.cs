using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.IO;
using Tao.OpenGl;

namespace Arkanoid
{
	/// <summary>
	/// How a texture is wrapped: Sky is clamped (one whole picture), Repeating tiles
	/// </summary>
	public enum TextureType { Sky, Repeating };

	/// <summary>
	/// Loads textures and draws rectangles, boxes and text
	/// </summary>
	public class OpenGLHelper
	{
		/// <summary>
		/// Loads an image file as a texture
		/// </summary>
		/// <param name="path">Path of the image; '\' counts as a separator</param>
		/// <returns>The OpenGL index, or -1 when the file is not there</returns>
		public static int LoadTexture(string path, TextureType type)
		{
			path = path.Replace('\\', '/');
			if (!File.Exists(path))
			{
				return -1;
			}
			using (FileStream stream = File.OpenRead(path))
			using (Bitmap image = new Bitmap(stream))
			{
				return LoadTexture(image, type);
			}
		}

		/// <summary>
		/// Uploads an image as a mipmapped texture, shrunk to Config.MaxTexSize; the image's top row
		/// is at t = 0
		/// </summary>
		/// <returns>The OpenGL index</returns>
		public static int LoadTexture(Bitmap image, TextureType type)
		{
			int max = (int) Globals.Config.MaxTexSize;
			int width = Math.Min(image.Width, max);
			int height = Math.Min(image.Height, max);
			using (Bitmap bmp = new Bitmap(image, width, height))
			{
				BitmapData data = bmp.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);

				int id;
				int wrap = type == TextureType.Sky ? Gl.GL_CLAMP_TO_EDGE : Gl.GL_REPEAT;
				Gl.glGenTextures(1, out id);
				Gl.glBindTexture(Gl.GL_TEXTURE_2D, id);
				Gl.glTexParameteri(Gl.GL_TEXTURE_2D, Gl.GL_TEXTURE_WRAP_S, wrap);
				Gl.glTexParameteri(Gl.GL_TEXTURE_2D, Gl.GL_TEXTURE_WRAP_T, wrap);
				Gl.glTexParameteri(Gl.GL_TEXTURE_2D, Gl.GL_TEXTURE_MIN_FILTER, Gl.GL_LINEAR_MIPMAP_LINEAR);
				Gl.glTexParameteri(Gl.GL_TEXTURE_2D, Gl.GL_TEXTURE_MAG_FILTER, Gl.GL_LINEAR);
				Gl.glTexParameteri(Gl.GL_TEXTURE_2D, Gl.GL_GENERATE_MIPMAP, Gl.GL_TRUE);
				Gl.glTexImage2D(Gl.GL_TEXTURE_2D, 0, Gl.GL_RGBA, width, height, 0, Gl.GL_BGRA, Gl.GL_UNSIGNED_BYTE, data.Scan0);

				bmp.UnlockBits(data);
				return id;
			}
		}

		/// <summary>
		/// Draws a closed box with outward faces, each showing the whole texture
		/// </summary>
		/// <param name="textureId">OpenGL index, -1 for none</param>
		public static void DrawTexturedBox(Vector3 center, Vector3 size, int textureId, Color color)
		{
			float x = center.x - size.x / 2, y = center.y - size.y / 2, z = center.z - size.z / 2;
			BeginFaces(textureId, color);
			Face(x, y, z, size.z, size.y, new float[] { -1, 0, 0 });
			Face(x + size.x, y, z, size.z, size.y, new float[] { 1, 0, 0 });
			Face(x, y, z, size.x, size.z, new float[] { 0, -1, 0 });
			Face(x, y + size.y, z, size.x, size.z, new float[] { 0, 1, 0 });
			Face(x, y, z, size.x, size.y, new float[] { 0, 0, -1 });
			Face(x, y, z + size.z, size.x, size.y, new float[] { 0, 0, 1 });
			EndFaces();
		}

		/// <summary>
		/// Draws a rectangle in a plane of two axes, facing along the normal
		/// </summary>
		/// <param name="position">The corner with the smallest coordinates</param>
		/// <param name="size">Width and height: x and y for a normal along z, z and y along x, x and z along y</param>
		/// <param name="normal">Unit vector along one axis</param>
		/// <param name="textureId">OpenGL index, -1 for none</param>
		public static void DrawAxisAlignedTexturedRectangle(int[] position, int[] size, float[] normal, int textureId, Color color)
		{
			BeginFaces(textureId, color);
			Face(position[0], position[1], position[2], size[0], size[1], normal);
			EndFaces();
		}

		/// <summary>
		/// Sets texture and colour and begins quads; EndFaces restores the state
		/// </summary>
		private static void BeginFaces(int textureId, Color color)
		{
			Gl.glPushAttrib(Gl.GL_ENABLE_BIT | Gl.GL_TEXTURE_BIT);
			if (textureId == -1)
			{
				Gl.glDisable(Gl.GL_TEXTURE_2D);
			}
			else
			{
				Gl.glEnable(Gl.GL_TEXTURE_2D);
				Gl.glBindTexture(Gl.GL_TEXTURE_2D, textureId);
			}
			Gl.glColor4ub(color.R, color.G, color.B, color.A);
			Gl.glBegin(Gl.GL_QUADS);
		}

		private static void EndFaces()
		{
			Gl.glEnd();
			Gl.glPopAttrib();
		}

		/// <summary>
		/// Emits one quad, counter-clockwise seen from the side the normal points to, with the
		/// texture unmirrored from there: its top toward +y, or toward the back (-z) on floor and ceiling
		/// </summary>
		private static void Face(float x, float y, float z, float width, float height, float[] normal)
		{
			// axis n of the normal; a spans the width, b the height
			int n = normal[0] != 0 ? 0 : (normal[1] != 0 ? 1 : 2);
			int a = n == 0 ? 2 : 0;
			int b = n == 1 ? 2 : 1;
			// a x b points along +n only for n = z
			bool ccw = (normal[n] > 0) == (n == 2);
			bool uAlongA = (normal[n] > 0) == (n != 0);

			Gl.glNormal3fv(normal);
			for (int c = 0; c < 4; c++)
			{
				int i = (c == 1 || c == 2) ? 1 : 0;
				int j = c / 2;
				if (!ccw)
				{
					i = 1 - i;
				}
				float[] v = new float[] { x, y, z };
				v[a] += i * width;
				v[b] += j * height;
				Gl.glTexCoord2f(uAlongA ? i : 1 - i, n == 1 ? j : 1 - j);
				Gl.glVertex3fv(v);
			}
		}

		/// <summary>
		/// Text in the scene, drawn as textured quads made with System.Drawing
		/// </summary>
		public class Font3D
		{
			/// <summary>
			/// Pixel height of the rendered letters
			/// </summary>
			private const int FontPixels = 48;
			/// <summary>
			/// Textures kept before all are deleted
			/// </summary>
			private const int MaxCached = 64;

			private static Font mFont = null;
			/// <summary>
			/// text -> int[] { texture id, bitmap width, bitmap height }
			/// </summary>
			private static Hashtable mCache = new Hashtable();

			/// <summary>
			/// Chooses the font; only the font name is used (a fallback when it is not installed)
			/// </summary>
			public static void Init(IntPtr dc, string a, string fontName, float depth, int b, bool c, int d, int e, bool f, bool g, bool h, bool i)
			{
				mFont = new Font(fontName, FontPixels, GraphicsUnit.Pixel);
			}

			/// <summary>
			/// Draws text facing +z with its lower left corner at x, y, z
			/// </summary>
			/// <param name="size">Letter height in field units</param>
			public static void DrawString(float x, float y, float z, Color color, string text, float size)
			{
				int[] entry = (int[]) mCache[text];
				if (entry == null)
				{
					if (mCache.Count >= MaxCached)
					{
						foreach (int[] old in mCache.Values)
						{
							Gl.glDeleteTextures(1, ref old[0]);
						}
						mCache.Clear();
					}
					entry = MakeTexture(text);
					mCache[text] = entry;
				}

				float scale = size / FontPixels;
				Gl.glPushAttrib(Gl.GL_ENABLE_BIT | Gl.GL_TEXTURE_BIT | Gl.GL_COLOR_BUFFER_BIT);
				Gl.glDisable(Gl.GL_LIGHTING);
				Gl.glEnable(Gl.GL_BLEND);
				Gl.glBlendFunc(Gl.GL_SRC_ALPHA, Gl.GL_ONE_MINUS_SRC_ALPHA);
				Gl.glEnable(Gl.GL_ALPHA_TEST);
				Gl.glAlphaFunc(Gl.GL_GREATER, 0);
				BeginFaces(entry[0], color);
				Face(x, y, z, entry[1] * scale, entry[2] * scale, new float[] { 0, 0, 1 });
				EndFaces();
				Gl.glPopAttrib();
			}

			/// <summary>
			/// Renders white text on a transparent bitmap and uploads it
			/// </summary>
			private static int[] MakeTexture(string text)
			{
				Size size;
				using (Bitmap probe = new Bitmap(1, 1))
				using (Graphics g = Graphics.FromImage(probe))
				{
					size = Size.Ceiling(g.MeasureString(text, mFont));
				}
				using (Bitmap bmp = new Bitmap(size.Width + 1, size.Height + 1, PixelFormat.Format32bppArgb))
				{
					using (Graphics g = Graphics.FromImage(bmp))
					{
						g.Clear(Color.Transparent);
						g.TextRenderingHint = TextRenderingHint.AntiAlias;
						g.DrawString(text, mFont, Brushes.White, 0, 0);
					}
					return new int[] { LoadTexture(bmp, TextureType.Sky), bmp.Width, bmp.Height };
				}
			}
		}
	}
}
