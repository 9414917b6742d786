using System.Collections;

namespace Arkanoid
{
	public partial class PowerupManager
	{
		/// <summary>
		/// Counts the running powerups down, stops the ones whose time ran out and lets the wind blow
		/// </summary>
		/// <param name="elapsedSeconds">Time elapsed since the last update</param>
		/// <param name="balls">List of all balls</param>
		public void Update(double elapsedSeconds, ArrayList balls)
		{
			for (int i = 1; i < Powerups.PowerupCount; i++)
			{
				if (PowerUpAlive[i])
				{
					PowerupAliveTimes[i] -= elapsedSeconds;
				}
				if (PowerupAliveTimes[i] <= 0)
				{
					StopPowerup(i, balls);
				}
			}
			UpdateWind(elapsedSeconds, balls);
		}
	}
}
