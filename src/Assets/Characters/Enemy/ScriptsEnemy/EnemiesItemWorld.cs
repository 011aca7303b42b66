/*
 * Holds an enemy's drops as two serialized lists that are filled together, so the item at an index
 * goes with the count at the same index.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Characters.Enemy.ScriptsEnemy
{
    [Serializable]
    public class EnemiesItemWorld
    {
        [field: SerializeField]
        public List<ItemInfo> ItemWorld { get; set; } = new List<ItemInfo>();
        [field: SerializeField]
        public List<int> Count { get; set; } = new List<int>();

        public EnemiesItemWorld()
        {

        }

        /// <summary>
        /// Starts both lists with one matching entry.
        /// </summary>
        public EnemiesItemWorld(ItemInfo itemInfo, int count)
        {
            ItemWorld.Add(itemInfo);
            Count.Add(count);
        }
    }

}
