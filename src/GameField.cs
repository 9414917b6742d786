namespace Arkanoid
{
	/// <summary>
	/// SKELETON: the playfield
	/// </summary>
	public class GameField
	{
		public GameField(Skin skin) { }
		public void ChangeSkin(Skin skin) { }
		public void render() { }
	}
}
