/*
 * Relays three parameterless public methods to matching GameKeyboards methods; gameKeyboards must
 * be assigned in the Inspector.
 */
using UnityEngine;

public class EnemyClass : MonoBehaviour
{
    [Header("Скрипт: битва с монстром")]
    [SerializeField] private GameKeyboards gameKeyboards;

    public void AttackPlayer()  // Событие для сближение с монстра
    {
        gameKeyboards.IsAttackEnemyAnimationStart();
    }

    public void AttackPlayerEnd()
    {
        gameKeyboards.IsAttackEnemyAnimationEnd();
    }

    public void PerehodNaPlayer()
    {
        gameKeyboards.PerehodEnemy();
    }
}
