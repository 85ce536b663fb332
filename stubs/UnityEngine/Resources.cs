// Stand-in for the Unity engine (UnityEngine): Resources reads JSON assets and prefabs; Instantiate copies serialized fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Json;

namespace UnityEngine
{
	/// <summary>
	/// Assets are JSON files under the output's Resources folder: { "type": "Full.Name", "fields": {...} }, or a prefab
	/// { "name", "active", "tag", "rect": {...}, "components": [{ "type", "fields" }], "children": [...] }.
	/// A Sprite, Material or AudioClip with no file is a blank placeholder named after its path.
	/// </summary>
	public static class Resources
	{
		internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
		private static readonly string root = Path.Combine(AppContext.BaseDirectory, "Resources");

		public static T Load<T>(string path) where T : Object
		{
			if (!cache.TryGetValue(path, out var asset))
			{
				var file = Path.Combine(root, path + ".json");
				// Unity's Resources.Load returns null for any path that has no asset. Here only
				// other types behave that way, since the three types in the branch below get a new
				// blank asset instead.
				if (File.Exists(file))
				{
					using (var doc = JsonDocument.Parse(File.ReadAllText(file)))
						asset = doc.RootElement.TryGetProperty("type", out _) ? Serializer.ReadAsset(doc.RootElement) : Serializer.ReadPrefab(doc.RootElement);
				}
				else if (typeof(T) == typeof(Sprite) || typeof(T) == typeof(Material) || typeof(T) == typeof(AudioClip))
					asset = (Object)Activator.CreateInstance(typeof(T));
				if (asset == null)
					return null;
				if (!(asset is GameObject))
					asset.name = File.Exists(file) ? Path.GetFileName(path) : path;
				cache[path] = asset;
			}
			return asset is GameObject go && typeof(T) != typeof(GameObject) && typeof(T) != typeof(Object) ? go.GetComponent<T>() : asset as T;
		}

		public static T[] LoadAll<T>(string path) where T : Object
		{
			var dir = Path.Combine(root, path);
			return !Directory.Exists(dir) ? new T[0] : Directory.GetFiles(dir, "*.json", SearchOption.AllDirectories)
				.Select(f => Path.GetRelativePath(root, f)[..^5]).OrderBy(f => f, StringComparer.Ordinal)
				.Select(Load<T>).Where(a => a != null).ToArray();
		}
	}

	internal static class Serializer
	{
		private const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		private static readonly Dictionary<Type, FieldInfo[]> fields = new Dictionary<Type, FieldInfo[]>();
		private static readonly HashSet<Type> filling = new HashSet<Type>();

		private static FieldInfo[] Fields(Type type)
		{
			if (!fields.TryGetValue(type, out var list))
			{
				list = new FieldInfo[0];
				for (var t = type; t != typeof(Object) && t != typeof(object); t = t.BaseType)
				{
					list = list.Concat(t.GetFields(All).Where(f => (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly
						&& !f.IsDefined(typeof(NonSerializedAttribute)) && Serializable(f.FieldType))).ToArray();
				}
				fields[type] = list;
			}
			return list;
		}

		private static bool Serializable(Type t)
		{
			if (t.IsArray || t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
				return Serializable(t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0]);
			return t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || t.IsClass && t.IsDefined(typeof(SerializableAttribute), false);
		}

		private static object New(Type type)
		{
			return type.IsValueType || type.GetConstructor(All, Type.EmptyTypes) != null ? Activator.CreateInstance(type, true) : RuntimeHelpers.GetUninitializedObject(type);
		}

		#region Reading

		private static IEnumerable<JsonElement> Items(JsonElement json, string name)
		{
			return json.TryGetProperty(name, out var items) ? items.EnumerateArray() : Enumerable.Empty<JsonElement>();
		}

		private static Type FindType(JsonElement json)
		{
			var name = json.GetProperty("type").GetString();
			return AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(name)).FirstOrDefault(t => t != null) ?? throw new InvalidDataException("Unknown type " + name);
		}

		public static Object ReadAsset(JsonElement json)
		{
			var asset = (Object)New(FindType(json));
			if (json.TryGetProperty("fields", out var values))
				Read(asset, values, null);
			FillBlanks(asset, values);
			(asset as ScriptableObject)?.Load();
			return asset;
		}

		public static GameObject ReadPrefab(JsonElement json)
		{
			var pending = new List<(Component, JsonElement)>();
			var root = Build(json, null, pending);
			foreach (var (c, cj) in pending.Where(p => p.Item2.TryGetProperty("fields", out _)))
				Read(c, cj.GetProperty("fields"), root);
			foreach (var (c, cj) in pending)
				FillBlanks(c, cj.TryGetProperty("fields", out var values) ? values : default);
			return root;
		}

