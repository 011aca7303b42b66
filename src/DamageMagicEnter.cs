/*
 * Shows a shared hint canvas while the pointer is over a spell icon and hides it when the pointer
 * leaves. On enter it finds the canvas and text by tag. It then scans every InfoSpell under the
 * DamageMagic resources folder and shows the description of the one whose Icon is the hovered
 * Image's sprite. Finally it copies the hovered object's Rollback child text and its sprite into
 * this component's own fields.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class DamageMagicEnter : MonoBehaviour, IPointerExitHandler, IPointerEnterHandler
{
    private Canvas canvasDamageMagic;
    private TextMeshProUGUI textDamageMagic;
    [SerializeField] private TextMeshProUGUI textRollback;
    [SerializeField] private Image imageMagic;

    public void OnPointerEnter(PointerEventData eventData) // при входе
    {
        // Found by tag on each enter; OnPointerExit and OnDestroy reuse the reference stored here.
        canvasDamageMagic = GameObject.FindGameObjectWithTag("DamageMagicCanvas").GetComponent<Canvas>();
        canvasDamageMagic.enabled = true;

        textDamageMagic = GameObject.FindGameObjectWithTag("DamageMagicText").GetComponent<TextMeshProUGUI>();

        // If several spells share the hovered sprite, the last one loaded wins, because each match
        // overwrites the text.
        foreach (InfoSpell spell in Resources.LoadAll("SpellMagic/DamageMagic", typeof(InfoSpell)))
        {
            Image image = eventData.pointerEnter.GetComponent<Image>();

            // When at least one spell is loaded, a hovered object without an Image hides the
            // canvas and returns before the rollback text or the sprite are touched.
            if (image == null)
            {
                canvasDamageMagic.enabled = false;
                return;
            }
            if (spell.Icon == image.sprite)
            {
                textDamageMagic.text = spell.Description;
            }
        }

        Transform objRollback = eventData.pointerEnter.transform.Find("Rollback");
        if (textRollback != null && objRollback != null)
        {
            var textMesh = objRollback.GetComponent<TextMeshProUGUI>();
            if (textMesh != null)
            {
                textRollback.text = textMesh.text;
            }
        }

        if (textRollback != null)
        {
            imageMagic.sprite = eventData.pointerEnter.GetComponent<Image>().sprite;
        }
    }

    public void OnPointerExit(PointerEventData eventData) // при выходе
    {
        canvasDamageMagic.enabled = false;
        textDamageMagic.text = "Какой-то текст";
    }

    private void OnDestroy()
    {
        // Covers the case where the pointer never entered, so the canvas was never looked up.
        if (canvasDamageMagic == null)
            return;

        canvasDamageMagic.enabled = false;
    }
}
