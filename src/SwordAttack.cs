/*
 * Drives a four-direction sword hit. Each Attack method enables one directional collider only when
 * none is enabled, and StopAttack disables all four, so at most one hit zone is live at a time.
 * Child TriggerAttack components forward their trigger hits to OnTriggerEnter2DAttack, which
 * damages enemies and knocks them back.
 */
using UnityEngine;

public class SwordAttack : MonoBehaviour
{

    [SerializeField]
    private Collider2D swordColliderRight;
    [SerializeField]
    private Collider2D swordColliderLeft;
    [SerializeField]
    private Collider2D swordColliderUp;
    [SerializeField]
    private Collider2D swordColliderDown;

    [SerializeField]
    private float knockBackForce = 15f;

    /// <summary>
    /// Only colliders on layer 6 are treated as enemies.
    /// </summary>
    private int ENEMYLAYER = 6;

    private Vector3 vectorZero = new Vector3(0, 0, 0);

    void Start()
    {
        if (swordColliderRight == null)
        {
            Debug.LogWarning("Добавьте swordColliderRight");
        }

        if (swordColliderLeft == null)
        {
            Debug.LogWarning("Добавьте swordColliderLeft");
        }

        if (swordColliderUp == null)
        {
            Debug.LogWarning("Добавьте swordColliderUp");
        }

        if (swordColliderDown == null)
        {
            Debug.LogWarning("Добавьте swordColliderDown");
        }
    }

    private void Update()
    {
        // Keeps the sword pinned to its parent's origin every frame.
        if (transform.localPosition != vectorZero)
        {
            transform.localPosition = vectorZero;
        }
    }

    public void AttackRight()
    {
        if (ValidateTriggerAttack())
        {
            swordColliderRight.enabled = true;
        }
    }

    public void AttackLeft()
    {
        if (ValidateTriggerAttack())
        {
            swordColliderLeft.enabled = true;
        }
    }

    public void AttackUp()
    {
        if (ValidateTriggerAttack())
        {
            swordColliderUp.enabled = true;
        }
    }

    public void AttackDown()
    {
        if (ValidateTriggerAttack())
        {
            swordColliderDown.enabled = true;
        }
    }

    /// <summary>
    /// Returns true only when all four colliders are off. An attack started while another is still
    /// live is ignored until StopAttack runs.
    /// </summary>
    private bool ValidateTriggerAttack()
    {
        int count = 0;
        if (swordColliderUp.enabled) count++;
        if (swordColliderDown.enabled) count++;
        if (swordColliderRight.enabled) count++;
        if (swordColliderLeft.enabled) count++;
        return count == 0;
    }

    public void StopAttack()
    {
        swordColliderRight.enabled = false;
        swordColliderLeft.enabled = false;
        swordColliderUp.enabled = false;
        swordColliderDown.enabled = false;
    }

    public void OnTriggerEnter2DAttack(Collider2D col)
    {
        if (col.gameObject.layer != ENEMYLAYER) return;

        IObjectSpecificationsMonster enemy = col.GetComponent<IObjectSpecificationsMonster>();
        if (enemy != null)
        {
            Vector3 positionHolder = transform.parent.position;
            // Knockback points from the parent to the target and is scaled to knockBackForce. For
            // example, an offset of (3, 4, 0) normalizes to (0.6, 0.8, 0) and becomes (9, 12) with
            // the default force of 15.
            Vector2 knockBackValue = (col.transform.position - positionHolder).normalized * knockBackForce;
            // Damage is the sum of the character's and the equipment's attack values.
            enemy.OnHit(PlayerCharacter.Attack + PlayerEquipment.Attack, knockBackValue);
        }
    }

}
