namespace Arkanoid
{
	/// <summary>
	/// SKELETON: the paddle
	/// </summary>
	public class Shuttle
	{
		public enum Size { medium, large };
		/// <summary>Width, height and depth</summary>
		public float[] mShuttleSize = new float[] { 80, 15, 20 };
		public Vector3 Position { get { return new Vector3(300, 0, 50); } }
		public void SetShuttleSize(Size size) { }
		public void SetDesiredPos(int x) { }
		public void update(double elapsedSeconds) { }
		public void render() { }
	}
}
