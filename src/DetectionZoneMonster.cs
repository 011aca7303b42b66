/*
 * Keeps at most one "Player" collider inside this trigger zone and mirrors its presence in the
 * parent Animator's "IsMoving" flag. Enemies.FixedUpdate polls GetDetectedObject each physics step
 * to steer toward whatever is held here.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class DetectionZoneMonster : MonoBehaviour
{
    private List<Collider2D> detectedObject;

    private string tagTarget = "Player";
    private string parameterMove = "IsMoving";
    [SerializeField] private Collider2D col;
    private Animator animator;

    void Start()
    {
        detectedObject = new List<Collider2D>();

        animator = GetComponentInParent<Animator>();
        animator.SetBool(parameterMove, false);
    }

    /// <summary>
    /// Returns the single tracked collider, or null when the zone is empty.
    /// </summary>
    public Collider2D GetDetectedObject()
    {
        if (detectedObject.Count > 0)
        {
            return detectedObject[0];
        }

        return null;
    }

    private void OnTriggerEnter2D(Collider2D collider)
    {
        // The Count check means a second player collider entering while one is held is ignored.
        if (collider.gameObject.tag == tagTarget && detectedObject.Count == 0)
        {
            animator.SetBool(parameterMove, true);
            
            detectedObject.Add(collider);
        }
    }

    private void OnTriggerExit2D(Collider2D collider)
    {
        // Only a collider that was actually stored can clear the flag, so an untracked one leaving
        // changes nothing.
        if (collider.gameObject.tag == tagTarget && detectedObject.FirstOrDefault(x => x == collider) != null)
        {
            animator.SetBool(parameterMove, false);

            detectedObject.Remove(collider);
        }
    }

    private void OnDestroy()
    {
        // Null-conditional, because the list is created in Start and may not exist yet if the
        // object is destroyed first.
        detectedObject?.Clear();
    }
}
