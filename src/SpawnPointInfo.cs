/*
 * Stores a 2D point in an asset; Save sets both coordinates in one call, with the same effect as
 * setting X and Y.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "SpawnPointInfo", menuName = "GamePlay/Spawn/SpawnPoint")]
public class SpawnPointInfo : ScriptableObject
{
    [SerializeField] private float x;
    [SerializeField] private float y;

    public float X { get => x; set => x = value; }
    public float Y { get => y; set => y = value; }

    public void Save(float x, float y)
    {
        this.x = x;
        this.y = y;
    }

}
