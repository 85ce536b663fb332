// Stand-in for the Unity engine (UnityEngine): Transform hierarchy with real world/local maths, RectTransform sizes.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		internal readonly List<Transform> children = new List<Transform>();

		#region Position, rotation, scale

		public Vector3 localPosition { get; set; }

		public Quaternion localRotation { get; set; } = Quaternion.identity;

		public Vector3 localScale { get; set; } = Vector3.one;

		public Vector3 localEulerAngles
		{
			get { return localRotation.eulerAngles; }
			set { localRotation = Quaternion.Euler(value); }
		}

		public Vector3 position
		{
			get { return parent == null ? localPosition : parent.position + parent.rotation * Vector3.Scale(parent.lossyScale, localPosition); }
			set
			{
				if (parent == null)
				{
					localPosition = value;
					return;
				}
				Vector3 s = parent.lossyScale, v = Quaternion.Inverse(parent.rotation) * (value - parent.position);
				localPosition = new Vector3(s.x == 0 ? 0 : v.x / s.x, s.y == 0 ? 0 : v.y / s.y, s.z == 0 ? 0 : v.z / s.z);
			}
		}

		public Quaternion rotation
		{
			get { return parent == null ? localRotation : parent.rotation * localRotation; }
			set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
		}

		public Vector3 lossyScale => parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale);

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		public Vector3 forward => rotation * Vector3.forward;

		public void Translate(Vector3 translation)
		{
			position += rotation * translation;
		}

		#endregion

		#region Hierarchy

		public Transform parent { get; private set; }

		/// <summary> Keeps the world position and rotation unless told otherwise. </summary>
		public void SetParent(Transform parent, bool worldPositionStays = true)
		{
			if (parent == this.parent)
				return;
			Vector3 pos = position;
			Quaternion rot = rotation;
			this.parent?.children.Remove(this);
			this.parent = parent;
			parent?.children.Add(this);
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
			}
			gameObject.Refresh();
		}

		public Transform Find(string path)
		{
			var t = this;
			foreach (var part in path.Split('/'))
			{
				t = t?.children.Find(c => c.name == part);
			}
			return t;
		}

		public int GetSiblingIndex() => parent == null ? 0 : parent.children.IndexOf(this);

		public void SetSiblingIndex(int index)
		{
			if (parent == null)
				return;
			parent.children.Remove(this);
			parent.children.Insert(Mathf.Clamp(index, 0, parent.children.Count), this);
		}

		public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);

		#endregion
	}

	/// <summary> Every GameObject's transform. anchoredPosition is the local position's x and y. </summary>
	public sealed class RectTransform : Transform
	{
		public Vector2 sizeDelta { get; set; }

		public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);

		public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);

		public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);

		/// <summary>
		/// Unity measures anchoredPosition from the anchor reference point, taking anchors and
		/// pivot into account, whereas here it always reads and writes localPosition's x and y.
		/// </summary>
		public Vector2 anchoredPosition
		{
			get { return localPosition; }
			set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
		}
	}
}
