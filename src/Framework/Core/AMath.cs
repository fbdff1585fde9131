/*
 * Static math helpers: bit constants, clamping, random numbers with inclusive bounds, a weighted
 * lottery, linear mapping and thin vector wrappers.
 */
using UnityEngine;

namespace Client.Framework.Core
{
	public class AMath
	{	
		public const int BIT0 = ( 1 << 0 );
		public const int BIT1 = ( 1 << 1 );
		public const int BIT2 = ( 1 << 2 );
		public const int BIT3 = ( 1 << 3 );
		public const int BIT4 = ( 1 << 4 );
		public const int BIT5 = ( 1 << 5 );
		public const int BIT6 = ( 1 << 6 );
		public const int BIT7 = ( 1 << 7 );
		public const int BIT8 = ( 1 << 8 );
		public const int BIT9 = ( 1 << 9 );
		public const int BIT10 = ( 1 << 10 );
		public const int BIT11 = ( 1 << 11 );
		public const int BIT12 = ( 1 << 12 );
		public const int BIT13 = ( 1 << 13 );
		public const int BIT14 = ( 1 << 14 );
		public const int BIT15 = ( 1 << 15 );
		public const int BIT16 = ( 1 << 16 );
		public const int BIT17 = ( 1 << 17 );
		public const int BIT18 = ( 1 << 18 );
		public const int BIT19 = ( 1 << 19 );
		public const int BIT20 = ( 1 << 20 );
		public const int BIT21 = ( 1 << 21 );
		public const int BIT22 = ( 1 << 22 );
		public const int BIT23 = ( 1 << 23 );
		public const int BIT24 = ( 1 << 24 );
		public const int BIT25 = ( 1 << 25 );
		public const int BIT26 = ( 1 << 26 );
		public const int BIT27 = ( 1 << 27 );
		public const int BIT28 = ( 1 << 28 );
		public const int BIT29 = ( 1 << 29 );
		public const int BIT30 = ( 1 << 30 );
		/// <summary>
		/// Shifting into the sign bit makes this value negative.
		/// </summary>
		public const int BIT31 = ( 1 << 31 );
		public const int BIT32 = ( 1 );

		public static int Range(int min, int value, int max) { return (int)Range((float)min, (float)value, (float)max); }
		/// <summary>
		/// Clamps value into [min, max]; the int overload converts through float.
		/// </summary>
		public static float Range(float min, float value, float max) { return Mathf.Max(min, Mathf.Min(max, value)); }

		public static void Srand() { UnityEngine.Random.seed = (int)System.DateTime.Now.Ticks; }
		/// <summary>
		/// Adds 1 to max because Random.Range excludes the upper bound for ints, so both bounds can
		/// be returned.
		/// </summary>
		public static int Rand(int min, int max) { return Random.Range(min, max + 1); }

		/// <summary>
		/// Draws an integer in scaled units and divides back: FRand(0.5, 1.5) calls Range(500,
		/// 1501), giving 0.500 to 1.500 in steps of 0.001.
		/// </summary>
		public static float FRand(float min, float max, int per = 1000) { int result = Random.Range((int)Mathf.Floor(min * per), (int)Mathf.Floor(max * per) + 1); return (float)result / per; }

		/// <summary>
		/// Returns an index with probability in proportion to its weight. With {1, 3} the sum is 4
		/// and rand is 0..3: 0 gives index 0, while 1, 2 or 3 drop below zero only after the second
		/// weight, giving index 1. An empty array never enters the loop and yields -1.
		/// </summary>
		public static int Lots(int[] lots)
		{
			int sum = 0;
			foreach (int odds in lots) {
				sum += odds;
			}

			int rand = Rand(0, sum-1);
			for (int i = 0; i < lots.Length; ++i) {
				rand -= lots[i];
				if (rand < 0) {
					return i;
				}
			}

			return -1;
		}

		public static float Liner(float x, float x0, float x1, float y0, float y1)
		{
			// Maps x onto the line through (x0, y0) and (x1, y1), extrapolating outside the range;
			// x = 5 mapped from 0..10 onto 0..100 gives 50.
			return (y1 - y0) / (x1 - x0) * (x - x0) + y0;
		}

		public static void Vector3Normalize(ref Vector3 vec)
		{
			vec.Normalize();
		}

		public static float Vector3Length(Vector3 vec)
		{
			return vec.magnitude;
		}

		public static float Vector3Distance(Vector3 src, Vector3 dist)
		{
			return Vector3.Distance(src, dist);
		}

		public static Vector2 Vector2Diff(Vector2 goal, Vector2 start)
		{
			return new Vector2(goal.x - start.x, goal.y - start.y);
		}

		public static float Vector2Length(Vector2 vec)
		{
			return vec.magnitude;
		}

	}

}
