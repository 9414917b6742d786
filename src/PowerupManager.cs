using System;
using System.Collections;
using Tao.OpenGl;

namespace Arkanoid
{
	/// <summary>
	/// Manages all kinds of powerups; including mana
	/// </summary>
	public partial class PowerupManager
	{
		#region Mana System
		/// <summary>
		/// Maximum amount of mana
		/// </summary>
		private const float mWindMaxPower = 100f;

		/// <summary>
		/// Rate with which the mana is restored when not being used
		/// </summary>
		private const float mWindRestoreRate = 1f;

		/// <summary>
		/// Rate of mana consumption
		/// </summary>
		private const float mWindTakedownRate = 25f;

		/// <summary>
		/// Current mana
		/// </summary>
		private float mCurrentWindPower = mWindMaxPower;
		#endregion

		#region Powerup Existence System

			/// <summary>
			/// how long we have been alive
			/// </summary>
		private double[] PowerupAliveTimes = new double[Powerups.PowerupCount];

			/// <summary>
			/// who's dead and who's alive
			/// </summary>
		private	bool[] PowerUpAlive = new bool[Powerups.PowerupCount];
		#endregion

		#region Con- and Destructor
        /// <summary>
        /// Constructor for the PowerUpManager class
        /// </summary>
		public	PowerupManager() 	
		{
			// clear all the buffers
			Array.Clear(PowerupAliveTimes, 0, Powerups.PowerupCount);
		}
		#endregion

		#region Update methods
        /// <summary>
        /// Renders the power up manager
        /// </summary>
		public void Render()
		{
			// Wind is the only thing the manager draws itself.
			RenderWind();
		}
		#endregion

		#region Activation Methods
        /// <summary>
        /// Deactivate one specific powerup
        /// </summary>
        /// <param name="i">Type of powerup to be stopped</param>
        /// <param name="balls">List of all balls (used to find all balls so that the changes can be undone)</param>
		public void StopPowerup(int i, ArrayList balls)
		{
			// first mark the powerup as inactive
			PowerUpAlive[i] = false;

			// Types with no case here (0, 2 and 4) have nothing to undo.
			switch (i)
			{	
				case 1:		// == Powerups.PowerupNames[1] == DestroyerBall
                    for (int counter = 0; counter < balls.Count; counter++)
                    {
                        ((Ball)balls[counter]).IsDestroyerBall = false;
                    }
           			return;

                case 3:     // == Powerups.PowerupNames[3] == MegaPaddle
                    // Always returns to medium, whatever the size was before MegaPaddle.
                    Globals.GameInstance.SetShuttleSize(Shuttle.Size.medium);
                    return;

                case 5:     // == Powerups.PowerupNames[5] == MultiBall
                    int oldCount = balls.Count;
                    // The counter only counts the passes. Each pass removes the current last ball,
                    // so every ball except index 0 goes.
                    for (int counter = oldCount - 1; counter >= 1; counter--)
                    {
                        // Ball n is lit by GL_LIGHT0 + n, so the light must be switched off while
                        // Count - 1 still names the ball being removed. With 4 balls this disables
                        // LIGHT3, LIGHT2, then LIGHT1.
                        Gl.glDisable(Gl.GL_LIGHT0 + balls.Count - 1);
                        balls.RemoveAt(balls.Count - 1);
                    }
                    return;
			}
		}

