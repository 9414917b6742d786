using System;
using System.IO;
using System.Collections;
using System.Windows.Forms;

using Tao.OpenGl;
using Arkanoid.ParticleSystem;

namespace Arkanoid
{
	/// <summary>
	/// Zusammenfassung für Game.
	/// </summary>
	public class GameInstance
	{
		/// <summary>
		/// States are checked one after another within a single GameUpdate call, so a transition
		/// made earlier in that call is acted on later in the same frame.
		/// </summary>
		public enum GameState
		{
			BallOnShuttle,
			BallInAir,
			BallHitGround,
			GameOver, 
			LevelFinished,
			PointsCountdown
		};

		// Fkt. pointer
		public IntPtr glGenBuffersARB = IntPtr.Zero;
		public IntPtr glBindBufferARB = IntPtr.Zero;
		public IntPtr glBufferDataARB = IntPtr.Zero;
		public IntPtr glDrawRangeElements = IntPtr.Zero;

		private GameField mGameField;
		private Shuttle mShuttle;
		private SidePanel mSidePanel;
		private ArrayList mBalls;
		private Level mCurrentLevel;
		private Campaign mCurrentCampaign;
		private PowerupManager mPowerupManager;

		/// <summary>
		/// Starts with the ball resting on the paddle; only a left mouse release moves the game
		/// into BallInAir.
		/// </summary>
		private GameState mGameState = GameState.BallOnShuttle;
		/// <summary>
		/// Spare balls; a lost ball only costs one when it was the last ball in play, and reaching
		/// zero ends the game after the countdown.
		/// </summary>
		private int mBallsTillDeath = Globals.BallsOnStart;
		private int mPoints = 0;
		public bool Pause = false;

		/// <summary>
		/// Speicher der gedrückte Tasten
		/// </summary>
		private Hashtable mKeys = new Hashtable();
		/// <summary>
		/// Accumulates elapsed time for the frames-per-second display; it drops by one each time it
		/// passes a second, so any fraction past the second is carried into the next.
		/// </summary>
		private double mSecondTimer = 0;
		private int mFramesLastSecond = 0;
		private int mFramesThisSecond = 0;

		/// <summary>
		/// Free camera state steered by the debug keys; GameRender applies it after the scene has
		/// been drawn.
		/// </summary>
		private float mHeading = 0.0f;
		private float mLookupdown = 0.0f;
		private float mXpos = 400.0f;
		private float mYpos = 300.0f;
		private float mZpos = 400.0f;

		// Number of the currently running level
		private int mCurrentLevelNumber = 0;

		// Points Countdown
		double mWaitTime = 0;
		/// <summary>
		/// Each flag makes a one-shot step run once per pass through its state; PointsCountdown and
		/// GameOver are called every frame and would otherwise pay out their bonus again.
		/// </summary>
		bool mLevelFinishBonusHasBeenGiven = false;
		bool mBallsLeftPointsHaveBeenGiven = false;

		/// <summary>
		/// Every key GameUpdate reads needs an entry here, because it casts the Hashtable value to
		/// bool and a missing key would give null and throw.
		/// </summary>
		public GameInstance()
		{
			mKeys[Keys.A] = false;
			mKeys[Keys.S] = false;
			mKeys[Keys.D] = false;
			mKeys[Keys.W] = false;
			mKeys[Keys.Q] = false;
			mKeys[Keys.E] = false;
			
			mKeys[Keys.NumPad4] = false;
			mKeys[Keys.NumPad6] = false;
			mKeys[Keys.NumPad8] = false;
			mKeys[Keys.NumPad2] = false;
			
			mKeys[Keys.F12] = false;

			mKeys[Keys.Up] = false;
			mKeys[Keys.Down] = false;
			mKeys[Keys.Left] = false;
			mKeys[Keys.Right] = false;

			mKeys[Keys.F2] = false;
		}

