/*
 * Builds hit points, crit zones and buff tools on bare GameObjects and drives them directly.
 * Recorder serves both as message subscriber and as buff controller, and it logs message
 * parameters and crit-state calls into a single list. Private fields such as ownerID and critZones
 * are set by reflection. Buff tests start TestGame and clear PhotonEvents.Raised so that
 * Sent(index) reads only their own events, and they advance time with Frames and Seconds.
 */
using System.Collections.Generic;
using System.Reflection;
using RENRELOR;
using UnityEngine;
using Xunit;

public class CombatTests
{
	/// <summary>
	/// Received takes both message parameter arrays and SetCritState pairs, so its indexes count
	/// the two kinds together.
	/// </summary>
	class Recorder : ISubscriber, IBuffController
	{
		public List<object[]> Received = new List<object[]>();
		public List<Message> Messages = new List<Message>();

		public void Reaction(Message message, params object[] parameters)
		{
			Messages.Add(message);
			Received.Add(parameters);
		}

		public void SetCritState(CritZoneType zone, bool critical)
		{
			Received.Add(new object[] { zone, critical });
		}
	}

	/// <summary>
	/// The name must be a non-public instance field that GetField finds on the runtime type;
	/// otherwise GetField gives null and SetValue throws NullReferenceException.
	/// </summary>
	static void SetField(object target, string name, object value)
	{
		target.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(target, value);
	}

	/// <summary>
	/// ownerID is set through reflection, while the player id goes into Data, which is why events
	/// report 42 as PlayerId and buffs carry 3 as owner.
	/// </summary>
	static VehicleController Vehicle(int owner, int player)
	{
		VehicleController vehicle = new GameObject("Tank").AddComponent<VehicleController>();
		SetField(vehicle, "ownerID", owner);
		vehicle.Data.playerId = player;
		return vehicle;
	}

	/// <summary>
	/// Each setting becomes Clamper(0, max, max). The test below that starts HP at 20 and clamps it
	/// between 0 and 100 shows that these arguments are min, current and max, so each setting
	/// starts full.
	/// </summary>
	static Settings With(params (Setting name, float max)[] values)
	{
		Settings settings = new Settings();
		foreach (var value in values)
		{
			settings.Add(value.name, new Clamper(0f, value.max, value.max));
		}
		return settings;
	}

	/// <summary>
	/// Checks the event code and that the event went to Others, then returns its content for
	/// further asserts.
	/// </summary>
	static EventInfo_U Sent(int index, EventId id)
	{
		PhotonEvents.RaisedEvent raised = PhotonEvents.Raised[index];
		Assert.Equal((byte) id, raised.Code);
		Assert.Equal(ReceiverGroup.Others, raised.Receivers);
		return (EventInfo_U) raised.Content;
	}

	[Fact]
	public void HitPoints_FromTheContainerOnItsObject_ALossSendsHPChangedWithTheAttacker_DeathSendsTheAttacker()
	{
		GameObject tank = new GameObject("Tank");
		tank.AddComponent<SettingsContainer>().Settings.Add(Setting.HP, new Clamper(0f, 100f, 100f));
		HitPointsSystem hp = tank.AddComponent<HitPointsSystem>();
		Recorder recorder = new Recorder();
		hp.AddSubscriber(recorder);

		// 30 damage from attacker 7 leaves 70 of 100. Death then sends the attacker id as its only
		// checked value.
		hp.ChangeHitPoints(30, 7);
		hp.Death(7);

		Assert.Equal(70, hp.Armor);
		Assert.Equal(new[] { Message.HPChanged, Message.Death }, recorder.Messages);
		Assert.Equal(30, recorder.Received[0].Get<int>(0));
		Assert.Equal(7, recorder.Received[0].Get<int>(1));
		Assert.Equal(7, recorder.Received[1].Get<int>(0));
	}

