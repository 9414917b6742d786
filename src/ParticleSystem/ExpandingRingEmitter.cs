using System;
using Tao.OpenGl;

namespace Arkanoid.ParticleSystem
{
	/// <summary>
	/// A ring of particles in the x-y plane that grows from its centre and fades out
	/// </summary>
	public class ExpandingRingEmitter
	{
		private Vector3 mCenter;
		private float mLifeTime;
		private float mParticleSize;
		private float mRadius;
		private int mTextureId;
		private float mAge = 0;
		/// <summary>
		/// Angle of each particle on the ring
		/// </summary>
		private float[] mAngles;

		/// <summary>
		/// Starts the ring
		/// </summary>
		/// <param name="lifeTime">Seconds until the ring has reached its radius and faded out</param>
		/// <param name="particleSize">Edge of a particle in field units</param>
		/// <param name="radius">Final radius in field units; the ring has one particle per unit of it</param>
		/// <param name="textureId">OpenGL index of the particle texture</param>
		public void spawn(Vector3 center, float lifeTime, float particleSize, float radius, int textureId)
		{
			mCenter = center;
			mLifeTime = lifeTime;
			mParticleSize = particleSize;
			mRadius = radius;
			mTextureId = textureId;
			mAngles = new float[(int) radius];
			for (int i = 0; i < mAngles.Length; i++)
			{
				mAngles[i] = RandomHelper.randZero2Pi();
			}
		}

		/// <summary>
		/// Ages the ring
		/// </summary>
		/// <returns>False once the ring is over</returns>
		public bool Update(double elapsedSeconds)
		{
			mAge += (float) elapsedSeconds;
			return mAge < mLifeTime;
		}

		/// <summary>
		/// Draws the particles as quads facing +z; the ring slows down as it grows
		/// </summary>
		public void Render()
		{
			float t = Math.Min(mAge / mLifeTime, 1);
			float r = mRadius * t * (2 - t);
			float h = mParticleSize / 2;
			Gl.glBindTexture(Gl.GL_TEXTURE_2D, mTextureId);
			Gl.glColor4f(1, 1, 1, 1 - t);
			Gl.glBegin(Gl.GL_QUADS);
			foreach (float angle in mAngles)
			{
				float x = mCenter.x + r * (float) Math.Cos(angle);
				float y = mCenter.y + r * (float) Math.Sin(angle);
				Gl.glTexCoord2f(0, 0);
				Gl.glVertex3f(x - h, y - h, mCenter.z);
				Gl.glTexCoord2f(1, 0);
				Gl.glVertex3f(x + h, y - h, mCenter.z);
				Gl.glTexCoord2f(1, 1);
				Gl.glVertex3f(x + h, y + h, mCenter.z);
				Gl.glTexCoord2f(0, 1);
				Gl.glVertex3f(x - h, y + h, mCenter.z);
			}
			Gl.glEnd();
		}
	}
}