		/// <summary>
		/// Sets up OpenGL state, lights, projection and the first level of the campaign; it must
		/// run on a thread with a current GL context.
		/// </summary>
		public void GameInit(IntPtr DC, int width, int height, Campaign campaign)
		{
			{
				//no matter what, this has to always happen first!
				GlExtensionLoader.LoadAllExtensions();

				//open gl init stuff
				InitVariables();

				// Creates the 3D font for text output; it needs the device context handed in by
				// the caller.
				OpenGLHelper.Font3D.Init(DC, "", "Verdana", 0.4f, 0, true, 0, 0, false, false, false, false);

				//Load textures...
				Globals.Textures.LoadAllTextureIntoOpenGL();	
				ParticleSystemManager.Instance.LoadAllParticleTextureIntoOpenGL();
				Globals.Models.LoadIntoOpenGL();

				// Licht

				if (Globals.Config.OpenGLLightingEnabled)
				{
					// Lights 0 to 3 are set up alike, and GameRender places light N at ball N, so
					// one ball can light the scene for each of the four.
					Gl.glEnable(Gl.GL_LIGHTING);
					Gl.glLightModeli(Gl.GL_LIGHT_MODEL_LOCAL_VIEWER, 1);

					Gl.glLightModeli(
						Gl.GL_LIGHT_MODEL_COLOR_CONTROL,
						Gl.GL_SEPARATE_SPECULAR_COLOR);
					

					// Ambient Light
					Gl.glLightModelfv(					
						Gl.GL_LIGHT_MODEL_AMBIENT,
						new float[]
							{
								0.15f,
								0.15f,
								0.15f
							});


					// setup Light Source 0
					Gl.glLightfv(
						Gl.GL_LIGHT0,				// which light is affected
						Gl.GL_AMBIENT,			// aspect of light that is given
						new float[]
							{
								0.0f,	// red
								0.0f,	// green
								0.0f,	// blue
								1.0f 	// alpha
							}
						);

					Gl.glLightfv(
						Gl.GL_LIGHT0,				// which light is affected
						Gl.GL_DIFFUSE,			// aspect of light that is given
						new float[]				            
							{
								0.5f,	// red
								0.5f,	// green
								0.5f,	// blue
								1.0f	// alpha
							}
						);

					Gl.glLightfv(
						Gl.GL_LIGHT0,				// which light is affected
						Gl.GL_SPECULAR,			// aspect of light that is given
						new float[]				            
							{
								1.0f,	// red
								1.0f,	// green
								1.0f,	// blue
								1.0f	// alpha
							}
						);

					// This second specular call replaces the white one above, so the light ends up
					// with no specular part.
					Gl.glLightfv(
						Gl.GL_LIGHT0,				// which light is affected
						Gl.GL_SPECULAR,			// aspect of light that is given
						new float[]				            
							{
								0.0f,	// red
								0.0f,	// green
								0.0f,	// blue
								0.0f	// alpha
							}
						);

					Gl.glLightf(Gl.GL_LIGHT0, Gl.GL_CONSTANT_ATTENUATION, 0.5f);
					Gl.glLightf(Gl.GL_LIGHT0, Gl.GL_LINEAR_ATTENUATION, 0.001f);
					Gl.glLightf(Gl.GL_LIGHT0, Gl.GL_QUADRATIC_ATTENUATION, 0.00001f);

					Gl.glEnable(Gl.GL_LIGHT0);

					Gl.glLightfv(
						Gl.GL_LIGHT1,				// which light is affected
						Gl.GL_AMBIENT,			// aspect of light that is given
						new float[]
						{
							0.0f,	// red
							0.0f,	// green
							0.0f,	// blue
							1.0f	// alpha
						}
						);

					Gl.glLightfv(
						Gl.GL_LIGHT1,				// which light is affected
						Gl.GL_DIFFUSE,			// aspect of light that is given
						new float[]				            
						{
							0.5f,	// red
							0.5f,	// green
							0.5f,	// blue
							1.0f	// alpha
						}
						);

					Gl.glLightfv(
						Gl.GL_LIGHT1,				// which light is affected
						Gl.GL_SPECULAR,			// aspect of light that is given
						new float[]				            
						{
							1.0f,	// red
							1.0f,	// green
							1.0f,	// blue
							1.0f	// alpha
						}
						);

					Gl.glLightfv(
						Gl.GL_LIGHT1,				// which light is affected
						Gl.GL_SPECULAR,			// aspect of light that is given
						new float[]				            
						{
							0.0f,	// red
							0.0f,	// green
							0.0f,	// blue
							0.0f	// alpha
						}
						);

					Gl.glLightf(Gl.GL_LIGHT1, Gl.GL_CONSTANT_ATTENUATION, 0.5f);
					Gl.glLightf(Gl.GL_LIGHT1, Gl.GL_LINEAR_ATTENUATION, 0.001f);
					Gl.glLightf(Gl.GL_LIGHT1, Gl.GL_QUADRATIC_ATTENUATION, 0.00001f);

					Gl.glLightfv(
						Gl.GL_LIGHT2,				// which light is affected
						Gl.GL_AMBIENT,			// aspect of light that is given
						new float[]
						{
							0.0f,	// red
							0.0f,	// green
							0.0f,	// blue
							1.0f	// alpha
						}
						);

					Gl.glLightfv(
						Gl.GL_LIGHT2,				// which light is affected
						Gl.GL_DIFFUSE,			// aspect of light that is given
						new float[]				            
						{
							0.5f,	// red
							0.5f,	// green
							0.5f,	// blue
							1.0f	// alpha
						}
						);

					Gl.glLightfv(
						Gl.GL_LIGHT2,				// which light is affected
						Gl.GL_SPECULAR,			// aspect of light that is given
						new float[]				            
						{
							1.0f,	// red
							1.0f,	// green
							1.0f,	// blue
							1.0f	// alpha
						}
						);

					Gl.glLightfv(
						Gl.GL_LIGHT2,				// which light is affected
						Gl.GL_SPECULAR,			// aspect of light that is given
						new float[]				            
						{
							0.0f,	// red
							0.0f,	// green
							0.0f,	// blue
							0.0f	// alpha
						}
						);

					Gl.glLightf(Gl.GL_LIGHT2, Gl.GL_CONSTANT_ATTENUATION, 0.5f);
					Gl.glLightf(Gl.GL_LIGHT2, Gl.GL_LINEAR_ATTENUATION, 0.001f);
					Gl.glLightf(Gl.GL_LIGHT2, Gl.GL_QUADRATIC_ATTENUATION, 0.00001f);

					Gl.glLightfv(
						Gl.GL_LIGHT3,				// which light is affected
						Gl.GL_AMBIENT,			// aspect of light that is given
						new float[]
						{
							0.0f,	// red
							0.0f,	// green
							0.0f,	// blue
							1.0f	// alpha
						}
						);

					Gl.glLightfv(
						Gl.GL_LIGHT3,				// which light is affected
						Gl.GL_DIFFUSE,			// aspect of light that is given
						new float[]				            
						{
							0.5f,	// red
							0.5f,	// green
							0.5f,	// blue
							1.0f	// alpha
						}
						);

					Gl.glLightfv(
						Gl.GL_LIGHT3,				// which light is affected
						Gl.GL_SPECULAR,			// aspect of light that is given
						new float[]				            
						{
							1.0f,	// red
							1.0f,	// green
							1.0f,	// blue
							1.0f	// alpha
						}
						);

					Gl.glLightfv(
						Gl.GL_LIGHT3,				// which light is affected
						Gl.GL_SPECULAR,			// aspect of light that is given
						new float[]				            
						{
							0.0f,	// red
							0.0f,	// green
							0.0f,	// blue
							0.0f	// alpha
						}
						);

					Gl.glLightf(Gl.GL_LIGHT3, Gl.GL_CONSTANT_ATTENUATION, 0.5f);
					Gl.glLightf(Gl.GL_LIGHT3, Gl.GL_LINEAR_ATTENUATION, 0.001f);
					Gl.glLightf(Gl.GL_LIGHT3, Gl.GL_QUADRATIC_ATTENUATION, 0.00001f);
				}

				Gl.glEnable(Gl.GL_DEPTH_TEST);	//Enables Depth Testing
				Gl.glEnable(Gl.GL_TEXTURE_2D);
				Gl.glEnable(Gl.GL_COLOR_MATERIAL);
				
				Gl.glDepthFunc(Gl.GL_LEQUAL);	//The Type Of Depth Test To Do
				Gl.glHint(Gl.GL_PERSPECTIVE_CORRECTION_HINT, Gl.GL_NICEST);	//Really Nice Perspective Calculations
				Gl.glCullFace(Gl.GL_BACK);
				Gl.glEnable(Gl.GL_CULL_FACE);
							
				Gl.glClearColor(0.0f, 0.0f, 0.0f, 0.0f);	//Black Background
				Gl.glClearDepth(1.0);		//Depth Buffer Setup
				Gl.glShadeModel(Gl.GL_SMOOTH);		//Select Smooth Shading
				Gl.glClear(Gl.GL_COLOR_BUFFER_BIT | Gl.GL_DEPTH_BUFFER_BIT);		//Clear Screen And Depth Buffer
			
				Gl.glViewport(0, 0, width, height);

				// Save this in Globals for mouse pickup :-P
				Globals.OGLPanelWidth = width;
				Globals.OGLPanelHeight = height;

				// Projektionsmatrix
				Gl.glMatrixMode(Gl.GL_PROJECTION);
				Gl.glLoadIdentity();
				// Near plane 0.3 and far plane 8000; a wide range like this costs depth-buffer
				// precision at far distances.
				Glu.gluPerspective(
					90.0,						// field of view
					(double) width / height,	// aspect
					0.3f,						// near
					8000.0						// far
					);

				Gl.glMatrixMode(Gl.GL_MODELVIEW);
				Gl.glLoadIdentity();

				mShuttle = new Shuttle();
				mSidePanel = new SidePanel();
				mBalls = new ArrayList();
				// The list begins with one ball; GameRender ties each entry in turn to light 0, 1
				// and so on.
				mBalls.Add(new Ball());

				//Create first level
				mCurrentCampaign = campaign;
				// Level numbering starts at 0, the index InitVariables has just set.
				mCurrentLevel = mCurrentCampaign[mCurrentLevelNumber];
				mCurrentLevel.InitForRendering();
				mCurrentLevel.RunningTime = 0;
				
				mGameField = new GameField(Globals.Skins[mCurrentLevel.Skinname]);

				mPowerupManager = new PowerupManager();

				Globals.Music.Stop();
				Globals.Sounds.Play(Sounds.Event.Level_Start);

				AdvancedEmitter.ParticleSystemInitInfo info = new AdvancedEmitter.ParticleSystemInitInfo();
				AdvancedEmitter.ParticleSystemProperties props = new AdvancedEmitter.ParticleSystemProperties();

				info.numParticles = 200;
				info.emitterDir =new Vector3(0f, 0f, 1f);
				info.emitterUp = new Vector3(0f, 1f, 0f);
				info.emitterSide = new Vector3(-1f, 0f,0f);
				info.emitterAngle = 180;
				info.emitterRadius = 5;
				info.emitterVariance = 5;
				info.shootingFrequency = 50;
				info.maxLifeTime = -1;
				info.maxDistance = -1;
				info.emitterShape = AdvancedEmitter.PSEmitterShape.PS_ES_CIRCLE;
				info.particleInitialRotation = 0;
				info.forceMagnitude = 100;
				//
				props.type = AdvancedEmitter.PSType.PS_T_SMOKE;
				//particle color
				props.startColor = new Vector3(0.53125f, 0.328125f, 0.21875f); 
				props.endColor = new Vector3(0.53125f, 0.328125f, 0.21875f); 
				//
				props.emitRandomColor = false;
				props.initialEnergy = 1;
				props.textureRotation = 0;
				props.diffusionRate = 0.1f;
				props.energyLossRate = 2f;
				props.particleMass = -0.5f;
				//Particle size
				props.particleWidth = 5f;
				props.particleHeight = 5f;
				//
				props.TextureIDs = new Int32[] { ParticleSystemManager.Instance.GetOpenGLIndexForParticleTexture("Smoke") };
				
				double tElapsed = Globals.Timer.GetElapsedSeconds;
			}
		}

