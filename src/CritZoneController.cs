/*
 * Maps hit colliders to crit zones. GetCoefficient returns a zone's damage multiplier, or 1 when
 * the collider is null or belongs to no zone. Buff checks and health changes go to the matching
 * zone and are ignored when there is none.
 */
using System.Collections.Generic;
using UnityEngine;

namespace RENRELOR
{
  public class CritZoneController : MonoBehaviour, ICritZoneController
  {
    [SerializeField]
    private CritZone[] critZones;

    private Dictionary<Collider, float> koefficients;

    /// <summary>
    /// The cache is built on first access. If zones share a collider, the first zone's coefficient
    /// wins. Later changes to critZones are not picked up.
    /// </summary>
    private Dictionary<Collider, float> Koefficients{ get
    {
      if (koefficients == null)
      {
        koefficients = new Dictionary<Collider, float>();

        for (int i = 0; i < critZones.Length; ++i)
        {
          if (koefficients.ContainsKey(critZones[i].Collider))
            continue;

          koefficients.Add(critZones[i].Collider, critZones[i].Koefficient);
        }
      }

      return koefficients;
    } }

    public float GetCoefficient(Collider collider)
    {
      float koefficient = 1;

      if (collider == null || !Koefficients.TryGetValue(collider, out koefficient))
        return 1;

      return koefficient;
    }

    public void CheckOnBuffs(IBuffController buffController, Collider collider)
    {
      var critZone = GetCritZoneByCollider(collider);

      if (critZone == null)
        return;

      critZone.CheckBuffs(buffController);
    }

    public void ChangeHealth(int delta, Collider collider)
    {
      var critZone = GetCritZoneByCollider(collider);

      if (critZone == null)
        return;

      critZone.ChangeHealth(delta);
    }
    
    /// <summary>
    /// This linear scan also picks the first matching zone, so it agrees with the cache.
    /// </summary>
    private CritZone GetCritZoneByCollider(Collider collider)
    {
      for (int i = 0; i < critZones.Length; ++i)
      {
        if (critZones[i].Collider != collider)
          continue;

        return critZones[i];
      }

      return null;
    }
  }
}
