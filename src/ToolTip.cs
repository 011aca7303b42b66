/*
 * Handles pointer events on skill UI elements tagged SkillCommon. Hover shows the shared
 * ToolTipManager next to the element, exit hides it, and click asks the manager to check the
 * unlock with the clicked object's name and this price, then shows the tooltip again. Each ToolTip
 * has its own name, description, price and anchor corner. All of them write to the same manager's
 * RectTransform, so the last one to act sets its placement.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


/// <summary>
/// Відображення підказок для кожної здібності
/// </summary>
public class ToolTip : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler
{

    [SerializeField] ToolTipManager toolTipManager;

    /// <summary>
    /// Pick one min/max pair from the headers above. min also becomes the tooltip's pivot, and it
    /// decides which way the offset points.
    /// </summary>
    [Header("В центре:\nMin 0 0\nMax 1 1")]
    [Header("Нижний левый угол:\nMin 0 0\nMax 0 0")]
    [Header("Нижний середина:\nMin 0.5 0\nMax 0.5 0")]
    [Header("Нижний правый угол:\nMin 1 0\nMax 1 0")]
    [Header("Верхний левый угол:\nMin 0 1\nMax 0 1")]
    [Header("Верхняя середина:\nMin 0.5 1\nMax 0.5 1")]
    [Header("Верхний правый угол:\nMin 1 1\nMax 1 1")]
    [SerializeField] Vector2 min; 
    [SerializeField] Vector2 max;

    [Header("Название")]
    [SerializeField] string nameSkill;
    [Header("Описание")]
    [SerializeField] string descriptionSkills;
    [Header("Цена")]
    [SerializeField] int priceSkills;

    const string skillTag = "SkillCommon";



    public void OnPointerEnter(PointerEventData eventData)
    {
        // Checks the tag of the object under the pointer, not of this component, so events from
        // untagged child objects are ignored.
        if (eventData.pointerEnter.tag == skillTag )
        {
           TolTipInfoSkill(eventData);
        }
    }

    /// <summary>
    /// Выбор конкретной способности 
    /// </summary>
    private void TolTipInfoSkill(PointerEventData eventData)
    {

        // Настраивание координаты ToolTip
        toolTipManager.transform.GetComponent<RectTransform>().anchorMin = min;
        toolTipManager.transform.GetComponent<RectTransform>().anchorMax = max;
        // Using min as the pivot anchors the tooltip by the chosen corner, so it extends away from
        // that corner.
        toolTipManager.transform.GetComponent<RectTransform>().pivot = min;

        // Изображение
        var image = eventData.pointerEnter.GetComponent<Image>();

        // Отступ
        Vector3 offset = new Vector3(0.12f, 0.12f, 0f);

        // X
        if (min.x == 0.5 || min.y == 0.5)
        {
            offset.x = 0f;
            offset.y *= min.y == 0 ? 1 : -1;
        }
        else
        {
            if (min.y > 0.5f)
            {
                offset.x *= min.x == 0f ? 1 : -1;
            }
            else if (min.y < 0.5f)
            {
                offset.x *= min.x == 0f ? -1 : 1;
            }
        }

        // Координаты
        toolTipManager.transform.GetComponent<RectTransform>().position 
            = eventData.pointerEnter.GetComponent<RectTransform>().position + offset;

        // Вывод
        toolTipManager.SetAndShowToolTip(image, nameSkill, descriptionSkills, priceSkills);
    }


    public void OnPointerExit(PointerEventData eventData)
    {
        if (eventData.pointerEnter.tag == skillTag)
        {
            // Hides the tooltip only when the pointer leaves a tagged skill element.
            toolTipManager.HideToolTip();
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (eventData.pointerEnter.tag == skillTag)
        {
            // Проверка талантов
            toolTipManager.ValidateUnlocked(eventData.pointerClick.name, priceSkills);
            // Redraws the tooltip after validation, using the same placement as on hover.
            TolTipInfoSkill(eventData);
        }
    }
}