		/// <summary>
		/// Runs once per frame: timing, state transitions, balls, paddle, power-ups, particles and
		/// then keys.
		/// </summary>
		public void GameUpdate(double elapsedSeconds)
		{
			//FPS calc
			mSecondTimer += elapsedSeconds;
			if (mSecondTimer > 1)
			{
				mSecondTimer--;
				mFramesLastSecond = mFramesThisSecond;
				mFramesThisSecond = 0;
			}

			// Level running time
			if (mGameState == GameState.BallInAir)
			{
				mCurrentLevel.RunningTime += (float)elapsedSeconds;
			}

			// Handle game over
			if (mGameState == GameState.GameOver)
			{
				GameOver();
			}

			// Level Complete or Game Lost
			if (mGameState == GameState.PointsCountdown)
			{
				PointsCountdown(elapsedSeconds);
			}

			// Handle next level
			if (mGameState == GameState.LevelFinished)
			{
				// Turn balls back to normal
				if (mBalls.Count > 1)
				{
					//Remove all VX and VY Powerups
					mPowerupManager.StopPowerup(5,mBalls);
				}

				// Once the index passes the last level of the campaign, the game moves to GameOver
				// instead of loading another level.
				mCurrentLevelNumber++;

				if (mCurrentLevelNumber < mCurrentCampaign.LevelCount)
				{
					mCurrentLevel = mCurrentCampaign[mCurrentLevelNumber];
					mCurrentLevel.InitForRendering();
					mGameField.ChangeSkin(Globals.Skins[mCurrentLevel.Skinname]);
					mCurrentLevel.RunningTime = 0;
					Globals.Sounds.Play(Sounds.Event.Level_Start);

					mGameState = GameState.BallOnShuttle;
				}
				else
				{
					mGameState = GameState.GameOver;
				}
			}

			// Handle level  completed
			if (mCurrentLevel.LevelFinished() && mGameState != GameState.LevelFinished && mGameState != GameState.PointsCountdown && mGameState != GameState.GameOver)
			{
				mGameState = GameState.PointsCountdown;
			}

			//Update ball
			ArrayList tBallsLost = new ArrayList();
			// Lost balls are gathered here and removed after the loop, since removing items from
			// an ArrayList while iterating over it throws.
			foreach(Ball ball in mBalls)
			{
				if (ball.update(elapsedSeconds, mShuttle, mCurrentLevel, mGameState, ref mPoints) == GameState.BallHitGround)
				{
					// Losing the last ball in play costs a spare; while others are still in play, a
					// lost ball is removed without any penalty.
					if (mBalls.Count - tBallsLost.Count == 1)
					{
						// If it was the last ball
						mBallsTillDeath--;
					
						if (mBallsTillDeath == 0)
						{
							Globals.Sounds.Play(Sounds.Event.Game_Over);
							mGameState = GameState.PointsCountdown;
						}
						else
						{
							Globals.Sounds.Play(Sounds.Event.Ball_Lost);
							mGameState = GameState.BallOnShuttle;
						}
					}
					else
					{
						// One ball lost but others down
						tBallsLost.Add(ball);
					}
				}
			}

			// Remove lost balls
			foreach(Ball ball in tBallsLost)
			{
				//Disable light
				Gl.glDisable(Gl.GL_LIGHT0 + mBalls.Count - 1);

				//Remove from balls
				mBalls.Remove(ball);
			}

			// The paddle follows the mouse only while play is active; it stays frozen during the
			// countdown and at game over.
			if (mGameState == GameState.BallInAir || mGameState == GameState.BallOnShuttle)
			{
				mShuttle.update(elapsedSeconds);
			}

			mCurrentLevel.UpdatePowerUps(elapsedSeconds, mBalls, mShuttle, mPowerupManager);
			mPowerupManager.Update(elapsedSeconds, mBalls);
			ParticleSystemManager.Instance.Update(elapsedSeconds);
			
			// Handle numpad keys
			if ((bool)mKeys[Keys.Q])
			{
				mYpos+=1.0f;
			}
			if ((bool)mKeys[Keys.E])
			{
				mYpos-=1.0f;
			}
			if ((bool)mKeys[Keys.W])
			{
				mXpos-=(float)Math.Sin(mHeading*Math.PI/180.0)* 0.5f;
				mZpos-=(float)Math.Cos(mHeading*Math.PI/180.0)* 0.5f;
			}
			if ((bool)mKeys[Keys.S])
			{
				mXpos+=(float)Math.Sin(mHeading*Math.PI/180.0)* 0.5f;
				mZpos+=(float)Math.Cos(mHeading*Math.PI/180.0)* 0.5f;
			}
			if ((bool)mKeys[Keys.NumPad4])
			{
				mHeading+=1.0f;
			}
			if ((bool)mKeys[Keys.NumPad6])
			{
				mHeading-=1.0f;
			}
			if ((bool)mKeys[Keys.NumPad8])
			{
				mLookupdown -= 1.0f;
			}
			if ((bool)mKeys[Keys.NumPad2])
			{
				mLookupdown += 1.0f;
			}

			// Arrow keys tilt the ball gravity by 0.5 on each axis; letting go sets it back to
			// zero on the next frame.
			if ((bool)mKeys[Keys.Down])
			{
				Ball.gravity.y = -0.5f;
			}
			else if ((bool)mKeys[Keys.Up])
			{
				Ball.gravity.y = 0.5f;
			}
			else
			{
				Ball.gravity.y = 0.0f;
			}

			if ((bool)mKeys[Keys.Right])
			{
				Ball.gravity.x = 0.5f;
			}
			else if ((bool)mKeys[Keys.Left])
			{
				Ball.gravity.x = -0.5f;
			}
			else
			{
				Ball.gravity.x = 0.0f;
			}

			// F2 restarts the game for as long as it is held, so Restart runs on every frame it
			// stays down.
			if ((bool)mKeys[Keys.F2])
			{
				Restart();
			}
		}

