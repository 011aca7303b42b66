using UnityEngine;

/// <summary>
/// Receives attack animation events and forwards them to the keyboard handler.
/// </summary>
public class PlayerClass : MonoBehaviour
{
    [SerializeField] private GameKeyboards gameKeyboards; // выключает клавиатуру на время атаки (избегаем баги и ошибки)

    // события анимации атаки
    public void AttackMonster()
    {
        // Calls must be paired with AttackMonsterEnd, or input stays blocked by the attack state.
        gameKeyboards.IsAttackPlayerAnimationStart();
    }

    public void AttackMonsterEnd()
    {
        gameKeyboards.IsAttackPlayerAnimationEnd();
    }


    /// <summary>
    /// Passes through to GameKeyboards.PerehodPlayer for animation events on this object.
    /// </summary>
    public void PerehodNaEnemy() // копия на случай, если в другом оьэкте
    {
        gameKeyboards.PerehodPlayer();
    }
}
