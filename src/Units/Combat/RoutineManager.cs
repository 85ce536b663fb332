using System.Collections;
using UnityEngine;

namespace RENRELOR
{
	/// <summary>
	/// Runs routines that belong to a unit on this lasting object, so they go on when the unit
	/// itself is disabled.
	/// </summary>
	public class RoutineManager : StaticService, IRoutineManager
	{
		public override StaticType StaticType
		{
			get
			{
				return StaticType.RoutineManager;
			}
		}

		#region IRoutineManager implementation

		public void StartStaticRoutine(IUnitBehaviour owner, IEnumerator routine)
		{
			StartCoroutine(routine);
		}

		#endregion
	}
}