		/// <summary>
		/// Ball light positions are set before anything is drawn, so every object this frame is lit
		/// from where the balls are now.
		/// </summary>
		public void GameRender()
		{
			Gl.glClear (Gl.GL_COLOR_BUFFER_BIT | Gl.GL_DEPTH_BUFFER_BIT);			// Clear Screen And Depth Buffer

			//Lightsource transform according to Ball position
			int tBallCount = 0;
			foreach (Ball ball in mBalls)
			{
				Gl.glLightfv(
					Gl.GL_LIGHT0 + tBallCount,				
					Gl.GL_POSITION,
					new float[]
					{
						ball.Position.x,	// x
						ball.Position.y,	// y
						ball.Position.z + 40,	// z
						1.0f 	// directional or positional light
					}
					);
				tBallCount ++;
			}

			mSidePanel.render(
				mFramesLastSecond, 
				mBallsTillDeath, 
				mPoints, 
				TimeSpan.FromSeconds(mCurrentLevel.RunningTime),
				Path.GetFileNameWithoutExtension(mCurrentLevel.filename),
				Globals.Skins[mCurrentLevel.Skinname]);
			mGameField.render();
			mCurrentLevel.render();
			mShuttle.render();
			foreach(Ball ball in mBalls)
			{
				ball.render();
			}
			mPowerupManager.Render();
			ParticleSystemManager.Instance.Render();

			// The camera transform is applied after drawing, so it only takes effect on the next
			// frame's geometry.
			Gl.glLoadIdentity();
			Gl.glRotatef(mLookupdown, 1.0f, 0.0f, 0.0f);				
			Gl.glRotatef(360.0f-mHeading, 0.0f, 1.0f, 0.0f);

			Gl.glTranslatef(-mXpos, -mYpos, -mZpos);

			// Fps zaehlen
			mFramesThisSecond++;
		}
		
