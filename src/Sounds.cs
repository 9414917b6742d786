using System;
using Tao.OpenAl;
using System.Collections;
using System.IO;


namespace Arkanoid
{
	/// <summary>
	/// Manages and plays the sound
	/// </summary>
	public class Sounds
	{
        /// <summary>
        /// Returns a string-array of all the sound names
        /// </summary>
        /// <returns>Returns a string-array of all the sound names</returns>
        public string[] GetAllSoundNames()
        {
            // One extra slot for the "None" entry.
            ArrayList soundNames = new ArrayList(buffers.Keys.Count + 1);
            soundNames.Add("None");

            foreach (string key in buffers.Keys)
            {
                soundNames.Add(key);
            }

            // "None" is sorted along with the sound names, so it is not guaranteed to come first.
            soundNames.Sort();

            return (string[]) soundNames.ToArray(typeof(string));
        }

        /// <summary>
        /// Type of the events
        /// </summary>
        public enum Event : int
        {
            /// <summary>
            /// No event
            /// </summary>
            None = 0,

            /// <summary>
            /// The starting jingle
            /// </summary>
            Level_Start = 1,

            /// <summary>
            /// Jingle when the player lost all balls
            /// </summary>
            Game_Over = 2,

            /// <summary>
            /// Sound when a ball drops out of the game field
            /// </summary>
            Ball_Lost = 3,

            /// <summary>
            /// Sound when a ball bounces of the wall
            /// </summary>
            Bounce_Wall = 4,

            /// <summary>
            /// Sound when a ball bounces off the shuttle
            /// </summary>
            Bounce_Shuttle = 5,

            /// <summary>
            /// Sound when the player grabs a power up
            /// </summary>
            Collect_Powerup = 6,
        };
		
        /// <summary>
        /// String representations of the events
        /// </summary>
        public readonly string[] EventName = new string[] { 
            "None", 
            "level_start", 
            "game_over", 
            "ball_lost", 
            "metal_bounce5", 
            "metal_bounce4", 
		    "collect_powerup1"};

		/// <summary>
		/// Hashtable with the buffers for fast playback; Has to be loaded when the class is constructed
		/// </summary>
		private Hashtable buffers = new Hashtable();

		/// <summary>
		/// List with the audio sources
		/// </summary>
		private ArrayList sources = new ArrayList();

        /// <summary>
        /// Default constructor
        /// </summary>
		public	Sounds() 	
		{
			// The listener sits at the origin; sources are placed on the x axis between -1 and 1
			// (see Play).
			Al.alListener3f(Al.AL_POSITION    , 0, 0, 0);	// player is in the center of field
			Al.alListener3f(Al.AL_VELOCITY    , 0.0f, 0.0f, 0.0f);
			Al.alListenerfv(Al.AL_ORIENTATION , new float[] {
				0, 0, -1, // view direction of the viewer in (at , up)
				0, 1, 0   // -> looking to the field along the z-Axis; vertical is up
				});

			// The starting master volume comes from the configuration.
			Al.alListenerf(Al.AL_GAIN, Globals.Config.Volume);

			// Load sound effects
			LoadFromBaseDirectory();
		}
		
        /// <summary>
        /// Specifies the amount of volume for the sounds (changes will take effect after the next Play)
        /// </summary>
        /// <param name="volume">Amount of volume (0.0f = mute, 1.0f = normal volume, >1.0f louder than normal)</param>
		public	void	SetVolume(float volume) 	
		{
			// Listener gain scales every source, on top of each source's fixed 0.7.
			Al.alListenerf(Al.AL_GAIN, volume);
		}

        /// <summary>
        /// Plays a sound with its default panning (position)
        /// </summary>
        /// <param name="eventName">Sound to be played</param>
		public void Play(Event eventName) 
		{
			this.Play(eventName, 0);
		}

        /// <summary>
        /// Plays a sound with its specific panning
        /// </summary>
        /// <param name="eventName">Sound to be played</param>
        /// <param name="panning">Value for simulating the panning [ -1000 / 0 / 1000]</param>
		public void Play(Event eventName, int panning) 
		{
			// EventName is indexed by the enum value, so its order must match Event.
			if (eventName == Event.None) return;

			Play(this.EventName[(int)eventName], panning);
		}

        /// <summary>
        /// Plays a sound
        /// </summary>
        /// <param name="soundName">Sound to be played</param>
		public void Play(string soundName) 
		{
			this.Play(soundName, 0);
		}
		
