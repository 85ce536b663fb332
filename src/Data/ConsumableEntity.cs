using System.Collections.Generic;
using UnityEngine;

namespace RENRELOR
{
	/// <summary>
	/// A consumable (camouflage, decal, provision, shell, equipment...), as an asset under
	/// Resources/Entities/Consumables.
	/// </summary>
	public class ConsumableEntity : ScriptableObject, IConsumableEntity, IUIConsumable, IDecal, ICamouflage
	{
		#region Inspector variables

		[SerializeField] int id;

		[SerializeField] ConsumableSlotType slotType;

		/// <summary> A hidden consumable is shown only to a unit that has it. </summary>
		[SerializeField] bool isHidden;

		/// <summary> IDs of the units it fits; empty fits every unit. </summary>
		[SerializeField] List<int> units = new List<int>();

		#endregion

		#region IConsumableEntity

		public int ID { get; private set; }

		public ConsumableSlotType SlotType
		{
			get
			{
				return slotType;
			}
		}

		public bool IsHidden
		{
			get
			{
				return isHidden;
			}
		}

		public List<int> Units { get; private set; }

		/// <summary>
		/// Loads the entity's state from its asset, under the given ID (-1 keeps the asset's own).
		/// The units list is a copy, so the asset stays as shipped.
		/// </summary>
		public void Load(int entityID)
		{
			ID = entityID < 0 ? id : entityID;
			Units = new List<int>(units);
		}

		#endregion
	}
}
