/*
 * Handles a monster's death by destroying the whole GameObject this component sits on.
 */
using UnityEngine;
using Assets.Characters.Enemy;
using Assets.Characters.Enemy.ScriptsEnemy;

namespace Assets.Characters.Enemy.Slime
{
    public class FuncMonster : MonoBehaviour, IFuncMonster
    {
        public void Dead()
        {
            Destroy(gameObject);
        }
    }
}
