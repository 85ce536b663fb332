/*
 * Service contracts with no code here. ModelsDispatcher implements IModelsDispatcher, and
 * StaticContainer.RoutineManager returns whatever is registered under StaticType.RoutineManager as
 * IRoutineManager.
 */
using System.Collections;
using UnityEngine;

namespace RENRELOR
{
	public interface IBattleTutorial
	{
		void AddTutorialTarget(ITutorialTarget target);
	}

	public interface ICamera
	{
	}

	public interface IGamesContainer
	{
		IUIOurGame[] Games { get; }
	}

	public interface IMainCamera
	{
		Camera Camera { get; }

		void SetTarget(IUnitBehaviour target);
	}

	public interface IModelsDispatcher
	{
		int SelectedUnit { get; }
	}

	public interface IRoutineManager
	{
		void StartStaticRoutine(IUnitBehaviour owner, IEnumerator routine);
	}

	public interface ISounds
	{
		AudioSource Play(int clip, Vector3 position, AudioSource source, bool loop);
	}
}
