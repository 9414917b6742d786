using Tao.OpenGl;

namespace Arkanoid
{
	/// <summary>
	/// Contains the names of the powerups, a static factory method
	/// and the count of all powerups
	/// </summary>
	public class Powerups
	{
		#region public fields
		// Valid PowerUptypes
		public static string[] PowerupNames = new string[] {

			"None",
			"DestroyerBall",
			"Money",
			"Expand Shuttle",
			"Extra Ball",
			"Multi Ball"};

		/// <summary>
		/// Static fields initialize in textual order, so PowerupNames must stay declared above this
		/// line. The manager's arrays are sized from this count.
		/// </summary>
		public static int PowerupCount = Powerups.PowerupNames.Length;
		#endregion

		#region Con- and Destruction
		/// <summary>
		/// Default constructor
		/// </summary>
		public Powerups()
		{
		}
		#endregion
	
		#region Public factory method
		/// <summary>
		/// Factory method to create predefined powerups
		/// </summary>
		/// <param name="type">index into Powerups.PowerupNames[]</param>
		/// <param name="posistion">position of the powerup</param>
		/// <returns>instance of the powerup</returns>
		public static PowerupBase SpawnPowerup(int type, Vector3 posistion)
		{
			// The type numbers match the PowerupNames indices and the cases in PowerupManager.
			switch (type)
			{
				case 1:
					return new PowerupDestroyerBall(posistion, type);
				case 2:
					return new PowerupMoney(posistion, type);
				case 3:
					return new PowerupExpandShuttle(posistion, type);
				case 4:
					return new PowerupExtraBall(posistion, type);
				case 5:
					return new PowerupMultiBall(posistion, type);
			}
			// Type 0 ("None") and any unknown number give null, which callers must handle.
			return null;
		}
		#endregion
	}
}
