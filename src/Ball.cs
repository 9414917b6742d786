using System;
using System.Drawing;
using Tao.OpenGl;

namespace Arkanoid
{
	/// <summary>
	/// A ball: rides on the shuttle until launched, then flies at a steady speed through the field
	/// </summary>
	public class Ball
	{
		/// <summary>
		/// Wind set by the arrow keys; it pulls the ball only while windAllowed
		/// </summary>
		public static Vector3 gravity;
		public bool IsDestroyerBall = false;
		public bool windAllowed = false;

		private const float Radius = 8f;
		/// <summary>
		/// Speed in units per second
		/// </summary>
		private const float Speed = 350f;
		/// <summary>
		/// Largest angle from the vertical the shuttle gives, at its very edge (radians)
		/// </summary>
		private const double MaxBounceAngle = Math.PI / 3;

		private Vector3 mPosition;
		/// <summary>
		/// Unit vector of the flight direction
		/// </summary>
		private Vector3 mDirection;

		/// <summary>
		/// A ball resting on the shuttle in the middle of the field
		/// </summary>
		public Ball()
		{
			mPosition = new Vector3(Globals.GameFieldSize[0] / 2, 15 + Radius, Globals.GameFieldSize[2] / 2);
			mDirection = LaunchDirection();
		}

		/// <summary>
		/// A ball flying from position toward direction (any length)
		/// </summary>
		public Ball(Vector3 direction, Vector3 position)
		{
			mPosition = position;
			mDirection = direction;
			Normalise();
		}

		public Vector3 Position
		{
			get
			{
				return mPosition;
			}
		}

		public Vector3 Direction
		{
			get
			{
				return mDirection;
			}
		}

		/// <summary>
		/// Moves the ball; returns BallHitGround when it fell out of the field, else the state given
		/// </summary>
		public GameInstance.GameState update(double elapsedSeconds, Shuttle shuttle, Level level, GameInstance.GameState state, ref int points)
		{
			if (state == GameInstance.GameState.BallOnShuttle)
			{
				mPosition = new Vector3(shuttle.Position.x, shuttle.mShuttleSize[1] + Radius, shuttle.Position.z);
				mDirection = LaunchDirection();
				return state;
			}
			if (state != GameInstance.GameState.BallInAir)
			{
				return state;
			}

			if (windAllowed)
			{
				mDirection.x += (float)(gravity.x * elapsedSeconds);
				mDirection.y += (float)(gravity.y * elapsedSeconds);
				Normalise();
			}

			// Steps no longer than the radius, so that a slow frame does not let the ball skip a block
			float distance = (float)(Speed * elapsedSeconds);
			int steps = (int)Math.Ceiling(distance / Radius);
			for (int i = 0; i < steps; i++)
			{
				mPosition.x += mDirection.x * distance / steps;
				mPosition.y += mDirection.y * distance / steps;
				if (mPosition.y < 0)
				{
					return GameInstance.GameState.BallHitGround;
				}
				BounceOffWalls();
				BounceOffShuttle(shuttle);
				foreach (Block block in level.Blocks)
				{
					if (!block.Destroyed)
					{
						HitBlock(block, level, ref points);
					}
				}
			}
			return state;
		}

		/// <summary>
		/// Bounces off the left, right and top walls
		/// </summary>
		private void BounceOffWalls()
		{
			bool bounced = false;
			if (mPosition.x < Radius && mDirection.x < 0)
			{
				mDirection.x = -mDirection.x;
				bounced = true;
			}
			if (mPosition.x > Globals.GameFieldSize[0] - Radius && mDirection.x > 0)
			{
				mDirection.x = -mDirection.x;
				bounced = true;
			}
			if (mPosition.y > Globals.GameFieldSize[1] - Radius && mDirection.y > 0)
			{
				mDirection.y = -mDirection.y;
				bounced = true;
			}
			if (bounced)
			{
				Globals.Sounds.Play(Sounds.Event.Bounce_Wall, Panning());
			}
		}

