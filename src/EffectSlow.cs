using System.Collections;
using UnityEngine;

/// <summary>
/// Fades a slow marker out over a whole number of seconds, then re-enables the parent's
/// DetectionZone.
/// </summary>
public class EffectSlow : MonoBehaviour
{
    // эффект замедления при в эпицентре магии \\

    private int slow = 1;
    private float transparentDifference = 1f; // (все время уменьшается, чтоб появился эффект плавного исчезновения)
    private GameObject detectionZone;
    private SpriteRenderer objImage;

    public void Init(int slow) // привязка
    {
        this.slow = slow; // время замедления

        // Destroy runs at the end of the frame, so the code below still runs; the coroutine then
        // re-enables the zone at once.
        if (slow <= 0)
            Destroy(gameObject);

        // Alpha step per second: with slow 4, alpha goes 1, 0.75, 0.5, 0.25 before removal.
        this.transparentDifference /= slow; // присваиваю
        objImage = GetComponent<SpriteRenderer>();
        // Needs a sibling named "DetectionZone" under the parent.
        detectionZone = this.transform.parent.Find("DetectionZone").gameObject;
        detectionZone.SetActive(false); // отлючаю точку от которой все двигаются
        StartCoroutine(UpdateTimeSecond());
    }

    private IEnumerator UpdateTimeSecond()
    {
        float transparent = 1f; // прозрачность на начало

        while (true)
        {
            if (slow <= 0) // если время замедления вышло
            {
                detectionZone.SetActive(true);
                // Destroy also stops this coroutine after the current yield, so the loop does not
                // run again.
                Destroy(gameObject);
            }

            objImage.color = new Color(objImage.color.r, objImage.color.g, objImage.color.b, transparent); // присваиваю эффект
            transparent -= transparentDifference;
            slow--; // что кончилось замедделение
            yield return new WaitForSeconds(1);
        }
    }
}
