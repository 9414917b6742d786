/*
 * Supplies small math helpers: a three-component value struct, a quaternion built from an axis and
 * an angle in degrees, and shared random-number functions.
 */
using System;

namespace Arkanoid
{
	/// <summary>
	/// A point, direction or colour with three components
	/// </summary>
	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}
	}

	public class quat
	{
		public float x;        /**< X-component. */
		public float y;        /**< Y-component. */
		public float z;        /**< Z-component. */
		public float s;        /**< Scalar component (aka basis-component) */ 

		private const double C_PI_OVER_360 = Math.PI / 360;

		public quat()
		{
			x = 0;
			y = 0;
			z = 0;
			s = 0;
		}

		public quat(Vector3 axis, float angle)
		{
			rotation (this, axis, angle);
		}

		public static quat rotation(quat q, Vector3 axis, float angle)
		{
			float tSin;

			// Degrees times π/360 give the half-angle in radians. For example, 180 gives π/2, so s
			// = 0 and x, y, z equal the axis. The result is a unit quaternion only when the axis
			// has unit length.
			angle *= (float)C_PI_OVER_360;
			tSin = (float) Math.Sin (angle);
			q.s = (float)Math.Cos (angle);
			q.x = axis.x * tSin;
			q.y = axis.y * tSin;
			q.z = axis.z * tSin;
			return q;
		}


	}

	public class RandomHelper
	{
		private static Random rand = new Random();
		
		public static float randZero2One()
		{
			return (float) rand.NextDouble();
		}

		public static float randMinusOne2One()
		{
			// Next(200) yields 0 to 199, so results run from -1.00 to 0.99 in steps of 0.01.
			return (rand.Next(200) - 100) / 100f;
		}

		public static float randZero2Pi()
		{
			// Values lie in [0, 2π).
			return (float) (rand.NextDouble() * 2 * Math.PI);
		}
	}
}
