/*
 * Drives one spell slot in the magic tree UI. Awake takes the Spells component on the same object
 * and renames the object after its spell. Start subscribes a refresh handler to the slot's own
 * event and fires it once. The refresh recolours the slot from PlayerSpell.IsSlotOccupied,
 * replaces the numbered badge and tints the border line by whether the spell is bought. A click
 * passes the spell and the event to TreeMagicSkills, which invokes it after buying or equipping so
 * this slot redraws.
 */
using Assets.Characters.Player.Magic;
using Assets.Characters.Player.Magic.SpellMagic;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class MagicClick : MonoBehaviour, IPointerExitHandler, IPointerEnterHandler, IPointerClickHandler
{
    [SerializeField] private TreeMagicSkills treeMagicSkills;

    Spells spell;

    private Color colorStart;

    public event Action OnChangeAttributeSpell;

    private void Awake()
    {
        spell = GetComponent<Spells>(); // мое заклинание
        // This assigns the GameObject's name, replacing it with the name of the spell's attribute
        // asset.
        name = spell.AttributeSpell.name; // название заклинания
    }

    private void Start()
    {
        // Subscribing before the first Invoke draws the slot once at start. It is drawn again each
        // time TreeMagicSkills invokes the event handed over on click.
        OnChangeAttributeSpell += MagicClick_OnChangeAttributeSpell;
        OnChangeAttributeSpell?.Invoke();
    }

    private void MagicClick_OnChangeAttributeSpell()
    {
        Image imageMagic = GetComponent<Image>();

        // цвет слота вокруг изображения
        (Color color, int number) = PlayerSpell.IsSlotOccupied(spell);
        imageMagic.color = color;

        Sprite numberSprite = null;
        string numberSlot = "ImageNumberSlot"; // имя объекта
        // The previous badge is found by name and destroyed so that repeated refreshes do not
        // stack badges. Destroy is deferred to the end of the frame.
        Transform oldNumberSlot = transform.Find(numberSlot);

        if (oldNumberSlot != null) // если уже инициализирован объект, то удаляем
        {
            Destroy(oldNumberSlot.gameObject);
        }

        // A badge is drawn only when the slot colour equals ColorMagicBase. A number of 1, 2 or 3
        // picks a sprite; any other value leaves numberSprite null, so no badge is created.
        if (imageMagic.color == Color_UI.ColorMagicBase)
        {
            switch (number)
            {
                case 1:
                    numberSprite = SpellAssets.Instance.number1;
                    break;
                case 2:
                    numberSprite = SpellAssets.Instance.number2;
                    break;
                case 3:
                    numberSprite = SpellAssets.Instance.number3;
                    break;
                default:
                    break;
            }

            if (numberSprite != null)
            {
                // The offset (70, 70) is applied as localPosition, so it is relative to the slot
                // image that becomes the parent.
                var position = new Vector3(70, 70, 0);

                Transform objNumber = Instantiate(SpellAssets.Instance.pfNumberSlot,
                    transform.position,
                    Quaternion.identity,
                    imageMagic.transform); // обращаемся к холсту магий

                objNumber.name = numberSlot; // дали имя
                objNumber.localPosition = position; // дал позицию
                objNumber.GetComponent<Image>().sprite = numberSprite; // дал спрайт
            }
        }

        // полоска вокруг изображения
        Transform lineImageMagicTransform = transform.Find("ImageLine");
        if (lineImageMagicTransform != null)
        {
            lineImageMagicTransform.GetComponent<Image>().color = spell.AttributeSpell.IsBy ? Color_UI.ColorMagicSlotIsOccupied : Color_UI.ColorMagicSlotIsNotOccupied;
        }
    }


    public void OnPointerClick(PointerEventData eventData) // на клик мыши
    {
        treeMagicSkills.EnterMagicInfo(spell, OnChangeAttributeSpell);
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        // The colour is saved on each enter and restored on exit, so the hover tint lasts only
        // while the pointer is over the slot.
        colorStart = GetComponent<Image>().color;

        GetComponent<Image>().color = Color_UI.ColorMagicBase;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        GetComponent<Image>().color = colorStart;
    }
}
