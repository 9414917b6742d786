namespace Arkanoid
{
	/// <summary>
	/// SKELETON: music
	/// </summary>
	public class Music
	{
		public void Play() { }
		public void Stop() { }
	}
}
