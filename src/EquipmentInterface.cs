/*
 * Shows the player's weapon and armour cells and turns the item in each cell into bonuses on
 * PlayerEquipment. Awake loads every ItemInfo and the saved equipment, then puts the sprites of
 * the saved items into the cells. Start reads those sprites back and matches them by sprite name
 * against the loaded items to set the attack or defense bonus, the equipped item and the status
 * text. ActivateCanvas toggles the panel request and makes a click on a cell rerun that same
 * update, so the cell's current sprite, not a stored id, decides what is equipped.
 */
using System.Linq;
using Assets;
using Assets.BinarySerializer;
using Assets.BinarySerializer.ModelsSave;
using TMPro;
using UnityEngine;

public class EquipmentInterface : MonoBehaviour
{
    
    [Header("Основной объект для оборудования")]
    [SerializeField] private Canvas canvasEquipment;

    [Header("Ячейка оружия")]
    [SerializeField] private GameObject cellItemRight;
    [Header("Текст подсказка оружия")]
    [SerializeField] private TextMeshProUGUI cellItemRightText;

    [Header("Текст для вывода свойств оружия: Атака")]
    [SerializeField] private TextMeshProUGUI textAttackEquipment;

    [Header("Ячейка брони")]
    [SerializeField] private GameObject cellItemLeft;
    [Header("Текст подсказка брони")]
    [SerializeField] private TextMeshProUGUI cellItemLeftText;

    [Header("Текст для вывода свойств оружия: Защита")]
    [SerializeField] private TextMeshProUGUI textDefenseEquipment;

    string textUse = "Используется!";
    Color colorUse = Color.green;

    string textNotUse = "Не используется!";
    Color colorNotUse = Color.red;

    //Сбор информации о предметах
    ItemInfo[] items;

    private void Awake()
    {
        //Список предметов
        items = Resources.LoadAll<ItemInfo>("Item");
        DataPlayerEquipmentSerialized dataPlayerEquipment = BinarySerializer.DeserializePlayerEquipment();

        // Each saved id is used only when it is present; First throws if that id matches no loaded
        // item.
        if (dataPlayerEquipment.ItemInfoAttackId is not null)
        {
            cellItemRight.GetComponent<UnityEngine.UI.Image>().sprite = items.First(x => x.Id == dataPlayerEquipment.ItemInfoAttackId).Img;
        }
        if(dataPlayerEquipment.ItemInfoDefenseId is not null)
        {
            cellItemLeft.GetComponent<UnityEngine.UI.Image>().sprite = items.First(x => x.Id == dataPlayerEquipment.ItemInfoDefenseId).Img;
        }
    }

    private void Start()
    {
        UpdateCellRight();
        UpdateCellLeft();
    }

    /// <summary>
    /// Активация полотна оборудования
    /// </summary>
    public void ActivateCanvas()
    {
        // This requests panel 2 when the panel is hidden and -1 when it is shown, so repeated
        // calls alternate between the two.
        TabsSkills.CanvasRequest = canvasEquipment.gameObject.activeSelf ? -1 : 2;
        // Each cell gets its Button_UI once; later calls only set its click again.
        if (cellItemRight.GetComponent<Button_UI>() == null)
            cellItemRight.AddComponent<Button_UI>();
        cellItemRight.GetComponent<Button_UI>().ClickFunc = () =>
        {
            UpdateCellRight();
        };

        if (cellItemLeft.GetComponent<Button_UI>() == null)
            cellItemLeft.AddComponent<Button_UI>();
        cellItemLeft.GetComponent<Button_UI>().ClickFunc = () =>
        {
            UpdateCellLeft();
        };
    }

