/*
 * Logging helpers over Debug.Log: ColoredDebug ignores context and color, and PSYDebug prefixes
 * the source in brackets.
 */
using UnityEngine;

namespace RENRELOR
{
	public static class ColoredDebug
	{
		public static void Log(string message, Object context, Color color)
		{
			Debug.Log(message);
		}
	}

	public static class PSYDebug
	{
		public enum Source
		{
			Temp
		}

		public static void Log(Source source, string format, params object[] args)
		{
			Debug.Log("[" + source + "] " + string.Format(format, args));
		}
	}
}
