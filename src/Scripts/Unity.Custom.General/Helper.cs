/*
 * Static math and randomness helpers. The random functions build a new System.Random on each call,
 * seeded from a fresh GUID. The angle helpers work on the ground plane, mapping world x/z to 2D
 * x/y, with 0 radians pointing along +y.
 */
using System;
using System.Linq;
using UnityEngine;

namespace Unity.Custom.General
{
	public static class Helper
	{

        /// <summary>
        /// Integer division sets the odds: change 25 gives Range(0, 4), a 1 in 4 chance, while
        /// change 30 gives Range(0, 3), a 1 in 3 chance.
        /// </summary>
        public static bool PercentageChance(int change)
        {
            return UnityEngine.Random.Range(0, 100 / change) == 0;
        }
			
		public static double RandomNormal()
		{  
		    // Each call gets its own GUID-based seed rather than one derived from the clock;
		    // returns a uniform value in [0, 1).
		    var r = new System.Random(System.BitConverter.ToInt32(Guid.NewGuid().ToByteArray(), 0));                                    
		    return r.NextDouble();
		}

        public static int RandomInt(int min, int max)
        {
            var r = new System.Random(System.BitConverter.ToInt32(Guid.NewGuid().ToByteArray(), 0));                                    
            return r.Next(min, max);
        }

        public static double GaussianRandom()
        {
            var r = new System.Random(System.BitConverter.ToInt32(Guid.NewGuid().ToByteArray(), 0));

            // Mixes one random int through three rounds of shift-xor (13, 17, 5), summing each
            // round's before-plus-after value scaled by 1/long.MaxValue; GaussianRandomNormalised
            // divides the sum by 3.
            long hold = r.Next();
            const double toFloat = 1.0/long.MaxValue;
            double finalvalue = 0;
            for (int i=0; i<3; ++i) {
                long hold2 = hold;
                hold ^= (hold << 13);
                hold ^= (hold >> 17);
                hold ^= (hold << 5);
                long add = (hold2 + hold);
                finalvalue += add*toFloat;
            }
            return finalvalue;
        }

        public static float AddGaussianRandomness (float x, float maxVariant)
        {
	    	return x + GaussianRandomNormalised () * maxVariant;
        }

        /// <summary>
        /// A magnitude in [0, 1) gets a random sign, so the result lies between x - maxVariant and
        /// x + maxVariant; for example, x 10, maxVariant 2 and a negated noise of 0.5 give 9.
        /// </summary>
        public static float AddLinearRandomness (float x, float maxVariant)
        {
	        float noise = (float)RandomNormal ();
	        if (RandomInt (0, 2) == 0) {
		        noise = -noise;
	        }
	        return x + noise * maxVariant;
        }

        public static float GaussianRandomNormalised ()
        {
            return (float)GaussianRandom () / 3;
        }

		public static Vector2 ConvertPositionTo2D(Vector3 position){
			return new Vector2 (position.x, position.z);
		}

		/// <summary>
		/// Returns the largest absolute per-axis difference, not the straight-line distance: (1,
		/// -5, 2) against the origin gives 5.
		/// </summary>
		public static float GetDistance(Vector3 pos1, Vector3 pos2){
			float retV, rx, ry, rz;
			Vector3 result = pos1 - pos2;

			rx = result.x;
			if (rx < 0)
				rx = -rx;

			ry = result.y;
			if (ry < 0)
				ry = -ry;

			rz = result.z;
			if (rz < 0)
				rz = -rz;

			retV = rx;
			if (ry > retV)
				retV = ry;

			if (rz > retV)
				retV = rz;

			return retV;
		}

		public static Vector2 CalculateDirectionVectorFromRotation(float rotation, float distance){
			//First get a direction vector from the rotation of the obsticle
			Vector2 direction = new Vector2 ((float)Math.Sin(rotation), (float)Math.Cos(rotation));
			//Multiply with distance, so the far point of the cone is far enough away
			direction = distance * direction;
			return direction;
		}

		public static float CalculateRotationFromDirectionVector(Vector2 direction){
			return (float)Math.Atan2(direction.x, direction.y);
		}

		/// <summary>
		/// Returns degrees, with 0 facing +z and 90 facing +x, matching Unity's y rotation; a
		/// target straight along +x gives Atan2(1, 0), which is 90.
		/// </summary>
		public static float CalculateYAngleToFace(Vector3 obj, Vector3 target)
		{
			Vector3 targetNormalized = (target - obj);
			targetNormalized.Normalize ();
			return CalculateRotationFromDirectionVector (new Vector2 (targetNormalized.x, targetNormalized.z)) * Mathf.Rad2Deg;
		}

        /// <summary>
        /// Loops until the angle lies in [-PI, PI], so 7 radians becomes about 0.72.
        /// </summary>
        public static float WrapAngle(float radians)
        {
            while (radians < -Mathf.PI)
            {
                radians += Mathf.PI * 2;
            }

            while (radians > Mathf.PI)
            {
                radians -= Mathf.PI * 2;
            }

            return radians;
        }

		public static float ConvertToRadians(double angle)
		{
		    return (float)((Math.PI / 180) * angle);
		}

		/// <summary>
		/// Applies at most one 2*PI correction, so it only normalises angles no more than one turn
		/// outside [-PI, PI].
		/// </summary>
		public static float WrapRadians(float angle)
		{
			float radAngle = angle;
			if (radAngle > System.Math.PI)
			{
				radAngle = radAngle - UnityEngine.Mathf.PI * 2;
			}

			if (radAngle < -System.Math.PI)
			{
				radAngle = radAngle + UnityEngine.Mathf.PI * 2;
			}

			return radAngle;
		}

		/// <summary>
		/// Takes degrees and wraps the difference, so angles near 0/360 compare correctly: current
		/// 350, desired 10 and fieldOfView 60 give 20, inside the 30-degree half view.
		/// </summary>
		public static bool IsWithinFieldOfView(float currentAngle, float desiredAngle, float fieldOfView){
			bool inSight = false;
			float view = ConvertToRadians (fieldOfView)/2;
			float desiredRad = ConvertToRadians (desiredAngle);
			float currentRad = ConvertToRadians (currentAngle);

            float diffRad = desiredRad - currentRad;
            diffRad = WrapAngle(diffRad);
            if (diffRad > -view && diffRad < view)
            {
                inSight = true;
            }
			return inSight;
		}

	}
}