		public void OnMouseMove(int x, int y)
		{
			mShuttle.SetDesiredPos(x);
		}

		public void OnKeyPress(Keys key)
		{
			mKeys[key] = true;
		}

		public void OnKeyRelease(Keys key)
		{
			mKeys[key] = false;
		}

		public void OnMousePress(MouseButtons button)
		{
		}

		public void OnMouseRelease(MouseButtons button)
		{
			if (button == MouseButtons.Left && mGameState == GameState.BallOnShuttle)
			{
				mGameState = GameState.BallInAir;
			}
		}

		public Campaign CurrentCampaign
		{
			set
			{
				// The campaign can only be swapped at game over or while paused, so a level in
				// play is never replaced mid-game.
				if (mGameState == GameState.GameOver || Pause == true)
				{
					mCurrentCampaign = value;
				}
			}
			get
			{
				return mCurrentCampaign;
			}
		}
		
		/// <summary>
		/// Resets score, spare balls, powerups and camera, and starts again from the first level of
		/// the current campaign.
		/// </summary>
		public void Restart()
		{
			mPoints = 0;
			mBallsTillDeath = Globals.BallsOnStart;
			mGameState = GameState.BallOnShuttle;
			mPowerupManager.StopAll(mBalls);
			mLevelFinishBonusHasBeenGiven = false;
			mBallsLeftPointsHaveBeenGiven = false;


			// Restart with first level
			mCurrentLevelNumber = 0;
			mCurrentLevel = mCurrentCampaign[mCurrentLevelNumber];
			mCurrentLevel.InitForRendering();
			mGameField.ChangeSkin(Globals.Skins[mCurrentLevel.Skinname]);
			mCurrentLevel.RunningTime = 0;
			Globals.Sounds.Play(Sounds.Event.Level_Start);

			double tElapsed = Globals.Timer.GetElapsedSeconds;

			mHeading = 0.0f;
			mLookupdown = 0.0f;
			mXpos = 400.0f;
			mYpos = 300.0f;
			mZpos = 400.0f;
		}

