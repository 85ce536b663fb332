/*
 * Tests unit-side components, mostly on bare GameObjects built per test. They cover NetworkSync
 * state sent and received through PhotonStream, UnitBehaviour input and camera, CameraEffects
 * subscriptions, TutorialTarget registration, MaterialsContainer renderer selection and the fade
 * of SoundContinuousStateBase. Vehicle builds a tank with the components sync needs. Send writes
 * its state and returns the written objects, and Receive feeds such objects to another vehicle
 * acting as a clone. The first NetworkSync test sets the static PhotonNetwork.Ping and resets it
 * to 0 at its end.
 */
using System.IO;
using System.Text.Json;
using RENRELOR;
using UnityEngine;
using Xunit;

public class UnitsTests
{
	/// <summary>
	/// A minimal sound state whose only clip number is 7, which plays as Sounds/7.
	/// </summary>
	class Hum : SoundContinuousStateBase
	{
		protected override int[] Clips
		{
			get { return new[] { 7 }; }
		}
	}

	/// <summary>
	/// An empty component that only serves as the object the sound attaches its source to.
	/// </summary>
	class Engine : MonoBehaviour
	{
	}

	static VehicleController Vehicle()
	{
		GameObject tank = new GameObject("Tank");
		tank.AddComponent<Rigidbody>();
		tank.AddComponent<TurretController>();
		tank.AddComponent<NetworkSync>();
		return tank.AddComponent<VehicleController>();
	}

	static object[] Send(VehicleController vehicle)
	{
		// A writing stream; ToArray returns what OnSerializeView wrote.
		PhotonStream stream = new PhotonStream(true, null);
		vehicle.Sync.OnSerializeView(stream, new PhotonMessageInfo());
		return stream.ToArray();
	}

	static void Receive(VehicleController vehicle, params object[] message)
	{
		vehicle.Sync.OnSerializeView(new PhotonStream(false, message), new PhotonMessageInfo());
	}

	static void Near(Vector3 expected, Vector3 actual)
	{
		// Compares positions within 0.01 to allow for float error, naming both in the failure.
		Assert.True((expected - actual).magnitude < 0.01f, expected + " != " + actual);
	}

	static TutorialTarget Target(string fields)
	{
		// The JSON describes one TutorialTarget component with the given field values. The prefab
		// is read and instantiated, and one frame runs before it is returned.
		JsonElement prefab = JsonDocument.Parse("{ \"components\": [ { \"type\": \"RENRELOR.TutorialTarget\", \"fields\": " + fields + " } ] }").RootElement;
		TutorialTarget target = Object.Instantiate(Serializer.ReadPrefab(prefab).GetComponent<TutorialTarget>());
		TestGame.Frames(1);
		return target;
	}

