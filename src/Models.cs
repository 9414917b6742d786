namespace Arkanoid
{
	/// <summary>
	/// SKELETON: models
	/// </summary>
	public class Models
	{
		public enum Model { PU_DestroyerBall, PU_Money };
		public void LoadIntoOpenGL() { }
		public void Render(Model model) { }
	}
}
