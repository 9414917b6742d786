using System;
using System.Collections;
using Tao.OpenGl;
using Arkanoid.ParticleSystem;

namespace Arkanoid
{
	/// <summary>
	/// Powerup which extends the Shuttle temporarily
	/// </summary>
	public class PowerupExpandShuttle : PowerupBase
	{
		/// <summary>
		/// One full turn per second.
		/// </summary>
		private const float yRotPerSec = 360f;
		private float yRotation = 0f;
		protected double mTimeToLive = 20; // Time to live in seconds

        /// <summary>
        /// Constructor for the PowerupExpandShuttle class
        /// </summary>
        /// <param name="position">Position of the powerup</param>
        /// <param name="type">Type of the powerup</param>
		public PowerupExpandShuttle(Vector3 position, int type)
			:	base(position, type)
		{
		}

        /// <summary>
        /// Updates the powerup
        /// </summary>
        /// <param name="elapsedSeconds">Time elapsed since the last update</param>
        /// <param name="shuttle">Instance of the current shuttle</param>
        /// <param name="balls">List of all the balls</param>
        /// <param name="manager">Reference to the powerup manager</param>
        /// <returns>Returns true if the powerup is still alive, otherwise false</returns>
		public override bool Update(double elapsedSeconds, Shuttle shuttle, ArrayList balls, PowerupManager manager)
		{
			mPosition.y -= (float) (mDropSpeed*elapsedSeconds);
			yRotation += (float) (yRotPerSec*elapsedSeconds);
			// A single subtraction keeps the angle near the 0 to 360 range, e.g. 350 + 20 = 370
			// becomes 10.
			if (yRotation>yRotPerSec)
			{
				yRotation -= yRotPerSec;
			}
			// The bottom is checked first, so a powerup that reaches the bottom in this frame
			// cannot also be collected.
			if (CollideWithGameFieldBottom()) return false;
			if (CollideWithShuttle(shuttle))
			{
				manager.ActivatePowerup(mType, mTimeToLive, balls); 
                // Maps x from 0..GameFieldSize[0] onto the -1000..1000 panning range, e.g. x = 2.5
                // on a width of 10 gives 2.5 * 2000 / 10 - 1000 = -500.
                Globals.Sounds.Play(Sounds.Event.Collect_Powerup, (int)(mPosition.x * 2000 / Globals.GameFieldSize[0] - 1000));

				// launch collection effect
				ExpandingRingEmitter ert = new ExpandingRingEmitter();
				// The ring is placed at the shuttle's height rather than the powerup's current
				// height.
				ert.spawn(new Vector3(mPosition.x, shuttle.mShuttleSize[1], mPosition.z),
					1.4f, 
					3, 
					300, 
					ParticleSystemManager.Instance.GetOpenGLIndexForParticleTexture("ringParticle"));
				ParticleSystemManager.Instance.AddOneTimeParticleSystem(ert);

				// Returning false tells the caller to drop this powerup once it has been
				// collected.
				return false;
			}

			return true;
		}


        /// <summary>
        /// Renders the powerup
        /// </summary>
		public override void Render()
		{
			Gl.glPushMatrix();
			// Pushing both matrix and attributes keeps the transform and the materials below from
			// leaking into later draws. The pops run in reverse order.
			Gl.glPushAttrib(Gl.GL_ALL_ATTRIB_BITS);
			Gl.glTranslatef(mPosition.x, mPosition.y, mPosition.z);
			Gl.glRotatef(yRotation, 0, 1, 0);

			
			Gl.glMaterialfv(Gl.GL_FRONT_AND_BACK, Gl.GL_AMBIENT, new float[]{0.5f, 0.5f, 0.5f, 1f});
			Gl.glMaterialfv(Gl.GL_FRONT_AND_BACK, Gl.GL_DIFFUSE, new float[]{1f, 1f, 1f, 1f});
			Gl.glMaterialfv(Gl.GL_FRONT_AND_BACK, Gl.GL_SHININESS, new float[]{100f, 0, 0, 0});
			// The model is shared with other powerups; this specular colour is what sets this one
			// apart.
			Gl.glMaterialfv(Gl.GL_FRONT_AND_BACK, Gl.GL_SPECULAR, new float[] {0.1f, 0.5f, 0.5f, 0f} );

			Globals.Models.Render(Models.Model.PU_DestroyerBall);

			Gl.glPopAttrib();
			Gl.glPopMatrix();
		}
	}
}
