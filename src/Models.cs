using System;
using System.Collections;
using System.Globalization;
using System.IO;
using Tao.OpenGl;

namespace Arkanoid
{
	/// <summary>
	/// The power-ups' 3D models, read from Wavefront OBJ files ("v x y z r g b" and "f i j k ..." lines)
	/// into display lists
	/// </summary>
	public class Models
	{
		/// <summary>
		/// The models; each is read from ModelBasePath + name + ".obj"
		/// </summary>
		public enum Model { PU_DestroyerBall, PU_Money };

		/// <summary>
		/// Display list of the first model, the others follow in enum order
		/// </summary>
		private int mListBase = 0;

		/// <summary>
		/// Reads every model file and compiles it into a display list (flat shaded, untextured)
		/// </summary>
		public void LoadIntoOpenGL()
		{
			string[] names = Enum.GetNames(typeof(Model));
			mListBase = Gl.glGenLists(names.Length);
			for (int m = 0; m < names.Length; m++)
			{
				Gl.glNewList(mListBase + m, Gl.GL_COMPILE);
				Gl.glPushAttrib(Gl.GL_ENABLE_BIT | Gl.GL_CURRENT_BIT);
				Gl.glDisable(Gl.GL_TEXTURE_2D);
				Gl.glBegin(Gl.GL_TRIANGLES);

				ArrayList vertices = new ArrayList();
				foreach (string line in File.ReadAllLines(Globals.ModelBasePath + names[m] + ".obj"))
				{
					string[] parts = line.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
					if (parts.Length > 0 && parts[0] == "v")
					{
						float[] v = new float[parts.Length - 1];
						for (int i = 0; i < v.Length; i++)
						{
							v[i] = float.Parse(parts[i + 1], CultureInfo.InvariantCulture);
						}
						vertices.Add(v);
					}
					else if (parts.Length > 0 && parts[0] == "f")
					{
						float[][] face = new float[parts.Length - 1][];
						for (int i = 0; i < face.Length; i++)
						{
							face[i] = (float[]) vertices[int.Parse(parts[i + 1]) - 1];
						}
						Gl.glNormal3fv(Normal(face[0], face[1], face[2]));
						// the polygon as a fan of triangles
						for (int i = 1; i < face.Length - 1; i++)
						{
							Vertex(face[0]);
							Vertex(face[i]);
							Vertex(face[i + 1]);
						}
					}
				}

				Gl.glEnd();
				Gl.glPopAttrib();
				Gl.glEndList();
			}
		}

		/// <summary>
		/// Draws a model at the origin
		/// </summary>
		public void Render(Model model)
		{
			Gl.glCallList(mListBase + (int) model);
		}

		private static void Vertex(float[] v)
		{
			Gl.glColor3f(v[3], v[4], v[5]);
			Gl.glVertex3f(v[0], v[1], v[2]);
		}

		/// <summary>
		/// Unit normal of the triangle a, b, c (counter-clockwise seen from the front)
		/// </summary>
		private static float[] Normal(float[] a, float[] b, float[] c)
		{
			float ux = b[0] - a[0], uy = b[1] - a[1], uz = b[2] - a[2];
			float vx = c[0] - a[0], vy = c[1] - a[1], vz = c[2] - a[2];
			float nx = uy * vz - uz * vy, ny = uz * vx - ux * vz, nz = ux * vy - uy * vx;
			float length = (float) Math.Sqrt(nx * nx + ny * ny + nz * nz);
			return new float[] { nx / length, ny / length, nz / length };
		}
	}
}
