using System.Collections.Generic;

namespace RENRELOR
{
	/// <summary>
	/// Keeps one instance per StaticType.
	/// </summary>
	public static class StaticContainer
	{
		private static readonly Dictionary<StaticType, IStatic> instances = new Dictionary<StaticType, IStatic>();

		#region Typed services
		public static IMainData MainData
		{
			get
			{
				return Get<IMainData>(StaticType.MainData);
			}
		}

		public static IProfile Profile
		{
			get
			{
				return Get<IProfile>(StaticType.Profile);
			}
		}

		public static IRoutineManager RoutineManager
		{
			get
			{
				return Get<IRoutineManager>(StaticType.RoutineManager);
			}
		}
		#endregion

		/// <summary> Keeps the instance under its type; null removes it. </summary>
		public static void Set(StaticType type, IStatic instance)
		{
			if (instance == null)
			{
				instances.Remove(type);
				return;
			}

			instances[type] = instance;
		}

		/// <summary>
		/// The instance under that type, or default when it is absent or not a T.
		/// </summary>
		public static T Get<T>(StaticType type)
		{
			IStatic instance;

			if (instances.TryGetValue(type, out instance) && instance is T)
			{
				return (T) instance;
			}

			return default(T);
		}

		/// <summary> Drops every instance (the host starts anew). </summary>
		public static void Clear()
		{
			instances.Clear();
		}
	}
}
