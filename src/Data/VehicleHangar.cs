using System.Collections.Generic;
using UnityEngine;

namespace RENRELOR
{
	/// <summary>
	/// A unit of the hangar, as an asset under Resources/Entities/HangarVehicles.
	/// </summary>
	public class VehicleHangar : ScriptableObject, IUnitHangar, IUnitBattle, IUIUnit
	{
		#region Inspector variables

		[SerializeField] int id;

		[SerializeField] string unitName;

		[SerializeField] Status status;

		/// <summary> Tier of the unit; the hangar's Group is the highest one owned. </summary>
		[SerializeField] int group;

		/// <summary> Country of the unit. </summary>
		[SerializeField] int bloc;

		[SerializeField] CurrencyValue price = new CurrencyValue();

		/// <summary> Share of the price taken off, 0.25 for a quarter. </summary>
		[SerializeField] float salePercent;

		/// <summary> IDs of the consumables the unit has. </summary>
		[SerializeField] List<int> consumables = new List<int>();

		[SerializeField] int crewLevel;

		[SerializeField] int crewBoost;

		#endregion

		#region IUnitHangar, IUIUnit

		public int ID
		{
			get
			{
				return id;
			}
		}

		public string Name
		{
			get
			{
				return unitName;
			}
		}

		public Status Status
		{
			get
			{
				return status;
			}
		}

		public int VehicleGroup
		{
			get
			{
				return group;
			}
		}

		public int Bloc
		{
			get
			{
				return bloc;
			}
		}

		public bool IsDestroyed { get; set; }

		public float SalePercent
		{
			get
			{
				return salePercent;
			}
		}

		public CurrencyValue CurrentPrice
		{
			get
			{
				return price;
			}
		}

		/// <summary> The price with the sale share taken off. </summary>
		public CurrencyValue SalePrice { get; set; }

		public bool HasConsumable(int consumableID)
		{
			return consumables.Contains(consumableID);
		}

		public void CrewLevelUp()
		{
			crewLevel++;
		}

		public void CrewBoost()
		{
			crewBoost++;
		}

		#endregion

		#region Public properties

		public int CrewLevel
		{
			get
			{
				return crewLevel;
			}
		}

		public int CrewBoostLevel
		{
			get
			{
				return crewBoost;
			}
		}

		#endregion

		#region Public methods

		/// <summary>
		/// Prepares the unit for the hangar: its sale price follows its price and sale share.
		/// </summary>
		public void Init()
		{
			SalePrice = price.Clone();
			SalePrice.SetAmount(price.Amount - price.Amount * salePercent);
		}

		#endregion
	}
}