		private static GameObject Build(JsonElement json, Transform parent, List<(Component, JsonElement)> pending)
		{
			var go = new GameObject(json.TryGetProperty("name", out var p) ? p.GetString() : "GameObject", false);
			go.transform.SetParent(parent, false);
			if (json.TryGetProperty("active", out p))
				go.SetActive(p.GetBoolean());
			if (json.TryGetProperty("tag", out p))
				go.tag = p.GetString();
			if (json.TryGetProperty("rect", out p))
			{
				foreach (var v in p.EnumerateObject())
				{
					var prop = typeof(RectTransform).GetProperty(v.Name);
					prop.SetValue(go.transform, Read(v.Value, prop.PropertyType, null));
				}
			}
			foreach (var cj in Items(json, "components"))
			{
				var type = FindType(cj);
				pending.Add((typeof(Transform).IsAssignableFrom(type) ? go.transform : go.Create(type), cj));
			}
			foreach (var child in Items(json, "children"))
				Build(child, go.transform, pending);
			return go;
		}

		/// <summary> Sets each named field: a field's name, its auto-property's name or Unity's m_ name, in any case. </summary>
		private static object Read(object target, JsonElement values, GameObject root)
		{
			foreach (var v in values.EnumerateObject())
			{
				FieldInfo f = null;
				for (var t = target.GetType(); f == null && t != null; t = t.BaseType)
					f = t.GetFields(All).FirstOrDefault(x => Named(x, v.Name));
				if (f == null)
					throw new InvalidDataException("No field " + v.Name + " in " + target.GetType());
				f.SetValue(target, Read(v.Value, f.FieldType, root));
			}
			return target;
		}

		/// <summary>
		/// One JSON value as the given type. An engine object is a string: a path inside the prefab being read
		/// for GameObjects and components ("" is its root), else a Resources path.
		/// </summary>
		private static object Read(JsonElement json, Type type, GameObject root)
		{
			if (json.ValueKind == JsonValueKind.Null)
				return type.IsValueType ? Activator.CreateInstance(type) : null;
			if (type == typeof(string) || type == typeof(bool))
				return type == typeof(bool) ? json.GetBoolean() : json.GetString();
			if (type.IsEnum)
				return json.ValueKind == JsonValueKind.String ? Enum.Parse(type, json.GetString(), true) : Enum.ToObject(type, json.GetInt64());
			if (type.IsPrimitive)
				return Convert.ChangeType(json.GetDouble(), type);
			if (typeof(Object).IsAssignableFrom(type))
			{
				var path = json.GetString();
				var found = root == null ? null : path == "" ? root.transform : root.transform.Find(path);
				var obj = found != null ? found.gameObject : typeof(Resources).GetMethod("Load").MakeGenericMethod(type).Invoke(null, new object[] { path });
				return (obj is GameObject go && type != typeof(GameObject) ? go.GetComponent(type) : obj) ?? throw new InvalidDataException("No " + type.Name + " at '" + path + "'");
			}
			if (json.ValueKind == JsonValueKind.Number)
			{
				var op = type.GetMethods().First(m => m.Name == "op_Implicit" && m.ReturnType == type && m.GetParameters()[0].ParameterType.IsPrimitive);
				return op.Invoke(null, new[] { Read(json, op.GetParameters()[0].ParameterType, root) });
			}
			if (json.ValueKind != JsonValueKind.Array)
				return Read(New(type), json, root);
			var itemType = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
			var items = json.EnumerateArray().Select(j => Read(j, itemType, root)).ToArray();
			var array = Array.CreateInstance(itemType, items.Length);
			items.CopyTo(array, 0);
			return type.IsArray ? array : Activator.CreateInstance(type, array);
		}

		/// <summary> Whether the data's name is the field's, its auto-property's or Unity's m_ name, in any case. </summary>
		private static bool Named(FieldInfo f, string name)
		{
			return new[] { name, "m_" + name, "<" + name + ">k__BackingField" }.Contains(f.Name, StringComparer.OrdinalIgnoreCase);
		}

		#endregion

		#region Blanks

