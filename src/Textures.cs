using System;
using System.Drawing;
using System.IO;
using System.Collections;

namespace Arkanoid
{
	/// <summary>
	/// enumerates all existing textures
	/// </summary>
	public class Textures
	{
		/// <summary>
		/// Hashtable containing the indices of textures in OpenGL
		/// </summary>
		private	Hashtable OpenGLIndices = new Hashtable();

		/// <summary>
		/// Hashtable containing the textures in .NET (Brick, Shuttle, ...)
		/// </summary>
		public readonly Hashtable Images = new Hashtable();

        /// <summary>
        /// Default constructor: Loads all the used textures
        /// </summary>
		public	Textures() 	
		{
			// Only .jpg files in the texture folder are loaded.
			string[] files = 
				Directory.GetFiles(Globals.TexBasePath, "*.jpg");

			foreach (string filename in  files)
			{
				// Keys are lower-case names without extension, so lookups must use lower case. A
				// duplicate key makes Add throw.
				this.Images.Add(Path.GetFileNameWithoutExtension(filename).ToLower(), Image.FromFile(filename));
			}

			
		}

        /// <summary>
        /// Indexer of the .NET textures
        /// </summary>
		public Image this[string name]
		{
			get
			{
				// An unknown name gives null.
				return (Image) this.Images[name];
			}
		}

        /// <summary>
        /// Returns the OpenGL index of an uploaded texture
        /// </summary>
        /// <param name="name">Name of the texture</param>
        /// <returns>Index of the texture</returns>
		public int GetOpenGLIndex(string name)
		{
			// Unboxing a missing entry throws, so the name must have been uploaded by
			// LoadAllTextureIntoOpenGL first.
			return (int) this.OpenGLIndices[name];
		}

        /// <summary>
        /// Uploads all the textures to OpenGL
        /// </summary>
		public void LoadAllTextureIntoOpenGL()
		{
			// Clearing first lets this be called again without Add failing on keys that already
			// exist.
			this.OpenGLIndices.Clear();

			foreach (string key in this.Images.Keys)
			{
				// Images loaded from .jpg files by Image.FromFile are Bitmaps, which this cast
				// relies on.
				this.OpenGLIndices.Add(key, OpenGLHelper.LoadTexture((Bitmap) this.Images[key], TextureType.Repeating));
			}

		}
	}
}
