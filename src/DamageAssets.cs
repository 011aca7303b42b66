/*
 * Holds the scene references for spell hint icons: the hint prefab and the transform that new
 * hints are spawned under. Both are reached through the static Instance, which Awake sets.
 */
using UnityEngine;

public class DamageAssets : MonoBehaviour
{
    public static DamageAssets Instance { get; private set; } // инициализация

    [SerializeField] public Transform pfDamageMagic; // объект подсказки

    [SerializeField] public Transform damageMagicPosition; // позиция объектов инициализации подсказки
    [SerializeField] private Sprite emptySprite;


    private void Awake()
    {
        Instance = this;
    }
}