		/// <summary>
		/// What a blank prefab gives serialized fields still null: "", empty arrays and lists, new serializable
		/// objects, and for a component's engine component fields a blank child (named after the field) with that component.
		/// A field that the data sets to null stays an empty reference.
		/// </summary>
		public static void FillBlanks(Object target, JsonElement data = default)
		{
			var type = target.GetType();
			if (!filling.Add(type))
				return;
			var empty = data.ValueKind == JsonValueKind.Object ? data.EnumerateObject().Where(v => v.Value.ValueKind == JsonValueKind.Null).Select(v => v.Name).ToArray() : new string[0];
			foreach (var f in Fields(type).Where(f => !f.FieldType.IsValueType && f.GetValue(target) == null && !empty.Any(name => Named(f, name))))
			{
				var ft = f.FieldType;
				object value = null;
				if (ft == typeof(string))
					value = "";
				else if (ft.IsArray)
					value = Array.CreateInstance(ft.GetElementType(), 0);
				else if (!typeof(Object).IsAssignableFrom(ft) && !ft.IsAbstract)
					value = New(ft);
				else if (target is Component c && typeof(Component).IsAssignableFrom(ft) && ft.Namespace.StartsWith("UnityEngine") && !ft.IsAbstract && !filling.Contains(ft))
				{
					// Unity leaves an unassigned component reference null instead of creating an
					// object for it, so a reference that is set here can be null in Unity.
					var child = new GameObject(f.Name, c.gameObject.inScene);
					child.transform.SetParent(c.transform, false);
					value = ft.IsInstanceOfType(child.transform) ? child.transform : child.AddComponent(ft);
				}
				f.SetValue(target, value);
			}
			filling.Remove(type);
		}

		#endregion

		#region Instantiate

		public static Object Instantiate(Object original, Transform parent)
		{
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			if (!(original is Component) && !(original is GameObject))
			{
				var copy = (Object)Copy(original, New(original.GetType()), map);
				copy.name = original.name + "(Clone)";
				(copy as ScriptableObject)?.Load();
				return copy;
			}
			var clone = Build(original as GameObject ?? ((Component)original).gameObject, parent, map);
			clone.name += "(Clone)";
			foreach (var pair in map.ToArray().Where(p => p.Key is Component && !(p.Key is Transform)))
				Copy(pair.Key, pair.Value, map);
			clone.Refresh();
			return (Object)map[original];
		}

		private static GameObject Build(GameObject source, Transform parent, Dictionary<object, object> map)
		{
			var go = new GameObject(source.name) { tag = source.tag };
			go.SetActive(source.activeSelf);
			RectTransform from = (RectTransform)source.transform, to = (RectTransform)go.transform;
			map[source] = go;
			map[from] = to;
			to.SetParent(parent, false);
			foreach (var p in typeof(RectTransform).GetProperties().Where(p => p.SetMethod?.IsPublic == true && (p.Name.StartsWith("local") || p.DeclaringType == typeof(RectTransform))))
				p.SetValue(to, p.GetValue(from));
			foreach (var c in source.components.Where(c => !(c is Transform)))
			{
				var copy = map[c] = go.Create(c.GetType());
				if (c is Behaviour b)
					((Behaviour)copy).isEnabled = b.isEnabled;
			}
			foreach (var child in from.children)
				Build(child.gameObject, to, map);
			return go;
		}

		private static object Copy(object source, object target, Dictionary<object, object> map)
		{
			foreach (var f in Fields(source.GetType()))
				f.SetValue(target, Copy(f.GetValue(source), map));
			return target;
		}

		/// <summary> A deep copy; engine objects inside the copied hierarchy become their copies, others stay shared. </summary>
		private static object Copy(object value, Dictionary<object, object> map)
		{
			var type = value?.GetType();
			if (value == null || type.IsPrimitive || type.IsEnum || value is string || type.Namespace == "UnityEngine" && type.IsValueType)
				return value;
			if (map.TryGetValue(value, out var mapped) || value is Object)
				return mapped ?? value;
			if (value is IList list && (type.IsArray || type.IsGenericType))
			{
				var copy = type.IsArray ? (IList)((Array)value).Clone() : (IList)Activator.CreateInstance(type);
				map[value] = copy;
				for (int i = 0; i < list.Count; i++)
				{
					if (type.IsArray)
						copy[i] = Copy(list[i], map);
					else
						copy.Add(Copy(list[i], map));
				}
				return copy;
			}
			if (!type.IsValueType && !type.IsDefined(typeof(SerializableAttribute), false))
				return value;
			var obj = type.IsValueType ? value : map[value] = RuntimeHelpers.GetUninitializedObject(type);
			for (var t = type; t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
			{
				foreach (var f in t.GetFields(All))
					f.SetValue(obj, Copy(f.GetValue(value), map));
			}
			return obj;
		}

		#endregion
	}
}
