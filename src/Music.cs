using Tao.OpenAl;

namespace Arkanoid
{
	/// <summary>
	/// Background music: MusicBasePath/music.wav played in a loop
	/// </summary>
	public class Music
	{
		/// <summary>
		/// OpenAL source holding the music (stays 0 without an audio device, so nothing plays)
		/// </summary>
		private int mSource = 0;

		/// <summary>
		/// Loads the music; OpenAL must have been opened (alutInit) before
		/// </summary>
		public Music()
		{
			int buffer = Alut.alutCreateBufferFromFile(Globals.MusicBasePath + "music.wav");
			Al.alGenSources(1, out mSource);
			Al.alSourcei(mSource, Al.AL_BUFFER, buffer);
			Al.alSourcei(mSource, Al.AL_LOOPING, Al.AL_TRUE);
		}

		/// <summary>
		/// Plays the music from the start, looping until Stop
		/// </summary>
		public void Play()
		{
			Al.alSourcePlay(mSource);
		}

		public void Stop()
		{
			Al.alSourceStop(mSource);
		}
	}
}
