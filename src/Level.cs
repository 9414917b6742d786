using System.Collections;

namespace Arkanoid
{
	/// <summary>
	/// SKELETON: a level
	/// </summary>
	public class Level
	{
		public string filename;
		public string Skinname;
		public float RunningTime;
		public int LevelFinishBonusPoints;
		/// <summary>The level's blocks; destroyed ones stay in the array</summary>
		public Block[] Blocks = new Block[0];
		public bool LevelFinished() { return false; }
		public void InitForRendering() { }
		public void render() { }
		public void UpdatePowerUps(double elapsedSeconds, ArrayList balls, Shuttle shuttle, PowerupManager powerupManager) { }
		/// <summary>Hits a block (destroy: at once); returns the points scored, and releases the block's powerup when destroyed</summary>
		public int HitBlock(Block block, bool destroy) { return 0; }
	}

	/// <summary>
	/// SKELETON: a block of a level
	/// </summary>
	public class Block
	{
		public const int Width = 50;
		public const int Height = 20;
		/// <summary>Centre in field coordinates</summary>
		public float X, Y;
		public bool Destroyed;
	}
}
