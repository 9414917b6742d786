using System;

namespace Arkanoid
{
	/// <summary>
	/// Represents a Skin, which has 6 textures
	/// </summary>
	public class Skin
	{
		#region side definition

        /// <summary>
        /// Side of the skins
        /// </summary>
        public enum SkinSide
		{
            /// <summary>
            /// Bottom of the game field
            /// </summary>
			GameFieldBottom,

            /// <summary>
            /// Not used
            /// </summary>
			GameFieldTop,

            /// <summary>
            /// Left side of the game field
            /// </summary>
			GameFieldLeft,

            /// <summary>
            /// Right side of the game field
            /// </summary>
			GameFieldRight,

            /// <summary>
            /// Back of the game field
            /// </summary>
			GameFieldBack,

            /// <summary>
            /// Panel on the right where the player can see score, dificulty, ...
            /// </summary>
			SidePanel
		};
		#endregion

		/// <summary>
		/// OpenGL Index of the textures
		/// </summary>
		private int[] sidesTexIDs = null;

        /// <summary>
        /// Constructor for the Skin class
        /// </summary>
        /// <param name="basepath">Path to the skin description</param>
		public	Skin(string basepath)
		{
			// 0 -> GameFieldBottom
			this.sidesTexIDs = new int[6];
			// LoadTexture returns -1 when loading fails, as the checks below rely on.
			sidesTexIDs[0] = OpenGLHelper.LoadTexture(basepath + @"\GameFieldBottom.jpg",TextureType.Sky);

			// GameFieldTop falls back to GameFieldBottom when missing
			sidesTexIDs[1] = OpenGLHelper.LoadTexture(basepath + @"\GameFieldTop.jpg",TextureType.Sky);

			// A missing top reuses the bottom texture.
			if (sidesTexIDs[1] == -1)
			{
				sidesTexIDs[1] = sidesTexIDs[0];
			}

			// GameFieldLeft
			sidesTexIDs[2] = OpenGLHelper.LoadTexture(basepath + @"\GameFieldLeft.jpg",TextureType.Sky);
			// GameFieldRight
			sidesTexIDs[3] = OpenGLHelper.LoadTexture(basepath + @"\GameFieldRight.jpg",TextureType.Sky);
			
			// A missing right side reuses the left texture. Bottom, left, back and side panel have
			// no fallback and can stay -1.
			if (sidesTexIDs[3] == -1)
			{
				sidesTexIDs[3] = sidesTexIDs[2];
			}

			// GameFieldBack
			sidesTexIDs[4] = OpenGLHelper.LoadTexture(basepath + @"\GameFieldBack.jpg",TextureType.Sky);
			// SidePanel
			sidesTexIDs[5] = OpenGLHelper.LoadTexture(basepath + @"\SidePanel.jpg",TextureType.Sky);
		}

        /// <summary>
        /// Indexer; returns OpenGL Index of the specified side
        /// </summary>
		public int this[SkinSide side]
		{
			get
			{
				// The SkinSide values 0 to 5 must stay in the same order as the slots filled in
				// the constructor.
				return sidesTexIDs[(int) side];
			}
		}
	}
}
