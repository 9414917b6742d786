using System.Collections;
using System.IO;
using Tao.OpenGl;

namespace Arkanoid.ParticleSystem
{
	/// <summary>
	/// Holds the particle textures and the running particle systems
	/// </summary>
	public class ParticleSystemManager
	{
		public static readonly ParticleSystemManager Instance = new ParticleSystemManager();

		/// <summary>
		/// file name without extension -> OpenGL index
		/// </summary>
		private Hashtable mTextures = new Hashtable();
		private ArrayList mSystems = new ArrayList();

		/// <summary>
		/// Uploads every PNG in ParticlesBasePath
		/// </summary>
		public void LoadAllParticleTextureIntoOpenGL()
		{
			mTextures.Clear();
			foreach (string filename in Directory.GetFiles(Globals.ParticlesBasePath, "*.png"))
			{
				mTextures[Path.GetFileNameWithoutExtension(filename)] = OpenGLHelper.LoadTexture(filename, TextureType.Sky);
			}
		}

		/// <summary>
		/// OpenGL index of a particle texture by file name, -1 when it is not loaded
		/// </summary>
		public int GetOpenGLIndexForParticleTexture(string name)
		{
			object id = mTextures[name];
			return id == null ? -1 : (int) id;
		}

		/// <summary>
		/// Runs a system until it is over; ignored while particle effects are disabled
		/// </summary>
		public void AddOneTimeParticleSystem(ExpandingRingEmitter system)
		{
			if (Globals.Config.ParticleEffectsEnabled)
			{
				mSystems.Add(system);
			}
		}

		/// <summary>
		/// Ages all systems and drops those that are over
		/// </summary>
		public void Update(double elapsedSeconds)
		{
			for (int i = mSystems.Count - 1; i >= 0; i--)
			{
				if (!((ExpandingRingEmitter) mSystems[i]).Update(elapsedSeconds))
				{
					mSystems.RemoveAt(i);
				}
			}
		}

		/// <summary>
		/// Draws all systems, unlit and added onto what is behind them
		/// </summary>
		public void Render()
		{
			Gl.glPushAttrib(Gl.GL_ENABLE_BIT | Gl.GL_TEXTURE_BIT | Gl.GL_COLOR_BUFFER_BIT | Gl.GL_DEPTH_BUFFER_BIT);
			Gl.glDisable(Gl.GL_LIGHTING);
			Gl.glEnable(Gl.GL_TEXTURE_2D);
			Gl.glEnable(Gl.GL_BLEND);
			Gl.glBlendFunc(Gl.GL_SRC_ALPHA, Gl.GL_ONE);
			Gl.glDepthMask(false);
			foreach (ExpandingRingEmitter system in mSystems)
			{
				system.Render();
			}
			Gl.glPopAttrib();
		}
	}
}