	[Fact]
	public void HitPoints_ContainerAddedWhenMissing_ClampAt0AndMax_AHitSendsOnlyTheRealLoss_HealingSendsNothing()
	{
		HitPointsSystem hp = new GameObject("Tank").AddComponent<HitPointsSystem>();
		hp.Settings.Add(Setting.HP, new Clamper(0f, 20f, 100f));
		Assert.Same(hp.Settings, hp.GetComponent<SettingsContainer>().Settings);
		Recorder recorder = new Recorder();
		hp.AddSubscriber(recorder);

		// 50 damage on 20 HP clamps at 0, and HPChanged reports only the 20 actually lost. Then
		// -500 heals up to the maximum of 100 without any message, so just one entry is received.
		hp.ChangeHitPoints(50);
		Assert.Equal(0, hp.Armor);
		hp.ChangeHitPoints(-500);
		Assert.Equal(100, hp.Armor);

		Assert.Single(recorder.Received);
		Assert.Equal(20, recorder.Received[0].Get<int>(0));
	}

	[Fact]
	public void CritZones_CoefficientHealthAndCritStateGoToTheZoneOfThatCollider()
	{
		GameObject tank = new GameObject("Tank");
		Collider tower = new GameObject("Tower").AddComponent<Collider>();
		Collider engine = new GameObject("Engine").AddComponent<Collider>();
		CritZoneController controller = tank.AddComponent<CritZoneController>();
		SetField(controller, "critZones", new[]
		{
			new CritZone(CritZoneType.Tower, tower, 2f, 50f),
			new CritZone(CritZoneType.Engine, engine, 1.5f, 50f)
		});
		Recorder buffs = new Recorder();

		// 50 damage to the engine zone, whose health is 50, makes it critical. The tower stays
		// non-critical, and a null collider records nothing, so only 2 entries appear.
		controller.ChangeHealth(50, engine);
		controller.CheckOnBuffs(buffs, tower);
		controller.CheckOnBuffs(buffs, engine);
		controller.CheckOnBuffs(buffs, null);

		Assert.Equal(2f, controller.GetCoefficient(tower));
		Assert.Equal(1.5f, controller.GetCoefficient(engine));
		Assert.Equal(new object[] { CritZoneType.Tower, false }, buffs.Received[0]);
		Assert.Equal(new object[] { CritZoneType.Engine, true }, buffs.Received[1]);
		Assert.Equal(2, buffs.Received.Count);
	}

	[Fact]
	public void CritZones_ARepeatedColliderGetsTheFirstZone_NoneOrUnknownGives1()
	{
		Collider tower = new GameObject("Tower").AddComponent<Collider>();
		CritZoneController controller = new GameObject("Tank").AddComponent<CritZoneController>();
		// Both zones use the same collider; the coefficient comes from the first zone in the
		// array, 2 rather than 3.
		SetField(controller, "critZones", new[]
		{
			new CritZone(CritZoneType.Tower, tower, 2f, 50f),
			new CritZone(CritZoneType.Reloader, tower, 3f, 50f)
		});

		Assert.Equal(2f, controller.GetCoefficient(tower));
		Assert.Equal(1f, controller.GetCoefficient(null));
		Assert.Equal(1f, controller.GetCoefficient(new GameObject().AddComponent<Collider>()));
	}

	[Fact]
	public void BuffDestroyer_RemovesAndBlocksTheNamedDebuffs_ReleasesThemAfterDuration()
	{
		TestGame.Start();
		PhotonEvents.Raised.Clear();
		VehicleController tank = Vehicle(3, 42);
		IBuffDispatcher dispatcher = StaticType.BuffDispatcher.Instance<IBuffDispatcher>();
		dispatcher.AddBuff(tank, new Buff(1, Setting.HP, true, null), true);
		dispatcher.AddBuff(tank, new Buff(2, Setting.Cooldown, true, null), true);

		// Duration 2 sets how long the blocker lasts, and the HP key names the debuff to remove
		// and block, so the Cooldown debuff survives.
		new BuffDestroyer(tank, With((Setting.Duration, 2f), (Setting.HP, 0f))).Use();
		TestGame.Frames(1);

		Assert.Equal(Setting.Cooldown, Assert.Single(tank.ActiveDebuffs).Type);
		Assert.Equal(new[] { Setting.HP }, tank.BlockedDebuffs);
		EventInfo_U blocked = Sent(0, EventId.UseBuffBlocker);
		Assert.Equal(new[] { 42, (int) Setting.HP }, new[] { blocked.PlayerId, Assert.Single(blocked.Values) });
		Assert.True(blocked.Flag);

		// 2.2 seconds runs past the 2-second duration. The release event then lists the setting
		// ids Duration and HP, with Flag false.
		TestGame.Seconds(2.2f);

		Assert.Empty(tank.BlockedDebuffs);
		EventInfo_U released = Sent(1, EventId.UseBuffBlocker);
		Assert.Equal(new[] { (int) Setting.Duration, (int) Setting.HP }, released.Values);
		Assert.False(released.Flag);
	}

