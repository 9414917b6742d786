namespace Arkanoid
{
	/// <summary>
	/// Powerup which makes every ball destroy the blocks it hits, for a while; it falls, is collected
	/// and looks like the multi ball powerup, its type giving its effect
	/// </summary>
	public class PowerupDestroyerBall : PowerupMultiBall
	{
		/// <summary>
		/// Constructor for the PowerupDestroyerBall class
		/// </summary>
		/// <param name="position">Position of the powerup</param>
		/// <param name="type">Type of the powerup</param>
		public PowerupDestroyerBall(Vector3 position, int type)
			: base(position, type)
		{
			mTimeToLive = 15;
		}
	}
}
