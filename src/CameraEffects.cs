using System.Collections;
using UnityEngine;

namespace RENRELOR
{
  public class CameraEffects : MonoBehaviour, ISubscriber
  {
    private ICamera camera;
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
      // Unsubscribes so the manager stops messaging a destroyed component.
      StaticType.GameManager.RemoveSubscriber(this);
    }

    public string Description
    {
      get { return "[CameraEffects] " + name; }
      // The setter renames the GameObject, while the getter adds a prefix, so a value read back
      // differs from the one written.
      set { name = value; }
    }

    public void Reaction(Message message, params object[] parameters)
    {
      switch (message)
      {
        case Message.UnitBattleCreated:
          // Each unit created in battle gets its weapon subscribed, so its WeaponUsed messages
          // reach this Reaction. Parameter 0 must be an IUnitBehaviour.
          parameters.Get<IUnitBehaviour>(0).Weapon.AddSubscriber(this);
          break;
        case Message.WeaponUsed:
          StartCoroutine(ShotEffect(time));
          break;
      }
    }
  }
}
