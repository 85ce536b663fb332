/*
 * Small helpers for the rest of the namespace. They read message parameters by type, read server
 * dictionaries leniently, reach services in StaticContainer by StaticType, and subscribe or
 * unsubscribe to a registered sender. They also pick a random element and measure a signed angle.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace RENRELOR
{
	public static class ExtensionMethods
	{
		private static readonly System.Random random = new System.Random();

		#region Parameters
		/// <summary>
		/// The index-th parameter of type T, told apart by type and not by position. Default when
		/// there is none.
		/// </summary>
		public static T Get<T>(this object[] parameters, int index)
		{
			if (parameters == null)
			{
				return default(T);
			}

			for (int i = 0; i < parameters.Length; i++)
			{
				// The index only counts down on values of type T, and nulls never match; e.g. with
				// {"a", 3, 7}, Get<int>(1) skips the string and returns 7.
				if (parameters[i] is T && index-- == 0)
				{
					return (T) parameters[i];
				}
			}

			return default(T);
		}

		public static T ExtractOrDefault<T>(this Dictionary<string, object> dict, string key, T defaultValue)
		{
			object value;

			if (dict == null || !dict.TryGetValue(key, out value) || value == null)
			{
				return defaultValue;
			}

			if (value is T)
			{
				return (T) value;
			}

			try
			{
				// A value of another type is converted with the invariant culture, e.g. a stored
				// long 5 read as int gives 5; a failed conversion returns defaultValue.
				return (T) Convert.ChangeType(value, typeof(T), System.Globalization.CultureInfo.InvariantCulture);
			}
			catch (Exception)
			{
				return defaultValue;
			}
		}
		#endregion

		#region Services
		public static ISubscriber Instance(this StaticType type)
		{
			return StaticContainer.Get<ISubscriber>(type);
		}

		public static T Instance<T>(this StaticType type)
		{
			return StaticContainer.Get<T>(type);
		}

		public static void AddSubscriber(this StaticType type, ISubscriber subscriber)
		{
			ISender sender = StaticContainer.Get<ISender>(type);

			// Nothing happens when no sender is registered under that type.
			if (sender != null)
			{
				sender.AddSubscriber(subscriber);
			}
		}

		public static void RemoveSubscriber(this StaticType type, ISubscriber subscriber)
		{
			ISender sender = StaticContainer.Get<ISender>(type);

			if (sender != null)
			{
				sender.RemoveSubscriber(subscriber);
			}
		}
		#endregion

		#region Common
		public static T GetRandom<T>(this T[] array)
		{
			// An empty array makes Next(0) return 0, and indexing then throws.
			return array[random.Next(array.Length)];
		}

		/// <summary>
		/// The angle from v1 to v2 around n, in degrees, negative when turning the other way.
		/// </summary>
		public static float AngleSigned(this Vector3 v1, Vector3 v2, Vector3 n)
		{
			float crossX = v1.y * v2.z - v1.z * v2.y;
			float crossY = v1.z * v2.x - v1.x * v2.z;
			float crossZ = v1.x * v2.y - v1.y * v2.x;
			// Sin is the cross product projected on n, and cos is the dot product; Atan2 of the
			// pair gives the angle. E.g. v1 (1,0,0), v2 (0,1,0), n (0,0,1) gives 90, and n
			// (0,0,-1) gives -90.
			double sin = n.x * crossX + n.y * crossY + n.z * crossZ;
			double cos = v1.x * v2.x + v1.y * v2.y + v1.z * v2.z;

			return (float) (Math.Atan2(sin, cos) * 180.0 / Math.PI);
		}

		public static bool IsNullOrEmpty(this string s)
		{
			return string.IsNullOrEmpty(s);
		}

		public static string Translate(this string key)
		{
			return PSYGUI.Localize(key);
		}
		#endregion
	}
}
