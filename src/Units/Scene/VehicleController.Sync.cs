using UnityEngine;

namespace RENRELOR
{
	/// <summary>
	/// The vehicle's network side: its NetworkSync, joined to its turret controller and Rigidbody.
	/// </summary>
	public partial class VehicleController
	{
		private ISync sync;

		/// <summary>
		/// Joined on first use, when the vehicle's components are all in place.
		/// </summary>
		public ISync Sync
		{
			get
			{
				if (sync == null)
				{
					sync = GetComponent<ISync>();
					sync.Init(GetComponent<ITurretController>(), GetComponent<Rigidbody>());
				}
				return sync;
			}
		}
	}
}
