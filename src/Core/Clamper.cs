/*
 * Keeps a float inside a lower and upper bound: the Current setter clamps every write, and Set,
 * the constructor and subtraction all go through it.
 */
using System;
using UnityEngine;

namespace RENRELOR
{
	/// <summary>
	/// A value kept within Min..Max.
	/// </summary>
	[Serializable]
	public class Clamper
	{
		[SerializeField] float min;
		[SerializeField] float current;
		[SerializeField] float max;

		public Clamper()
		{
		}

		public Clamper(float min, float current, float max)
		{
			Set(min, current, max);
		}

		#region Properties
		public float Min
		{
			get
			{
				return min;
			}
		}

		public float Max
		{
			get
			{
				return max;
			}
		}

		public float Current
		{
			get
			{
				return current;
			}
			set
			{
				current = Math.Min(Math.Max(value, min), max);
			}
		}

		/// <summary> Where Current stands between Min (0) and Max (1). </summary>
		public float Percent
		{
			get
			{
				return max > min ? (current - min) / (max - min) : 0f;
			}
		}

		public bool Minimum
		{
			get
			{
				return current <= min;
			}
		}
		#endregion

		public void Set(float min, float current, float max)
		{
			this.min = min;
			this.max = max;
			// Min and max are stored before Current is assigned, so the clamp uses the new range;
			// e.g. Set(0, 15, 10) keeps 10.
			Current = current;
		}

		/// <summary> Current back to Max. </summary>
		public void Refresh()
		{
			current = max;
		}

		public Clamper Clone()
		{
			return new Clamper(min, current, max);
		}

		public static Clamper operator -(Clamper c, float value)
		{
			// Builds a new Clamper and leaves c unchanged; e.g. (0, 3, 10) minus 5 clamps to
			// Current 0.
			return new Clamper(c.min, c.current - value, c.max);
		}
	}
}
