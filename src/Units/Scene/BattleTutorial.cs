using System.Collections.Generic;

namespace RENRELOR
{
	/// <summary>
	/// The battle tutorial service: keeps the targets that register with it, hidden ones too.
	/// </summary>
	public class BattleTutorial : StaticService, IBattleTutorial
	{
		private readonly List<ITutorialTarget> targets = new List<ITutorialTarget>();

		public override StaticType StaticType
		{
			get { return StaticType.BattleTutorial; }
		}

		public List<ITutorialTarget> Targets
		{
			get { return targets; }
		}

		public void AddTutorialTarget(ITutorialTarget target)
		{
			targets.Add(target);
		}
	}
}