		/// <summary>
		/// Bounces up off the shuttle's top, the steeper the nearer the middle it hits
		/// </summary>
		private void BounceOffShuttle(Shuttle shuttle)
		{
			float top = shuttle.mShuttleSize[1];
			float reach = shuttle.mShuttleSize[0] / 2 + Radius;
			float offset = mPosition.x - shuttle.Position.x;
			if (mDirection.y < 0 && mPosition.y < top + Radius && mPosition.y > top && Math.Abs(offset) < reach)
			{
				double angle = offset / reach * MaxBounceAngle;
				mDirection = new Vector3((float)Math.Sin(angle), (float)Math.Cos(angle), 0);
				mPosition.y = top + Radius;
				Globals.Sounds.Play(Sounds.Event.Bounce_Shuttle, Panning());
			}
		}

		/// <summary>
		/// Damages a block the ball touches and bounces off the side it came through;
		/// a destroyer ball destroys it and flies on
		/// </summary>
		private void HitBlock(Block block, Level level, ref int points)
		{
			float dx = mPosition.x - block.X;
			float dy = mPosition.y - block.Y;
			float overlapX = Block.Width / 2 + Radius - Math.Abs(dx);
			float overlapY = Block.Height / 2 + Radius - Math.Abs(dy);
			if (overlapX <= 0 || overlapY <= 0)
			{
				return;
			}
			points += level.HitBlock(block, IsDestroyerBall);
			if (IsDestroyerBall)
			{
				return;
			}
			// A face that a standing neighbour covers is not one the ball can have come through
			if (!Standing(level, block.X + Math.Sign(dx) * Block.Width, block.Y) && (overlapX < overlapY || Standing(level, block.X, block.Y + Math.Sign(dy) * Block.Height)))
			{
				mDirection.x = Math.Sign(dx) * Math.Abs(mDirection.x);
				mPosition.x = block.X + Math.Sign(dx) * (Block.Width / 2 + Radius);
			}
			else
			{
				mDirection.y = Math.Sign(dy) * Math.Abs(mDirection.y);
				mPosition.y = block.Y + Math.Sign(dy) * (Block.Height / 2 + Radius);
			}
			Globals.Sounds.Play(Sounds.Event.Bounce_Wall, Panning());
		}

		/// <summary>
		/// Whether a block that is not destroyed stands at (x, y)
		/// </summary>
		private static bool Standing(Level level, float x, float y)
		{
			foreach (Block block in level.Blocks)
			{
				if (!block.Destroyed && block.X == x && block.Y == y)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Up and a little to the right
		/// </summary>
		private static Vector3 LaunchDirection()
		{
			return new Vector3(0.4472136f, 0.8944272f, 0);
		}

		private void Normalise()
		{
			float length = (float)Math.Sqrt(mDirection.x * mDirection.x + mDirection.y * mDirection.y + mDirection.z * mDirection.z);
			mDirection = new Vector3(mDirection.x / length, mDirection.y / length, mDirection.z / length);
		}

		private int Panning()
		{
			return (int)(mPosition.x * 2000 / Globals.GameFieldSize[0] - 1000);
		}

		/// <summary>
		/// Draws the ball as a textured sphere
		/// </summary>
		public void render()
		{
			Gl.glPushMatrix();
			Gl.glTranslatef(mPosition.x, mPosition.y, mPosition.z);
			Gl.glColor3f(1f, 1f, 1f);
			Gl.glBindTexture(Gl.GL_TEXTURE_2D, Globals.Textures.GetOpenGLIndex("ball"));
			Glu.GLUquadric quadric = Glu.gluNewQuadric();
			Glu.gluQuadricTexture(quadric, Gl.GL_TRUE);
			Glu.gluSphere(quadric, Radius, 16, 16);
			Glu.gluDeleteQuadric(quadric);
			Gl.glPopMatrix();
		}
	}
}
