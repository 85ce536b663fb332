using UnityEngine;

namespace RENRELOR
{
	/// <summary>
	/// A scene service: kept in the StaticContainer under its StaticType from Awake until OnDestroy.
	/// </summary>
	public abstract class SceneService : MonoBehaviour, IStatic
	{
		#region IStatic implementation

		public bool IsEmpty
		{
			get { return false; }
		}

		public abstract StaticType StaticType { get; }

		public void SaveInstance()
		{
			StaticContainer.Set(StaticType, this);
		}

		public void DeleteInstance()
		{
			StaticContainer.Set(StaticType, null);
		}

		#endregion

		#region Unity Methods

		private void Awake()
		{
			SaveInstance();
		}

		private void OnDestroy()
		{
			DeleteInstance();
		}

		#endregion
	}
}
