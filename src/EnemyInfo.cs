/*
 * A shared list of GameObjects; LoadingSceneGame clears it and refills it with the scene's
 * enemy-layer objects.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "Enemies", menuName = "EnemyManagment/New Enemies")]
public class EnemyInfo : ScriptableObject
{
    [SerializeField] private List<GameObject> enemies;
    public List<GameObject> Enemies { get => enemies; set => enemies = value; }
}
