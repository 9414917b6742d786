namespace Arkanoid
{
	/// <summary>
	/// SKELETON: a ball
	/// </summary>
	public class Ball
	{
		public static Vector3 gravity;
		public bool IsDestroyerBall = false;
		public bool windAllowed = false;
		public Vector3 Position { get { return new Vector3(); } }
		public Vector3 Direction { get { return new Vector3(); } }
		public Ball() { }
		public Ball(Vector3 direction, Vector3 position) { }
		public GameInstance.GameState update(double elapsedSeconds, Shuttle shuttle, Level level, GameInstance.GameState state, ref int points) { return state; }
		public void render() { }
	}
}