        /// <summary>
        /// Plays a sound with its specific panning
        /// </summary>
        /// <param name="soundName">Sound to be played</param>
        /// <param name="panning">Value for simulating the panning [ -1000 / 0 / 1000]</param>
		public void Play(string soundName, int panning)
		{
			// find an available source
			int source = -1;

			// Any source that is not playing is reused, including paused or stopped ones.
			foreach (int sid in  sources)
			{
				int playState;
				Al.alGetSourcei(sid, Al.AL_SOURCE_STATE, out playState);
				if (playState != Al.AL_PLAYING)
				{
					source = sid;
					break;
				}
			}
					
			// if none is available create a new one
			if (source == -1)
			{
				// A new source is made only when all existing ones are busy. If creation fails,
				// the sound is skipped without an error.
				Al.alGenSources(1, out source);
				if (Al.alGetError() != Al.AL_NO_ERROR)
				{
					return;
				}
				// The pool only grows; sources are never deleted here.
				sources.Add(source);
			}

			// get buffer; "None" and a name without a sound file have none, and play nothing
			if (!this.buffers.Contains(soundName))
			{
				// A source created above stays in the pool for later use even when nothing is
				// played.
				return;
			}
			int buffer = (int) this.buffers[soundName];


			//set source settings
			Al.alSourcei(source, Al.AL_BUFFER, buffer);
			Al.alSourcef(source, Al.AL_PITCH, 1);
			// Every sound uses the same fixed gain; overall loudness comes from the listener gain.
			Al.alSourcef(source, Al.AL_GAIN, 0.7f);
			Al.alSourcei(source, Al.AL_LOOPING, 0);
			// Scales panning from -1000..1000 down to -1..1 on the x axis.
			Al.alSource3f(source, Al.AL_POSITION, panning * 0.001f, 0, 0);//-1 to 1
			Al.alSource3f(source, Al.AL_VELOCITY, 0, 0, 0);
				
			// check errors
			int err = Al.alGetError(); 
			// alGetError reports any error raised since its last call, so a failure in any setting
			// above throws here.
			if (err != Al.AL_NO_ERROR)
			{
				throw new SoundException("Error applying settings for source.");
			}

			// Playback is not looped (AL_LOOPING 0), so the source stops by itself and can be
			// reused.
			Al.alSourcePlay(source);
		}
			
		
        /// <summary>
        /// Specialiced sound exception
        /// </summary>
		public	class SoundException : ApplicationException
        {
            /// <summary>
            /// Exception is always thrown, when sounds are badly initialized
            /// </summary>
            /// <param name="str">Message of the exception</param>
			public	SoundException(string str)
                : base(str)
			{
			}
		}

		/// <summary>
		/// Loads all the sound files from the sound directory
		/// </summary>
		private	void	LoadFromBaseDirectory() 	
		{
			try 
			{
				// Only .wav files are loaded. Their lower-cased names without extension become the
				// keys that EventName refers to.
				string[] files = Directory.GetFiles(Globals.SoundBasePath, "*.wav");

				foreach (string filename in  files)
				{
					// create a sound buffer for every file
					int buffer;
					Al.alGenBuffers(1, out buffer);
					// The exception thrown here is wrapped by the catch below.
					if (Al.alGetError() != Al.AL_NO_ERROR)
					{
						throw new SoundException("");
					}
					int format; 
					IntPtr rawsound; 
					float frequency; 
					int size;

					rawsound = Alut.alutLoadMemoryFromFile(filename, out format, out size, out frequency);
					
					if (rawsound == IntPtr.Zero)
					{
						throw new SoundException(Path.GetFileNameWithoutExtension(filename).ToLower() + " could not be loaded!");
					}
					
					// The sample data must be handed to alBufferData before the memory is freed on
					// the next line.
					Al.alBufferData(buffer, format, rawsound, size, (int) frequency); // writes memory to buffers
					System.Runtime.InteropServices.Marshal.FreeHGlobal(rawsound);// clears temporary memory

					// Hashtable.Add throws on a duplicate name, which the catch turns into a
					// SoundException.
					this.buffers.Add(Path.GetFileNameWithoutExtension(filename).ToLower(), buffer);
				}
			} 
			catch (Exception e) 
			{
				// Every failure, including a missing sound folder, surfaces as a SoundException
				// that keeps only the original message.
				throw new SoundException("Sound Exception in Constructor of Sound \n" + e.Message);
			}
		}

        /// <summary>
        /// Returns the error string for a specific error code
        /// </summary>
        /// <param name="err">Error code</param>
        /// <returns>Error message</returns>
		private	string	GetALErrorString(int err) 	
		{
			switch(err)
			{
				case Al.AL_NO_ERROR:
					return "AL_NO_ERROR";
					
				case Al.AL_INVALID_NAME:
					return "AL_INVALID_NAME";
					
				case Al.AL_INVALID_ENUM:
					return "AL_INVALID_ENUM";
					
				case Al.AL_INVALID_VALUE:
					return "AL_INVALID_VALUE";
					
				case Al.AL_INVALID_OPERATION:
					return "AL_INVALID_OPERATION";
					
				case Al.AL_OUT_OF_MEMORY:
					return "AL_OUT_OF_MEMORY";
			}
			
			// Codes not listed here give an empty string.
			return "";
		}

	}
}
