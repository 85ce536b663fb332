using System;
using UnityEngine;

namespace RENRELOR
{
	/// <summary>
	/// A module of a unit, upgraded level by level; a bought level is delivered after deliveryTime
	/// seconds.
	/// </summary>
	[Serializable]
	public class UnitModule : IUIModule
	{
		public ModuleType type;
		public string name;
		public int levels;
		public int level;
		public Status status;
		public CurrencyValue price;
		public float deliveryTime;
		/// <summary> The game time the delivery ends. </summary>
		public float deliveryEnd;

		public UnitModule()
		{
		}

		/// <summary> A module whose delivery, when it is InProgress, began now. </summary>
		public UnitModule(ModuleType type, int levels, int level, Status status, CurrencyValue price, float deliveryTime)
		{
			this.type = type;
			name = type.ToString();
			this.levels = levels;
			this.level = level;
			this.status = status;
			this.price = price;
			this.deliveryTime = deliveryTime;
			deliveryEnd = Time.time + deliveryTime;
		}

		#region IUIModule implementation
		public object Type
		{
			get
			{
				return type;
			}
		}

		public string Name
		{
			get
			{
				return name;
			}
		}

		public Status Status
		{
			get
			{
				return status;
			}
		}

		public int LevelsAmount
		{
			get
			{
				return levels;
			}
		}

		/// <summary> From 0 to LevelsAmount - 1. </summary>
		public Clamper CurrentLevel
		{
			get
			{
				return new Clamper(0, level, levels - 1);
			}
		}

		/// <summary>
		/// The seconds left of the delivery, out of deliveryTime; all of it when not InProgress.
		/// </summary>
		public Clamper ProgressTime
		{
			get
			{
				return new Clamper(0, status == Status.InProgress ? deliveryEnd - Time.time : deliveryTime, deliveryTime);
			}
		}

		public CurrencyValue CurrentPrice
		{
			get
			{
				return price;
			}
		}
		#endregion
	}

	/// <summary> The modules shipped as data (Resources/UI/Modules). </summary>
	public class ModuleSet : ScriptableObject
	{
		public UnitModule[] modules = new UnitModule[0];
	}
}
