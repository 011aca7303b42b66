/*
 * Contract for anything that has health, takes hits with or without knockback, and can remove
 * itself.
 */
using UnityEngine;

namespace Assets.Characters.Enemy
{
  public interface IDamageble
  {
    float Health { get; set; }
    void OnHit(float damage, Vector2 knockback);
    void OnHit(float damage);
    void RemoveObject();
  }
}
