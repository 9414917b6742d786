using System.Collections;
using System.Drawing;
using System.Xml.Serialization;

namespace Arkanoid
{
	/// <summary>
	/// A level: its blocks, its skin and the power-ups falling from its destroyed blocks
	/// </summary>
	public class Level
	{
		[XmlIgnore]
		public string filename;
		public string Skinname;
		[XmlIgnore]
		public float RunningTime;
		public int LevelFinishBonusPoints;
		/// <summary>The level's blocks; destroyed ones stay in the array</summary>
		public Block[] Blocks = new Block[0];

		/// <summary>
		/// Power-ups falling from destroyed blocks
		/// </summary>
		private ArrayList mPowerups = new ArrayList();

		/// <summary>
		/// True when no block is left to destroy
		/// </summary>
		public bool LevelFinished()
		{
			foreach (Block block in Blocks)
			{
				if (!block.Destroyed)
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Makes the level whole for a new start: every block back, no power-up falling
		/// </summary>
		public void InitForRendering()
		{
			foreach (Block block in Blocks)
			{
				block.Destroyed = false;
				block.mHitsTaken = 0;
			}
			mPowerups.Clear();
		}

		public void render()
		{
			foreach (Block block in Blocks)
			{
				if (!block.Destroyed)
				{
					OpenGLHelper.DrawTexturedBox(
						new Vector3(block.X, block.Y, Globals.GameFieldSize[2] / 2),
						new Vector3(Block.Width, Block.Height, 20),
						Globals.Textures.GetOpenGLIndex(Globals.BlockTypes[block.Type].Texture),
						Color.White);
				}
			}
			foreach (PowerupBase powerup in mPowerups)
			{
				powerup.Render();
			}
		}

		/// <summary>
		/// Moves the falling power-ups and drops those that are gone
		/// </summary>
		public void UpdatePowerUps(double elapsedSeconds, ArrayList balls, Shuttle shuttle, PowerupManager powerupManager)
		{
			for (int i = mPowerups.Count - 1; i >= 0; i--)
			{
				if (!((PowerupBase) mPowerups[i]).Update(elapsedSeconds, shuttle, balls, powerupManager))
				{
					mPowerups.RemoveAt(i);
				}
			}
		}

		/// <summary>Hits a block (destroy: at once); returns the points scored, and releases the block's powerup when destroyed</summary>
		public int HitBlock(Block block, bool destroy)
		{
			BlockType type = Globals.BlockTypes[block.Type];
			block.mHitsTaken++;
			if (!destroy && block.mHitsTaken < type.Hits)
			{
				return 0;
			}
			block.Destroyed = true;
			PowerupBase powerup = Powerups.SpawnPowerup(type.Powerup, new Vector3(block.X, block.Y, Globals.GameFieldSize[2] / 2));
			if (powerup != null)
			{
				mPowerups.Add(powerup);
			}
			return type.Points;
		}
	}

	/// <summary>
	/// A block of a level
	/// </summary>
	public class Block
	{
		public const int Width = 50;
		public const int Height = 20;
		/// <summary>Centre in field coordinates</summary>
		[XmlAttribute]
		public float X, Y;
		/// <summary>Name of its type in Globals.BlockTypes</summary>
		[XmlAttribute]
		public string Type;
		[XmlIgnore]
		public bool Destroyed;
		internal int mHitsTaken;
	}
}