	[Fact]
	public void BuffDestroyer_ASecondUseWhileItRunsIsIgnored_ABlockedDebuffIsNotApplied()
	{
		TestGame.Start();
		PhotonEvents.Raised.Clear();
		VehicleController tank = Vehicle(3, 42);
		BuffDestroyer destroyer = new BuffDestroyer(tank, With((Setting.Duration, 2f), (Setting.HP, 0f)));

		destroyer.Use();
		TestGame.Frames(1);
		// This second call comes while the first is still running and raises nothing, so there is
		// a single event; the later HP debuff is blocked and not applied.
		destroyer.Use();
		TestGame.Frames(1);
		StaticType.BuffDispatcher.Instance<IBuffDispatcher>().AddBuff(tank, new Buff(1, Setting.HP, true, null), true);

		Assert.Single(PhotonEvents.Raised);
		Assert.Empty(tank.ActiveDebuffs);
	}

	[Fact]
	public void TemporaryChanger_AddsTimedCopiesForTheTarget_SendsStartBuff_BuffsEndAfterDuration()
	{
		TestGame.Start();
		PhotonEvents.Raised.Clear();
		VehicleController target = Vehicle(3, 42);
		Settings settings = With((Setting.HP, 25f), (Setting.Duration, 2f));
		Buff template = new Buff(11, Setting.HP, false, new BaseConsumable(9, With((Setting.Duration, 4f))));

		TemporaryUnitParameterChanger changer = new TemporaryUnitParameterChanger(target, Vehicle(5, 50), settings, new object[] { template });
		changer.Use();
		// Two uses still leave a single active buff.
		changer.Use();

		Buff buff = Assert.Single(target.ActiveBuffs);
		Assert.NotSame(template, buff);
		Assert.Equal(0, template.performerID);
		// The copy takes Value 25 from the HP setting and Duration 2 from the Duration setting.
		// Its performer is 3, the target's ownerID, not the 5 of the vehicle passed as performer.
		// The template itself keeps performer 0.
		Assert.Equal((ImpactType.Timer, 3, 25f, 2f), (buff.impactType, buff.performerID, buff.Value, buff.Duration));
		Assert.Equal(2, settings.Count);
		EventInfo_U started = Sent(0, EventId.StartBuff);
		Assert.Equal(new[] { 42, 3 }, new[] { started.PlayerId, started.OwnerId });
		// 11 and 9 are the first arguments given to the template buff and its consumable, and 4 is
		// the consumable's own Duration.
		Assert.Equal(new[] { 0, 11, 9, 4 }, started.Values);

		TestGame.Seconds(2.2f);

		Assert.Empty(target.ActiveBuffs);
	}

	[Fact]
	public void PermanentChanger_MakesTheGivenBuffsPermanent_AndSetsTheCallersDurationTo_1()
	{
		Settings settings = With((Setting.HP, 25f));
		Buff buff = new Buff(11, Setting.HP, false, null);

		// Construction alone applies the change: the buff becomes permanent with performer 5 and
		// Value 25, and Duration -1.
		new PermanentUnitParameterChanger(Vehicle(5, 50), settings, new object[] { buff });

		// The indexer with false reads the Duration entry the constructor added to the caller's
		// settings, which is expected to be -1 at min, current and max.
		Clamper duration = settings[Setting.Duration, false];
		Assert.Equal((-1f, -1f, -1f), (duration.Min, duration.Current, duration.Max));
		Assert.Equal((ImpactType.Permanent, 5, 25f, -1f), (buff.impactType, buff.performerID, buff.Value, buff.Duration));
	}
}
