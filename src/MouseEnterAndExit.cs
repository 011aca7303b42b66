/*
 * Forwards pointer enter and exit on a UI element to UnityEvents assigned in the inspector, and
 * shows a help canvas only while the pointer is over the element.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class MouseEnterAndExit : MonoBehaviour, IPointerExitHandler, IPointerEnterHandler
{
    public UnityEvent onPointerEnter;
    public UnityEvent onPointerExit;

    [SerializeField]
    private Canvas canvasSpecificHelp;

    public void OnPointerEnter(PointerEventData eventData)
    {
        onPointerEnter.Invoke();
        canvasSpecificHelp.gameObject.SetActive(true);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        onPointerExit.Invoke();
        canvasSpecificHelp.gameObject.SetActive(false);
    }
}
