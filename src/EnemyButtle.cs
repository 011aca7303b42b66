/*
 * Holds one Enemies reference and one GameObject in a shared asset. SetEnemies stores both and
 * returns the enemy. RemoveEnemies clears only the enemy. LoadingSceneGame reads Enemies when a
 * scene loads.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "EnemyButtle", menuName = "EnemyManagment/EnemeButtle 1 раз")]
public class EnemyButtle : ScriptableObject
{
    [SerializeField] private Enemies enemies;
    [SerializeField] private GameObject obj;
    public Enemies Enemies { get => enemies; set => enemies = value; }
    public GameObject Obj { get => obj; set => obj = value; }

    public Enemies SetEnemies(Enemies enemies, GameObject obj)
    {
        this.enemies = enemies;
        this.obj = obj;
        return this.enemies;
    }

    public void RemoveEnemies()
    {
        // Only the enemy is cleared; obj keeps its last value.
        enemies = null;
    }
}
