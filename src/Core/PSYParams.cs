using System.Collections.Generic;

namespace RENRELOR
{
	/// <summary>
	/// Parameters of a UI call, told apart by their type.
	/// </summary>
	public class PSYParams
	{
		private readonly List<object> values = new List<object>();

		public object[] Values
		{
			get
			{
				return values.ToArray();
			}
		}

		public int Int
		{
			get
			{
				return Get<int>();
			}
		}

		public static PSYParams New(params object[] args)
		{
			PSYParams param = new PSYParams();

			if (args != null)
			{
				param.values.AddRange(args);
			}

			return param;
		}

		/// <summary> The index-th value of type T, or defaultValue when there is none. </summary>
		public T Get<T>(int index = 0, T defaultValue = default(T), bool flag = false)
		{
			for (int i = 0; i < values.Count; i++)
			{
				if (values[i] is T && index-- == 0)
				{
					return (T) values[i];
				}
			}

			return defaultValue;
		}

		public List<T> GetList<T>()
		{
			List<T> list = new List<T>();

			for (int i = 0; i < values.Count; i++)
			{
				if (values[i] is T)
				{
					list.Add((T) values[i]);
				}
			}

			return list;
		}

		public void Add(object value)
		{
			values.Add(value);
		}

		/// <summary> Replaces the first value of that type, or adds it. </summary>
		public void Set(object value)
		{
			for (int i = 0; i < values.Count; i++)
			{
				if (values[i] != null && values[i].GetType() == value.GetType())
				{
					values[i] = value;
					return;
				}
			}

			values.Add(value);
		}
	}
}
