/*
 * Runs the spell info panel of the magic tree. A slot click calls EnterMagicInfo with a spell and
 * that slot's refresh callback. The panel then fills its texts and icon, shows itself, destroys
 * earlier hint icons tagged DamagaMagicTag and spawns one hint per entry in the spell's
 * InfoSpellHelps. The buy and equip buttons call ByMagic and UseSlotMagic, which go through
 * PlayerSpell and then invoke the stored callback so the clicked slot redraws. Both buttons act on
 * the spell from the last EnterMagicInfo call.
 */
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class TreeMagicSkills : MonoBehaviour
{
    [SerializeField] private Canvas canvasMagicInfo;

    // заклинание
    [SerializeField] private Image imageMagic;
    [SerializeField] private TextMeshProUGUI magicName; // имя
    [SerializeField] private TextMeshProUGUI magicLevel; // уровень доступности
    [SerializeField] private TextMeshProUGUI magicDescription; // описание
    [SerializeField] private TextMeshProUGUI magicReqirement; // требования
    [SerializeField] private TextMeshProUGUI magicRollback; // откат
    [SerializeField] private TextMeshProUGUI magicPrice; // цена
    [SerializeField] private TextMeshProUGUI magicDebug;

    // кнопки
    [SerializeField] private GameObject buttonPrice;
    [SerializeField] private GameObject buttonUse;

    // магия игрока
    [SerializeField] private PlayerSpell playerSpell;

    Assets.Characters.Player.Magic.Spells spell;

    /// <summary>
    /// Holds only the callback of the most recently clicked slot; each EnterMagicInfo call replaces
    /// it.
    /// </summary>
    private event Action OnChangeAttributeSpell; // слушатель

    private void Start()
    {
        magicDebug.text = string.Empty;

        OnChangeAttributeSpell?.Invoke();

        // The panel starts hidden and is shown by EnterMagicInfo.
        canvasMagicInfo.gameObject.SetActive(false);
    }

    public void ExitMagicTree() // выход в главное меню
    {
        this.gameObject.SetActive(false);
    }

    public void EnterMagicInfo(Assets.Characters.Player.Magic.Spells spell, Action OnChangeAttributeSpell) // вход в окно инфо
    {
        this.OnChangeAttributeSpell = OnChangeAttributeSpell;

        this.spell = spell; // присваиваю заклинание

        imageMagic.sprite = spell.AttributeSpell.Icon;
        // Expects a child named IsBoss with an Image under the icon; that Image is shown only when
        // the spell's IsBoss flag is set.
        imageMagic.transform.Find("IsBoss").GetComponent<Image>().enabled = spell.AttributeSpell.IsBoss; // корона, если босс

        InitCanvasMagicInfo(spell); // харакетристики заклинания вывод

        canvasMagicInfo.gameObject.SetActive(true); // показать окно инфо

        string nameObject = "ImageDamageInfo"; // имя объекта

        // удаление предыдущих объектов при нажатии
        GameObject[] objsDamageMagic = GameObject.FindGameObjectsWithTag("DamagaMagicTag");
        foreach (GameObject objDamageMagic in objsDamageMagic)
        {
            Destroy(objDamageMagic);
        }

        // инициализация объектов для подсказок
        foreach (var spellHelp in spell.AttributeSpell.InfoSpellHelps.ToList())
        {
            // Without a spawn position the loop returns at the first entry, so no hints appear,
            // but the panel is already shown.
            if (DamageAssets.Instance.damageMagicPosition == null)
                return;

            Transform damageMagicObj = Instantiate(DamageAssets.Instance.pfDamageMagic,
                DamageAssets.Instance.damageMagicPosition.position,
                Quaternion.identity,
                DamageAssets.Instance.damageMagicPosition); // создаем объект, находящийся в Canvas

            // Every hint gets the same name, so they are told apart and removed by tag, not by
            // name.
            damageMagicObj.name = nameObject; // дали имя
            damageMagicObj.GetComponent<Image>().sprite = spellHelp.HelpFullInfo.Icon; // присваиваем иконку
        }
    }

    private void InitCanvasMagicInfo(Assets.Characters.Player.Magic.Spells spell)
    {
        magicDebug.text = string.Empty;

        magicName.text = spell.AttributeSpell.Title;
        magicLevel.text = spell.AttributeSpell.ConditionLevel.ToString();
        magicDescription.text = spell.AttributeSpell.Description;
        magicReqirement.text = spell.AttributeSpell.RequirementMana.ToString();
        magicRollback.text = spell.AttributeSpell.Rollback.ToString();
        magicPrice.text = spell.AttributeSpell.Price.ToString();

        // When the spell is bought, UpdateVisualButtonIsBy also invokes the slot callback, so
        // opening an owned spell refreshes its slot.
        UpdateVisualButtonIsBy(spell.AttributeSpell.IsBy);
        UpdateVisualButtonIsUse(spell.AttributeSpell.IsUse);
    }

    private void UpdateVisualButtonIsBy(bool truth) // что if (true) -- изменить на куплено, ибр изменить на купить
    {
        // Disabling both the Image and the Button hides the buy button and blocks clicks once the
        // spell is owned. The label switches between the bought and buy texts.
        buttonPrice.GetComponent<Image>().enabled = !truth;
        buttonPrice.GetComponent<Button>().enabled = !truth;
        buttonPrice.transform.Find("Text").GetComponent<TextMeshProUGUI>().text = truth ? "Куплено" : "Купить";

        if (truth) // если меняется, менять слоты магий
            OnChangeAttributeSpell?.Invoke();
    }

    private void UpdateVisualButtonIsUse(bool truth)
    {
        buttonUse.transform.Find("Text").GetComponent<TextMeshProUGUI>().text = truth ? "Надето" : "Надеть";
    }

    public void ByMagic()
    {
        (bool byTruth, string debug) = playerSpell.SlotBy(spell);
        // The message is written only on failure; on success the text stays as it was, since only
        // InitCanvasMagicInfo clears it.
        if (!byTruth)
            magicDebug.text = debug;

        // On success the callback fires twice, once inside UpdateVisualButtonIsBy and once below.
        // On failure it fires only once.
        UpdateVisualButtonIsBy(byTruth);

        OnChangeAttributeSpell?.Invoke();
    }

    public void UseSlotMagic()
    {
        // Equipping is tried only for bought spells; otherwise only the label is refreshed from
        // IsUse. The text returned by SlotUse replaces the debug message each time.
        if (spell.AttributeSpell.IsBy)
        {
            magicDebug.text = playerSpell.SlotUse(spell);

            OnChangeAttributeSpell?.Invoke();
        }

        UpdateVisualButtonIsUse(spell.AttributeSpell.IsUse);
    }
}