        /// <summary>
        /// Activates a specific power up
        /// </summary>
        /// <param name="type">Type of powerup to be activated</param>
        /// <param name="timeToLive">Time for which it should be active</param>
        /// <param name="balls">List of all balls (required for enabling all of them)</param>
		public void	ActivatePowerup(int type, double timeToLive, ArrayList balls)
		{
			// The time to live is stored even when it is 0 for untimed powerups.
			PowerupAliveTimes[type] = timeToLive;
			PowerUpAlive[type] = true;

			switch(type)
			{
				case 1:		// == Powerups.PowerupNames[1] == DestroyerBall
                    // Only balls present now get the flag; balls added later by MultiBall copy it
                    // from their template.
                    foreach (Ball iBall in balls)
                    {
                        iBall.IsDestroyerBall = true;
                    }
                    break;

                case 2:     // == Powerups.PowerupNames[2] == Money
                    Globals.GameInstance.AddPoints(PowerupMoney.moneybonus);
                    break;

                case 3:     // == Powerups.PowerupNames[3] == MegaPaddle
                    Globals.GameInstance.SetShuttleSize(Shuttle.Size.large);
                    break;

                case 4:     // == Powerups.PowerupNames[4] == ExtraBall
                    Globals.GameInstance.AddBall(1);
                    break;

                case 5:     // == Powerups.PowerupNames[5] == MultiBall
                    // Tops the field up to 4 balls. With 4 or more balls the result is at most 0
                    // and nothing is added. balls must hold at least one ball, because balls[0] is
                    // read below.
                    int neededBalls = 4 - balls.Count;

                    // take the first ball as a template
                    Ball template = (Ball)balls[0];
                    Vector3 tempPosi = template.Position, tempDir = template.Direction;

                   
                    // add the missing balls
                    for (int iBall = 0; iBall < neededBalls; iBall++)
                    {
                        Ball newBall = null;
                        // With at least one ball, at most 3 are missing, so iBall is 0, 1 or 2.
                        // For a direction (1, 2) the new balls get (-1, -2), (2, 1) and (2, -1),
                        // with z always 0.
                        switch (iBall)
                        {
                            case 0:
                                newBall = new Ball(new Vector3(-tempDir.x, -tempDir.y, 0), tempPosi);
                                break;
                            case 1:
                                newBall = new Ball(new Vector3(tempDir.y, tempDir.x, 0), tempPosi);
                                break;
                            case 2:
                                newBall = new Ball(new Vector3(tempDir.y, -tempDir.x, 0), tempPosi);
                                break;
                        }

                        // New balls take over the template's DestroyerBall and wind state, so an
                        // active DestroyerBall also covers them.
                        newBall.IsDestroyerBall = template.IsDestroyerBall;
                        newBall.windAllowed = template.windAllowed;

                        int newIndex = balls.Add(newBall);

                        // The light number follows the list index returned by Add, which is what
                        // StopPowerup relies on when it disables GL_LIGHT0 + Count - 1.
                        Gl.glEnable(Gl.GL_LIGHT0 + newIndex);
                    }

                    break;
			}
		}

        /// <summary>
        /// Stops all powerups
        /// </summary>
        /// <param name="balls">List of all balls</param>
		public void	StopAll(ArrayList balls)
		{
			// Timers and flags are both cleared before Update runs.
			Array.Clear(PowerupAliveTimes, 0, Powerups.PowerupCount);
			Array.Clear(PowerUpAlive, 0, Powerups.PowerupCount);
            // Mana is refilled to the maximum of 100.
            mCurrentWindPower = mWindMaxPower;
			this.Update(0, balls); // 0 will cause them to be shut down
		}
		#endregion

		#region Wind Treatment
        /// <summary>
        /// Updates the wind speed
        /// </summary>
        /// <param name="elapsedSeconds">Time elapsed since the last update</param>
        /// <param name="balls">List of all balls</param>
		private void UpdateWind(double elapsedSeconds, ArrayList balls){

			// as long as we have wind, we want to let it blow, so restore some first
			mCurrentWindPower = (float) Math.Min(mCurrentWindPower + elapsedSeconds*mWindRestoreRate, mWindMaxPower);

			// no gravity source no leaves!
			if (Ball.gravity.x != 0 || Ball.gravity.y != 0 || Ball.gravity.z != 0)
			{
				// are we able to let the wind "blow"?
				if (mCurrentWindPower >= mWindRestoreRate)
				{
					// Restoring 1 per second while spending 25 per second drains a full 100 in
					// about 100 / 24 = 4.2 s. Below 1, wind is switched off until mana is back to
					// 1. Without gravity the flags are left as they were.
					mCurrentWindPower = (float) Math.Max(mCurrentWindPower - elapsedSeconds*mWindTakedownRate, 0);
					foreach (Ball b in balls)
					{
						b.windAllowed = true;
					}
				}
				else
				{
					foreach (Ball b in balls)
					{
						b.windAllowed = false;
					}
				}
			}

		}