	[Fact]
	public void NetworkSync_SendsState_CloneSnapsThenBlendsThenExtrapolates()
	{
		PhotonNetwork.Ping = 100;
		VehicleController own = Vehicle(), clone = Vehicle();
		own.transform.position = new Vector3(1f, 0f, 0f);
		own.transform.rotation = Quaternion.Euler(0f, 45f, 0f);
		own.GetComponent<Rigidbody>().velocity = new Vector3(0f, 0f, 10f);
		own.GetComponent<TurretController>().SetTurretAngle(30f);
		own.GetComponent<TurretController>().SetCannonAngle(-5f);

		// Five entries are written, beginning with position, rotation and velocity, as the
		// short-message test shows.
		object[] message = Send(own);
		Assert.Equal(5, message.Length);
		// The first message snaps the clone to the sender's position and turret angle.
		Receive(clone, message);
		Near(own.transform.position, clone.transform.position);
		Assert.Equal(30f, clone.GetComponent<TurretController>().Turret.localEulerAngles.y, 2);
		HistoryItem item = clone.GetComponent<NetworkSync>().CurrentHistoryItem;
		Assert.Equal(100, item.Ping);
		// The prediction is the position plus velocity times the 100 ms ping: (1,0,0) + (0,0,10) ×
		// 0.1 = (1,0,1).
		Near(new Vector3(1f, 0f, 1f), item.Prediction);

		own.transform.position = new Vector3(3f, 0f, 0f);
		Receive(clone, Send(own));
		// In steps of 0.1 s, the clone blends from (1,0,0) to (3,0,0) over two steps, passing
		// (2,0,0). It then extrapolates along z with the velocity of 10, reaching (3,0,1).
		clone.Sync.MoveClone(0.1f, false);
		Near(new Vector3(2f, 0f, 0f), clone.transform.position);
		clone.Sync.MoveClone(0.1f, false);
		Near(new Vector3(3f, 0f, 0f), clone.transform.position);
		clone.Sync.MoveClone(0.1f, false);
		Near(new Vector3(3f, 0f, 1f), clone.transform.position);

		// Respawn resets the turret to 0, and the next message snaps the clone again, back to
		// (1,0,0), instead of blending.
		clone.Sync.Respawn(Vector3.zero, Quaternion.identity, true, false);
		Assert.Equal(0f, clone.GetComponent<TurretController>().Turret.localEulerAngles.y, 2);
		Receive(clone, message);
		Near(new Vector3(1f, 0f, 0f), clone.transform.position);
		PhotonNetwork.Ping = 0;
	}

	[Fact]
	public void NetworkSync_VehicleWithoutTurret_CloneGetsTheCannonAngle()
	{
		// A prefab whose turret field is null, so the vehicle has no turret transform.
		JsonElement prefab = JsonDocument.Parse("{ \"components\": [ { \"type\": \"UnityEngine.Rigidbody\" }, { \"type\": \"RENRELOR.TurretController\", \"fields\": { \"turret\": null } }, { \"type\": \"RENRELOR.NetworkSync\" }, { \"type\": \"RENRELOR.VehicleController\" } ] }").RootElement;
		VehicleController tank = Serializer.ReadPrefab(prefab).GetComponent<VehicleController>();
		VehicleController own = Object.Instantiate(tank), clone = Object.Instantiate(tank);
		own.GetComponent<TurretController>().SetCannonAngle(-5f);

		Receive(clone, Send(own));
		// The -5 cannon angle reads back as 355 because Unity reports Euler angles in 0 to 360.
		Assert.Equal(355f, clone.GetComponent<TurretController>().Cannon.localEulerAngles.x, 2);
	}

	[Fact]
	public void NetworkSync_ShortMessage_FillsOnlyLeadingFields()
	{
		VehicleController clone = Vehicle();
		// Only position and rotation are sent, so the history item keeps zero velocity and turret.
		Receive(clone, new Vector3(4f, 0f, 0f), Quaternion.Euler(0f, 90f, 0f));
		HistoryItem item = clone.GetComponent<NetworkSync>().CurrentHistoryItem;
		Near(new Vector3(4f, 0f, 0f), item.Position);
		Assert.Equal(Vector3.zero, item.Velocity);
		Assert.Equal(0f, item.Turret);
	}

	[Fact]
	public void NetworkSync_ExplodedClone_Snaps()
	{
		VehicleController clone = Vehicle();
		Receive(clone, Vector3.zero, Quaternion.identity, Vector3.zero);
		Receive(clone, new Vector3(8f, 0f, 0f), Quaternion.identity, Vector3.zero);
		// With the second argument true, even a 0.01 step moves the clone all the way to (8,0,0).
		clone.Sync.MoveClone(0.01f, true);
		Near(new Vector3(8f, 0f, 0f), clone.transform.position);
	}

