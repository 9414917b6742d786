using System;
using System.Collections;

namespace Arkanoid
{
	/// <summary>
	/// Base of all powerups: a thing that falls from a destroyed block until the shuttle collects it
	/// </summary>
	public abstract class PowerupBase
	{
		protected Vector3 mPosition;
		protected int mType;
		/// <summary>
		/// Falling speed in units per second
		/// </summary>
		protected float mDropSpeed = 150f;

		public PowerupBase(Vector3 position, int type)
		{
			mPosition = position;
			mType = type;
		}

		/// <summary>
		/// True once the powerup has fallen past the bottom of the game field
		/// </summary>
		protected bool CollideWithGameFieldBottom()
		{
			return mPosition.y < 0;
		}

		/// <summary>
		/// True when the powerup touches the top of the shuttle
		/// </summary>
		protected bool CollideWithShuttle(Shuttle shuttle)
		{
			return mPosition.y <= shuttle.mShuttleSize[1] && Math.Abs(mPosition.x - shuttle.Position.x) <= shuttle.mShuttleSize[0] / 2;
		}

		/// <summary>
		/// Moves the powerup; returns false once it is gone
		/// </summary>
		public abstract bool Update(double elapsedSeconds, Shuttle shuttle, ArrayList balls, PowerupManager manager);

		public abstract void Render();
	}
}
