namespace Arkanoid.ParticleSystem
{
	/// <summary>
	/// SKELETON
	/// </summary>
	public class ExpandingRingEmitter
	{
		public void spawn(Vector3 center, float lifeTime, float particleSize, float radius, int textureId) { }
	}
}
