/*
 * Forwards pointer clicks, enters and exits on a tab to its TabGroup, and lets the group set the
 * tab's background sprite.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TabButton : MonoBehaviour, IPointerClickHandler, IPointerEnterHandler, IPointerExitHandler
{

    [SerializeField]
    private TabGroup tabGroup;

    private Image back;

    public void SetBack(Sprite sprite)
    {
        back.sprite = sprite;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        tabGroup.OnTabSelected(this);
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        tabGroup.OnTabEnter(this);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        tabGroup.OnTabExit(this);
    }

    /// <summary>
    /// The Image is cached here, and SetBack relies on it. Start also registers the tab with its
    /// group.
    /// </summary>
    private void Start()
    {
        back = GetComponent<Image>();
        tabGroup.Subscribe(this);
    }

}
