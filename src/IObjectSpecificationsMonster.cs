/*
 * Contract for a spawnable monster: its prefab name and spawn position, its combat stats, a
 * read-only boss flag, and hit and death handling. FallingMeteorSpell reads IsBoss to skip bosses
 * and calls OnHit with knockback.
 */
using UnityEngine;
public interface IObjectSpecificationsMonster
{
  #region  Prefab
  string PrefabName { get; set; }
  #endregion
  #region  GameObject spawn
  Vector3 Position { get; set; }
  #endregion
  #region  Objects
  string Name { get; set; }
  float Attack { get; set; }
  float Defense { get; set; }
  float Health { get; set; }
  float HealthMax { get; set; }
  float Speed { get; set; }
  float Intellect { get; set; }
  float Lucky { get; set; }
  float Ratio { get; set; }
  int Exp { get; set; }
  int Rollback { get; set; }
  bool IsBoss { get; }
  #endregion
  #region Damage
  void OnHit(float damage);
  void OnHit(float damage, Vector2 knockback);
  void Dead();
  #endregion
}