		// Counts Points when level is finished
		private void PointsCountdown(double elapsedSeconds)
		{
			// Award level complete bonus first time through
			if (mLevelFinishBonusHasBeenGiven == false)
			{
				// The finish bonus is given only when the level was actually cleared; the same
				// path also runs when the last ball is lost.
				if (mCurrentLevel.LevelFinished())
				{
					mPoints += mCurrentLevel.LevelFinishBonusPoints;
				}
				mLevelFinishBonusHasBeenGiven = true;
				mWaitTime = 1;
			}
			
			// Wait a second before starting movie
			if (mWaitTime > 0)
			{
				mWaitTime -= elapsedSeconds;
				return;
			}
			
			// Countdown time to points
			if (mCurrentLevel.RunningTime > 0)
			{
				// Each frame takes one second off the running time and one point off the score, so
				// a level that ran 90 s costs 90 points over 90 frames.
				mCurrentLevel.RunningTime--;
				mPoints--;
				return;
			}

			// Cleared here so that the next level's countdown pays its bonus again.
			mLevelFinishBonusHasBeenGiven = false;

			//Handle game over, or level complete
			if (mBallsTillDeath == 0)
			{
				mGameState = GameState.GameOver;
				return;
			}
			else
			{
				mGameState = GameState.LevelFinished;
				return;
			}
		}

