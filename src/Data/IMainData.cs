/*
 * Read access to hangar units and consumables, used by ModelsDispatcher and Program.
 */
namespace RENRELOR
{
	public interface IMainData
	{
		IUnitHangar[] HangarUnits { get; }

		IConsumableEntity[] Consumables { get; }

		IUnitHangar GetUnitHangar(int id);
	}
}
