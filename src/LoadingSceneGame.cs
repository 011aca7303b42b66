/*
 * When a scene wakes, restores the player's stats from a saved file into the static
 * PlayerCharacter, PlayerTalants and PlayerSkills. It then fills the shared EnemyInfo asset with
 * every active enemy-layer object in the scene and removes enemies whose names are in the defeated
 * list. Last, it places the player. The order matters: the defeated list and the saved position
 * come from the save, and name matching needs the refilled enemy list. A battle enemy stored in
 * EnemyButtle marks a return from battle, and its name is added to the defeated list; otherwise
 * the previously defeated enemies are destroyed directly.
 */
using Assets.Characters.Player;
using System.Linq;

using UnityEngine;


public class LoadingSceneGame : MonoBehaviour
{
   
    private EnemyInfo enemiesAll;  // Все враги во всех сценах
    private EnemyButtle enemiesButtle;  // Враг, к который встретился
    private int enemyLayer = 6;  // Слой врагов
    private bool isSaveDefeatedMonster = false;  // Проверка убитого монстра
    private DataPlayerSerializer dataPlayerSerializer;

    private void InitLoadDataPlayer(DataPlayerSerializer dataPlayerSerializer)
    {
        PlayerCharacter.PositionPlayer = new Vector3(dataPlayerSerializer.PositionX, dataPlayerSerializer.PositionY, dataPlayerSerializer.PositionZ);
        PlayerCharacter.Attack = dataPlayerSerializer.Attack;
        PlayerCharacter.Defense = dataPlayerSerializer.Defense;
        PlayerCharacter.Health = dataPlayerSerializer.Health;
        PlayerCharacter.HealthMax = dataPlayerSerializer.HealthMax;
        PlayerCharacter.Mana = dataPlayerSerializer.Mana;
        PlayerCharacter.ManaMax = dataPlayerSerializer.ManaMax;
        PlayerCharacter.Speed = dataPlayerSerializer.Speed;
        PlayerCharacter.Intellect = dataPlayerSerializer.Intellect;
        PlayerCharacter.Lucky = dataPlayerSerializer.Lucky;
        PlayerCharacter.Ratio = dataPlayerSerializer.Ratio;
        PlayerCharacter.Level = dataPlayerSerializer.Level;
        PlayerCharacter.Exp = dataPlayerSerializer.Exp;
        PlayerCharacter.Money = dataPlayerSerializer.Money;
        PlayerTalants.CountTalant = dataPlayerSerializer.CountTalant;
        PlayerTalants.LvlAttack = dataPlayerSerializer.LvlAttack;
        PlayerTalants.LvlDefence = dataPlayerSerializer.LvlDefence;
        PlayerTalants.LvlSpeed = dataPlayerSerializer.LvlSpeed;
        PlayerTalants.LvlManaMax = dataPlayerSerializer.LvlMana;
        PlayerTalants.LvlIntellect = dataPlayerSerializer.LvlIntellect;
        PlayerTalants.LvlLucky = dataPlayerSerializer.LvlLucky;
        PlayerSkills.SkillsCount = dataPlayerSerializer.SkillsCount;
        PlayerSkills.SetUnlockedPlayer(dataPlayerSerializer.List);
        PlayerCharacter.EnemyDefeated = dataPlayerSerializer.EnemyDefeated;

        // A saved position other than the origin marks a load from a save. A position of exactly
        // (0,0,0) leaves the flag false, and Awake then uses the battle enemy's position instead.
        isSaveDefeatedMonster = PlayerCharacter.PositionPlayer != new Vector3(0, 0, 0);

    }

    private void Awake()
    {
        // Must run first; the enemy filtering and the player placement below depend on the
        // restored values.
        dataPlayerSerializer = BinarySerializer.DeserializePlayer();
        InitLoadDataPlayer(dataPlayerSerializer);

        enemiesAll = Resources.Load<EnemyInfo>("Enemies/Enemies_all");
        enemiesButtle = Resources.Load<EnemyButtle>("Enemies/Buttle/EnemyButtle");

        // FindObjectsOfType returns only active objects, so inactive enemies are never collected
        // or removed here.
        GameObject[] obj = FindObjectsOfType(typeof(GameObject)) as GameObject[];
        // The asset loaded from Resources stays in memory across scene loads. Clearing it drops
        // the entries from the previous scene before the refill.
        enemiesAll.Enemies.Clear();
        FullEnemyAll(obj);

        // The ?. returns null when no enemy is stored, and a blank name is treated the same, so
        // only a named battle enemy takes this branch.
        if (!string.IsNullOrWhiteSpace(enemiesButtle.Enemies?.PrefabName)) // проверка на null
        {
            Debug.Log("Монстр повержен! " + enemiesButtle.Enemies.PrefabName);
            PlayerCharacter.EnemyDefeated.Add(enemiesButtle.Enemies.PrefabName);

            // Loops over a copy, so a change to EnemyDefeated during the loop does not break the
            // enumeration.
            foreach (string mon in PlayerCharacter.EnemyDefeated.ToList())
            {
                for(int i = 0; i < enemiesAll.Enemies.Count; i++)
                {
                    if (enemiesAll.Enemies[i].name is string name && ( name == mon )) // Монстр повержен! 
                    {
                        // Every other defeated name is killed. The enemy just beaten is killed
                        // here only when loading from a save.
                        if (mon != enemiesButtle.Enemies.PrefabName || isSaveDefeatedMonster)
                        {
                            // Dead() removes the enemy from this same list, so the next one
                            // moves to index i.
                            enemiesAll.Enemies[i].gameObject.GetComponent<Enemies>().Dead();
                            i--;
                        }
                    }
                }
            }
        }
        else if(PlayerCharacter.EnemyDefeated.Count != 0)
        {
            foreach(string mon in PlayerCharacter.EnemyDefeated)
            {
                for (int i = 0; i < enemiesAll.Enemies.Count; i++)
                {
                    if (mon == enemiesAll.Enemies[i].name)
                    {
                        // Destroy takes effect at the end of the frame, so the list entry goes at
                        // once while the GameObject remains until then.
                        Destroy(enemiesAll.Enemies[i].gameObject);
                        enemiesAll.Enemies.RemoveAt(i);
                    }

                }
            }
        }

        // Expects exactly one object tagged Player to be present in the scene.
        GameObject player = GameObject.FindGameObjectWithTag("Player");

        if (!isSaveDefeatedMonster)
        {
            // If no battle enemy is stored, the player keeps its position from the scene.
            if (enemiesButtle.Enemies != null)
            {
                var positionSpawn = enemiesButtle.Enemies.Position;
                player.transform.localPosition = positionSpawn;
                player.transform.position = positionSpawn;

            }
        }
        else
        {
            // Restores the position read from the save.
            player.transform.position = PlayerCharacter.PositionPlayer;
        }

        // The flag is recalculated from the save on every load, so it is reset once placement is
        // done.
        isSaveDefeatedMonster = false;
    }

    /// <summary>
    /// Appends each object whose layer equals enemyLayer (6), in the order FindObjectsOfType
    /// returned them.
    /// </summary>
    private void FullEnemyAll(GameObject[] obs)
    {
        for (int i = 0; i < obs.Length; i++)
        {
            if (obs[i].layer == enemyLayer)
            {
                enemiesAll.Enemies.Add(obs[i]);
            }
        }
    }

}