		// Handles Game Over state
		private void GameOver()
		{
			// Only run this subroutine once by using BallsLeftPointsHaveBeenGiven flag

			if (mBallsLeftPointsHaveBeenGiven == false)
			{
				// Each spare ball left is worth 50 points, so 2 left adds 100.
				mPoints += mBallsTillDeath * 50;
				mBallsTillDeath = 0;
				mBallsLeftPointsHaveBeenGiven = true;
				return;						// Points will not appear in the status bar unless we return and draw one frame
			}
			Pause = true;

			// Release mouse and show high scores
			if (Globals.MainWindowInstance.OGLPanel.CurserCaptured)
			{
				Globals.MainWindowInstance.OGLPanel.FreeCursorFromPanel();
			}

			SubmitScore dialog = new SubmitScore(mPoints, mCurrentCampaign);
			// A modal dialog blocks the game loop until score submission is finished.
			dialog.ShowDialog(Globals.MainWindowInstance);

			// We are done with high scores and are ready for another round of gameplay
			Restart();
			Globals.MainWindowInstance.OGLPanel.ClipCursorToPanel();

			mBallsLeftPointsHaveBeenGiven = false;
			Pause = false;
		}

		/// <summary>
		/// Adds points to the current score
		/// </summary>
		/// <param name="points">Points to add</param>
		public void AddPoints(int points)
		{
			mPoints += points;
		}

		/// <summary>
		/// Sets the current shuttle size
		/// </summary>
		/// <param name="size">The new shuttle size</param>
		public void SetShuttleSize(Shuttle.Size size)
		{
			mShuttle.SetShuttleSize(size);
		}

		/// <summary>
		/// Adds balls to the current balls count
		/// </summary>
		/// <param name="balls">The balls to add</param>
		public void AddBall(int balls)
		{
			mBallsTillDeath += balls;
		}

		/// <summary>
		/// Initializes all variables
		/// </summary>
		private void InitVariables()
		{
			Pause = false;
			mGameState = GameState.BallOnShuttle;
			mBallsTillDeath = Globals.BallsOnStart;
			mPoints = 0;
			mSecondTimer = 0;
			mFramesLastSecond = 0;
			mFramesThisSecond = 0;
			mHeading = 0;
			mLookupdown = 0;
			mXpos = 400;
			mYpos =300;
			mZpos=400;
			mCurrentLevelNumber = 0;
		}
		
	}
}
