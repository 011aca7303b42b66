/*
 * Forwards trigger entries to the SwordAttack found on itself or its parents at start, logging
 * this object's name if none exists.
 */
using UnityEngine;

public class TriggerAttack : MonoBehaviour
{

    private SwordAttack swordAttack;

    void Start()
    {
        swordAttack = GetComponentInParent<SwordAttack>();
    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        if (swordAttack == null) {
            Debug.LogError($"{transform.name} null");
            return;
        }
        swordAttack.OnTriggerEnter2DAttack(col);
    }

}
