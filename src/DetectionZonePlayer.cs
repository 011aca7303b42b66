using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Tracks player colliders inside an enemy's near trigger zone.
/// </summary>
public class DetectionZonePlayer : MonoBehaviour
{
    // Ближнее зрение у врагов \\

    private List<Collider2D> detectedObject;
    /// <summary>
    /// Compared with the layer index, not a layer mask.
    /// </summary>
    private int layer = 6; // 6 == Player Layer !!!

    private void Start()
    {
        detectedObject = new List<Collider2D>();
    }

    public List<Collider2D> GetDetectedObjects => detectedObject;

    private void OnTriggerEnter2D(Collider2D collider) // если игрок в зоне -- добавить для преследования
    {
        if (collider.gameObject.layer == layer)
        {
            detectedObject.Add(collider);
        }
    }

    private void OnTriggerExit2D(Collider2D collider) // если игрок убежал из зоны видимости -- удалить для преследования
    {
        if (collider.gameObject.layer == layer)
        {
            // Remove does nothing if the collider was never added, for example when it was already
            // inside before Start.
            detectedObject.Remove(collider);
        }
    }

    private void OnDestroy()
    {
        detectedObject.Clear();
    }
}
