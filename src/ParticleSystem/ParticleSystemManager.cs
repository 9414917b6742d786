namespace Arkanoid.ParticleSystem
{
	/// <summary>
	/// SKELETON
	/// </summary>
	public class ParticleSystemManager
	{
		public static readonly ParticleSystemManager Instance = new ParticleSystemManager();
		public void LoadAllParticleTextureIntoOpenGL() { }
		public int GetOpenGLIndexForParticleTexture(string name) { return -1; }
		public void AddOneTimeParticleSystem(ExpandingRingEmitter system) { }
		public void Update(double elapsedSeconds) { }
		public void Render() { }
	}
}
