/*
 * Declares plain settings holders for a particle emitter: two nested classes of public fields with
 * no logic, one for the emitter's launch settings and one for the particles' properties.
 */
namespace Arkanoid.ParticleSystem
{
	/// <summary>
	/// Settings of a general particle emitter (shape, direction, rate, colours, size); GameInit fills them
	/// </summary>
	public class AdvancedEmitter
	{
		/// <summary>
		/// Each enum has one member, so a circle shape and the smoke type are the only values these
		/// fields can hold.
		/// </summary>
		public enum PSEmitterShape { PS_ES_CIRCLE };
		public enum PSType { PS_T_SMOKE };
		public class ParticleSystemInitInfo
		{
			public int numParticles;
			public Vector3 emitterDir, emitterUp, emitterSide;
			public float emitterAngle, emitterRadius, emitterVariance, shootingFrequency, maxLifeTime, maxDistance, particleInitialRotation, forceMagnitude;
			public PSEmitterShape emitterShape;
		}
		public class ParticleSystemProperties
		{
			public PSType type;
			public Vector3 startColor, endColor;
			public bool emitRandomColor;
			public float initialEnergy, textureRotation, diffusionRate, energyLossRate, particleMass, particleWidth, particleHeight;
			public int[] TextureIDs;
		}
	}
}