        /// <summary>
        /// Renders the current amount of wind
        /// </summary>
		private void RenderWind()
		{
			// The pop at the end undoes the material changes made here.
			Gl.glPushAttrib(Gl.GL_ALL_ATTRIB_BITS);

			Gl.glMaterialfv(Gl.GL_FRONT_AND_BACK, Gl.GL_AMBIENT, new float[]{0.5f, 0.5f, 0.5f, 1f});
			Gl.glMaterialfv(Gl.GL_FRONT_AND_BACK, Gl.GL_DIFFUSE, new float[]{1f, 1f, 1f, 1f});
			Gl.glMaterialfv(Gl.GL_FRONT_AND_BACK, Gl.GL_SHININESS, new float[]{100f, 0, 0, 0});
			Gl.glMaterialfv(Gl.GL_FRONT_AND_BACK, Gl.GL_SPECULAR, new float[] {1f, 0, 0, 0} );

            OpenGLHelper.Font3D.DrawString(630, 276, 101, System.Drawing.Color.Red, "Wind", 20.0f);		
			
			// draw black line
			Gl.glMaterialfv(Gl.GL_FRONT_AND_BACK, Gl.GL_SPECULAR, new float[] {0f, 0, 0, 0} );
			// The 22 x 102 backdrop at (619, 159) puts a one-unit border around the bars, which
			// cover (620, 160) to (640, 260).
			OpenGLHelper.DrawAxisAlignedTexturedRectangle( 
				new int[] {619, 159, 101},
				new int[] {22, 102},
                new float[] { 0f, 0, 1f }, -1, System.Drawing.Color.Black);

            for (int i = 0; i < 10; i++)
            {
                // round(power / 10) bars are drawn, e.g. 47 gives 5 and 100 gives 10. Math.Round
                // rounds halves to even, so 45 gives 4.
                if (i >= Math.Round(mCurrentWindPower / 10))
                    break;

                System.Drawing.Color windBarColor = System.Drawing.Color.Green;

                // Bars stack upward from y = 160: the bottom three are red, the next three yellow,
                // and the top four green.
                if (i < 6)
                    windBarColor = System.Drawing.Color.Yellow;

                if (i < 3)
                    windBarColor = System.Drawing.Color.Red;

                // Integer division turns each channel into 0 or 1. Yellow (255, 255, 0) gives (1,
                // 1, 0), and Green (0, 128, 0) gives (0, 1, 0).
                Gl.glMaterialfv(Gl.GL_FRONT_AND_BACK, Gl.GL_SPECULAR, new float[] {
                                                        windBarColor.R == 0 ? 0 : 255 / windBarColor.R, // workaround
                                                        windBarColor.G == 0 ? 0 : 255 / windBarColor.G, // without this,
                                                        windBarColor.B == 0 ? 0 : 255 / windBarColor.B, // no color will be displayed
                                                        0} );

                // Each bar is 10 high, so bar i starts at 160 + 10 * i.
                OpenGLHelper.DrawAxisAlignedTexturedRectangle(
                    new int[] { 620, 160 + 10 * i, 101 },
                    new int[] { 20, 10 },
                    new float[] { 0f, 0, 1f }, -1, windBarColor);
            }

            Gl.glPopAttrib();
		}
		#endregion
	}
}
