/*
 * Tracks the weapon of each unit announced by the game manager and subscribes to it, then starts a
 * coroutine that waits `time` seconds whenever a weapon-use message arrives. Subscriptions to the
 * manager and to every tracked weapon are removed on destroy.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace RENRELOR
{
  public class CameraEffects : MonoBehaviour, ISubscriber
  {
    private ICamera camera;
    private List<IUnitWeapon> weapons = new List<IUnitWeapon>();
    [SerializeField]
    private float effectPoint = 2.5f;
    [SerializeField]
    private float effectFOV = 1f;
    [SerializeField]
    private float time = 0.3f;

    IEnumerator ShotEffect(float t)
    {
      yield return new WaitForSeconds(t);
    }

    private void Start()
    {
      StaticType.GameManager.AddSubscriber(this);
      camera = GetComponentInChildren<ICamera>();
    }

    private void OnDestroy()
    {
      // Unsubscribes so the manager and the weapons stop messaging a destroyed component.
      StaticType.GameManager.RemoveSubscriber(this);
      weapons.ForEach(weapon => weapon.RemoveSubscriber(this));
    }

    public string Description
    {
      get { return "[CameraEffects] " + name; }
      set { name = value; }
    }

    public void Reaction(Message message, params object[] parameters)
    {
      switch (message)
      {
        case Message.UnitBattleCreated:
          // The unit behaviour must be the first message parameter. Its weapon is subscribed
          // through the last list entry, so adding it must come first.
          weapons.Add(parameters.Get<IUnitBehaviour>(0).Weapon);
          weapons[weapons.Count - 1].AddSubscriber(this);
          break;
        case Message.WeaponUsed:
          StartCoroutine(ShotEffect(time));
          break;
      }
    }
  }
}