	[Fact]
	public void UnitBehaviour_FollowsInput_TurnsToCameraYaw_CameraFollows()
	{
		TestGame.Start();
		UnitBehaviour unit = new GameObject("Unit").AddComponent<UnitBehaviour>();
		unit.transform.position = new Vector3(5f, 0f, 5f);
		Camera camera = StaticType.MainCamera.Instance<IMainCamera>().Camera;
		// The camera has pitch 30 and yaw 90; only the yaw should reach the unit.
		camera.transform.rotation = Quaternion.Euler(30f, 90f, 0f);
		Input.SetAxis("Vertical", 0.5f);
		Input.SetAxis("Horizontal", -0.3f);
		TestGame.Frames(2);

		Animator animator = unit.GetComponentInChildren<Animator>();
		Assert.False(animator.GetBool("IsStopRU"));
		Assert.False(animator.GetBool("IsStopLU"));
		// InputMagnitude takes the vertical axis, 0.5, not the length of both axes (about 0.58),
		// and Horizontal passes through unchanged.
		Assert.Equal(0.5f, animator.GetFloat("InputMagnitude"));
		Assert.Equal(-0.3f, animator.GetFloat("Horizontal"));
		Assert.True(Quaternion.Euler(0f, 90f, 0f) == unit.transform.rotation);
		// The camera ends at the unit's position within 0.01.
		Near(unit.transform.position, camera.transform.position);
	}

	[Fact]
	public void UnitBehaviour_InputInDeadZone_StopsAndKeepsHeading()
	{
		TestGame.Start();
		UnitBehaviour unit = new GameObject("Unit").AddComponent<UnitBehaviour>();
		StaticType.MainCamera.Instance<IMainCamera>().Camera.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
		// With axes of only 0.05 and -0.09, the unit stops and keeps the identity rotation despite
		// the camera's yaw of 90.
		Input.SetAxis("Vertical", 0.05f);
		Input.SetAxis("Horizontal", -0.09f);
		TestGame.Frames(2);

		Assert.True(unit.GetComponentInChildren<Animator>().GetBool("IsStopRU"));
		Assert.True(Quaternion.identity == unit.transform.rotation);
	}

	[Fact]
	public void CameraEffects_ListensToBattleUnitsWeapons_UntilDestroyed()
	{
		GameManager game = TestGame.Start();
		CameraEffects effects = new GameObject("Camera").AddComponent<CameraEffects>();
		// A frame runs before the battle unit is announced.
		TestGame.Frames(1);
		VehicleController vehicle = new GameObject("Tank").AddComponent<VehicleController>();
		// Announcing the battle unit through the GameManager makes CameraEffects subscribe to its
		// weapon. A shot then starts a coroutine owned by the effects.
		game.Event(Message.UnitBattleCreated, vehicle);
		UnitWeapon weapon = (UnitWeapon) vehicle.Weapon;
		Assert.Contains(effects, weapon.Subscribers);
		weapon.Shoot();
		Assert.Contains(PlayerLoop.coroutines, c => c.owner == effects);

		// Destroying the effects' object also removes them from the GameManager's subscribers.
		Object.Destroy(effects.gameObject);
		Assert.DoesNotContain(effects, game.Subscribers);
	}

	[Fact]
	public void TutorialTarget_RegistersAndIsTheCommonOwnIndicator_CompleteHides()
	{
		TestGame.Start();
		// A null root makes Root fall back to the target's own transform. disableOnComplete makes
		// Complete deactivate the object.
		TutorialTarget target = Target("{ \"root\": null, \"disableOnComplete\": true }");
		// Exactly one target is registered with the BattleTutorial service.
		ITutorialTarget kept = Assert.Single(StaticType.BattleTutorial.Instance<BattleTutorial>().Targets);
		IIndicator indicator = target;
		Assert.Same(target, kept);
		Assert.Same(target.transform, kept.Root);
		Assert.True(indicator.IsMine && !indicator.IsHidden);
		Assert.Equal(TypeMapIndicator.Common, indicator.CurrentTypeMapIndicator);
		Assert.Equal(target.transform.position, indicator.Position);
		kept.Complete();
		Assert.False(target.gameObject.activeSelf);
	}