    /// <summary>
    /// Обновление оборудования
    /// </summary>
    public void UpdateCellRight()
    {
        UnityEngine.UI.Image image = cellItemRight.GetComponent<UnityEngine.UI.Image>();

        // The sprite name is the only link between the cell and an item, so two items that share a
        // sprite name cannot be told apart.
        string nameImage = image.sprite.name;

        // Clears the "in use" state, the bonus and the item first, so a sprite that matches no
        // sword leaves the slot unused, as the empty one.
        IsUseItemRightEquipment(false);
        PlayerEquipment.Attack = 0;
        PlayerEquipment.itemAttack = null;
        //Обновление
        if (nameImage == ImageUI.GetEmptySprite().name)
        {
            // An empty cell stops here, with its stats already zeroed.
            return;
        }

        // The loop does not stop at the first match. If several swords share the sprite name, the
        // last one is the one left in PlayerEquipment.
        foreach (ItemInfo item in items)
        {
            if (item.Img.name != ImageUI.GetEmptySprite().name && item.Img.name == nameImage)
            {
                if (item.TypeHelp == ItemInfo.TypeHelps.Sword)
                {
                    // The status is set before UseItem because passing false clears the attack
                    // text, while passing true leaves that text for UseItem to fill.
                    IsUseItemRightEquipment(true);
                    PlayerEquipment.itemAttack = item;
                    UseItem(item);
                }
            }
        }
    }

    /// <summary>
    /// Обновление оборудования
    /// </summary>
    public void UpdateCellLeft()
    {
        UnityEngine.UI.Image image = cellItemLeft.GetComponent<UnityEngine.UI.Image>();

        string nameImage = image.sprite.name;

        // This mirrors the weapon cell, but only a Shield item counts here, and it feeds
        // PlayerEquipment.Defense.
        IsUseItemLeftEquipment(false);
        PlayerEquipment.Defense = 0;
        PlayerEquipment.itemDefense = null;

        //Обновление
        if (nameImage == ImageUI.GetEmptySprite().name)
        {
            return;
        }
        foreach (var item in items)
        {
            if (item.Img.name != ImageUI.GetEmptySprite().name && item.Img.name == nameImage)
            {
                if (item.TypeHelp == ItemInfo.TypeHelps.Shield)
                {
                    IsUseItemLeftEquipment(true);
                    PlayerEquipment.itemDefense = item;
                    UseItem(item);
                }
                
            }
        }

    }

    /// <summary>
    /// Проверка на использование предмета в ячейке оружия
    /// </summary>
    /// <param name="truth">True - Да; False - Нет</param>
    private void IsUseItemRightEquipment(bool truth)
    {
        cellItemRightText.text = truth ? textUse : textNotUse;
        cellItemRightText.color = truth ? colorUse : colorNotUse;

        // Only the unused state touches the stat text; the used state relies on UseItem to write
        // it.
        if(!truth)
        {
            textAttackEquipment.text = string.Empty;
        }
    }

    /// <summary>
    /// Проверка на использование предмета в ячейке брони
    /// </summary>
    /// <param name="truth">True - Да; False - Нет</param>
    private void IsUseItemLeftEquipment(bool truth)
    {
        cellItemLeftText.text = truth ? textUse : textNotUse;
        cellItemLeftText.color = truth ? colorUse : colorNotUse;
        if (!truth)
        {
            textDefenseEquipment.text = string.Empty;
        }
    }

    /// <summary>
    /// Использование предмета
    /// </summary>
    /// <param name="itemInfo">Информация о предмете</param>
    private void UseItem(ItemInfo itemInfo)
    {
        // A type other than Sword or Shield changes nothing. For Help 5, a sword shows "+5" and
        // sets Attack to 5, while a shield shows "+5%" and sets Defense to 5.
        switch (itemInfo.TypeHelp)
        {
            case ItemInfo.TypeHelps.Sword:
                textAttackEquipment.text = $"+{itemInfo.Help}";
                PlayerEquipment.Attack = itemInfo.Help;
                break;
            case ItemInfo.TypeHelps.Shield:
                textDefenseEquipment.text = $"+{itemInfo.Help}%";
                PlayerEquipment.Defense = itemInfo.Help;
                break;
        }
    }
}
