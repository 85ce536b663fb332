// Stand-in for the Unity engine (UnityEngine): the frame loop the host steps, coroutines, time, debug output and host-set input.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	#region Player loop

	public static class PlayerLoop
	{
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();

		/// <summary>
		/// One frame: time advances by deltaTime, then Start for each behaviour not yet started, Update,
		/// coroutines, LateUpdate. So a WaitForSeconds(s) begun before the call is over after s / deltaTime steps.
		/// </summary>
		public static void Step(float deltaTime = 1f / 60f)
		{
			Time.deltaTime = deltaTime;
			Time.now += deltaTime;
			Time.frameCount++;
			var frame = behaviours.ToArray();
			foreach (var b in frame)
			{
				if (!b.started && b.awoken && b.isActiveAndEnabled && !b.destroyed)
				{
					b.started = true;
					Messages.Send(b, "Start");
				}
			}
			Send(frame, "Update");
			foreach (var c in coroutines.ToArray())
			{
				if (c.Ready())
					c.Advance();
			}
			coroutines.RemoveAll(c => c.done);
			Send(frame, "LateUpdate");
		}

		private static void Send(MonoBehaviour[] frame, string message)
		{
			foreach (var b in frame)
			{
				if (b.started && b.isActiveAndEnabled && !b.destroyed)
					Messages.Send(b, message);
			}
		}

		public static void Reset()
		{
			foreach (var go in GameObject.live.ToArray())
			{
				if (go.transform.parent == null)
					Object.Destroy(go);
			}
			GameObject.live.Clear();
			behaviours.Clear();
			coroutines.Clear();
			Resources.cache.Clear();
			Input.axes.Clear();
			Input.mousePosition = Vector3.zero;
			Time.now = Time.deltaTime = Time.frameCount = 0;
		}

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
		{
			var c = new Coroutine { owner = owner };
			c.stack.Push(routine);
			c.Advance();
			if (!c.done)
				coroutines.Add(c);
			return c;
		}
	}

	public static class Time
	{
		internal static double now;

		public static float deltaTime { get; internal set; }

		public static float time => (float)now;

		public static int frameCount { get; internal set; }
	}

	#endregion

	#region Coroutines

	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal bool done;
		private int frame;
		private double resumeAt;
		private Coroutine waitFor;

		internal bool Ready()
		{
			done |= !owner;
			return !done && frame < Time.frameCount && Time.now >= resumeAt - 1e-6 && (waitFor == null || waitFor.done);
		}

		internal void Advance()
		{
			waitFor = null;
			resumeAt = 0;
			frame = Time.frameCount;
			while (!done)
			{
				if (!stack.Peek().MoveNext())
				{
					stack.Pop();
					done = stack.Count == 0;
					continue;
				}
				switch (stack.Peek().Current)
				{
					case IEnumerator nested:
						stack.Push(nested);
						continue;
					case WaitForSeconds wait:
						resumeAt = Time.now + wait.seconds;
						return;
					case Coroutine other when !other.done:
						waitFor = other;
						return;
					case Coroutine _:
						continue;
					default:
						return;
				}
			}
		}
	}

	#endregion

	#region Debug, Gizmos, Application, Input, Screen

	public static class Debug
	{
		public static void Log(object message, Object context = null) => Console.Out.WriteLine(message);

		public static void LogWarning(object message, Object context = null) => Console.Out.WriteLine("[Warning] " + message);

		public static void LogError(object message, Object context = null) => Console.Out.WriteLine("[Error] " + message);

		public static void LogErrorFormat(string format, params object[] args) => LogError(string.Format(format, args));

		/// <summary>
		/// Empty body, so nothing is drawn; Unity draws this line in the Scene view.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end, Color color)
		{
		}
	}

	public static class Gizmos
	{
		public static Color color { get; set; }

		public static void DrawSphere(Vector3 center, float radius)
		{
		}

		public static void DrawWireCube(Vector3 center, Vector3 size)
		{
		}
	}

	public static class Application
	{
		/// <summary>
		/// Always false here; Unity gives true when the game runs inside the Editor.
		/// </summary>
		public static bool isEditor => false;
	}

	public static class Input
	{
		internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

		public static Vector3 mousePosition { get; set; }

		/// <summary>
		/// An axis never set through SetAxis gives 0 here; Unity throws an ArgumentException for an
		/// axis that is not set up.
		/// </summary>
		public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out var v) ? v : 0f;

		public static void SetAxis(string axisName, float value) => axes[axisName] = value;
	}

	public static class Screen
	{
		/// <summary>
		/// Settable, starting at 1920 by 1080 here; in Unity Screen.width and Screen.height are
		/// read-only and report the real screen.
		/// </summary>
		public static int width { get; set; } = 1920;

		public static int height { get; set; } = 1080;
	}

	#endregion
}