	[Fact]
	public void TutorialTarget_DisableOnStart_HiddenYetKept()
	{
		TestGame.Start();
		// disableOnStart deactivates the object, yet the target stays in the tutorial's list.
		TutorialTarget target = Target("{ \"disableOnStart\": true }");
		Assert.False(target.gameObject.activeSelf);
		Assert.Contains(target, StaticType.BattleTutorial.Instance<BattleTutorial>().Targets);
	}

	static Renderer Part(GameObject tank, string name)
	{
		GameObject part = new GameObject(name);
		part.transform.SetParent(tank.transform);
		return part.AddComponent<Renderer>();
	}

	[Fact]
	public void MaterialsContainer_InstancePerRenderer_LogsMissing_ForceRebuilds()
	{
		GameObject tank = new GameObject("Tank");
		Renderer body = Part(tank, "Body"), tracks = Part(tank, "Tracks");
		MaterialsContainer container = tank.AddComponent<MaterialsContainer>();
		Assert.Equal(2, container.Renderers.Count);
		// Destroying one renderer leaves a missing entry in the cached list. Reading Materials
		// logs it and keeps only the body's material.
		Object.Destroy(tracks);

		StringWriter log = new StringWriter();
		TextWriter console = System.Console.Out;
		System.Console.SetOut(log);
		Material material = Assert.Single(container.Materials).Value;
		System.Console.SetOut(console);
		Assert.Contains("some renderer in MaterialsContainer is NONE", log.ToString());
		Assert.Same(body.material, material);

		Renderer turret = Part(tank, "Turret");
		// A new child is not seen until InitRenderers(true) rebuilds the list, which drops the
		// destroyed renderer and adds the turret.
		Assert.Equal(2, container.Renderers.Count);
		container.InitRenderers(true);
		Assert.Equal(new[] { body, turret }, container.Renderers);
	}

	[Fact]
	public void MaterialsContainer_LeavesOutShadowsIgnoredStickersAndParticles()
	{
		GameObject tank = new GameObject("Tank");
		Renderer body = Part(tank, "Body");
		Part(tank, "BodyShadow");
		Part(tank, "Flag").gameObject.tag = "IgnoreMaterials";
		Part(tank, "Stickers").gameObject.AddComponent<StickerKit>();
		Part(tank, "Smoke").gameObject.AddComponent<ParticleSystem>();
		// Only the body is kept. The BodyShadow child, the IgnoreMaterials tag, the StickerKit and
		// the ParticleSystem object are all left out.
		Assert.Equal(new[] { body }, tank.AddComponent<MaterialsContainer>().Renderers);
	}

	[Fact]
	public void SoundContinuousState_FadesInOnAParentedSource_FadesOutFromWhereItIsThenStops()
	{
		TestGame.Start();
		Engine engine = new GameObject("Engine").AddComponent<Engine>();
		Hum hum = new Hum();
		// Playing creates a looping AudioSource under the engine with the clip Sounds/7.
		hum.Play(true, engine, true);
		AudioSource source = engine.GetComponentInChildren<AudioSource>();
		Assert.Equal("Sounds/7", source.clip.name);
		Assert.True(source.loop && source.isPlaying);

		TestGame.Frames(15);
		// Fifteen frames into the fade-in, the volume is about half.
		Assert.InRange(source.volume, 0.4f, 0.6f);

		// Stopping fades from the current volume. After eight frames it is near 0.25 and still
		// playing; ten more frames reach 0 and stop the source.
		hum.Play(false, engine, true);
		TestGame.Frames(8);
		Assert.InRange(source.volume, 0.2f, 0.3f);
		Assert.True(source.isPlaying);
		TestGame.Frames(10);
		Assert.Equal(0f, source.volume);
		Assert.False(source.isPlaying);
	}

	[Fact]
	public void SoundContinuousState_RepeatedPlay_DoesNothing()
	{
		TestGame.Start();
		Engine engine = new GameObject("Engine").AddComponent<Engine>();
		Hum hum = new Hum();
		hum.Play(true, engine, false);
		// A second Play in the same state adds no second source.
		hum.Play(true, engine, false);
		Assert.Single(engine.GetComponentsInChildren<AudioSource>());
	}
}
