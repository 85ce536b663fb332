using System.Collections.Generic;
using UnityEngine;

namespace RENRELOR
{
	/// <summary>
	/// The database of active shells (Resources/Consumables/ActiveShellItemsDatabase).
	/// </summary>
	public class ShellItemHolder : ScriptableObject, IShellItemHolder
	{
		/// <summary> IDs of the Ammunition consumables that can be fired. </summary>
		[SerializeField] List<int> shellIDs = new List<int>();

		public List<int> ShellIDs
		{
			get
			{
				return shellIDs;
			}
		}
	}
}
