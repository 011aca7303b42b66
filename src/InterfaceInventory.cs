/*
 * Each frame, copies the static PlayerCharacter stats into the panel texts and sets the fill of
 * the health and mana bars.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class InterfaceInventory : MonoBehaviour
{
    public Image strip;
    public TextMeshProUGUI txtHP;
    public TextMeshProUGUI txtHPMax;

    public Image stripMana;
    public TextMeshProUGUI txtStripMana;
    public TextMeshProUGUI txtStripManaMax;

    [Header("Текст: Атака игрока ")]
    [SerializeField] public TextMeshProUGUI txtAttack;

    [Header("Текст: Защита игрока ")]
    [SerializeField] public TextMeshProUGUI txtDefense;

    [Header("Текст: Мана игрока ")]
    [SerializeField] public TextMeshProUGUI txtMana;

    [Header("Текст: Скорость игрока ")]
    [SerializeField] public TextMeshProUGUI txtSpeed;

    [Header("Текст: Интеллект игрока ")]
    [SerializeField] public TextMeshProUGUI txtIntellect;

    [Header("Текст: Удача игрока ")]
    [SerializeField] public TextMeshProUGUI txtLucky;

    [Header("Текст: Деньги игрока ")]
    [SerializeField] public TextMeshProUGUI txtMoney;

    void Update()
    {
        //Округляет значение и делает в формате не float а int
        txtHP.text = Math.Round(PlayerCharacter.Health).ToString();
        txtHPMax.text = PlayerCharacter.HealthMax.ToString();
        txtMana.text = PlayerCharacter.ManaMax.ToString();
        txtAttack.text = PlayerCharacter.Attack.ToString();
        // Defense is a fraction shown as a percent, so 0.253 becomes "25%".
        txtDefense.text = $"{Math.Round(PlayerCharacter.Defense * 100,0)}%";
        txtSpeed.text = PlayerCharacter.Speed.ToString();
        txtIntellect.text = PlayerCharacter.Intellect.ToString();
        txtLucky.text = $"{PlayerCharacter.Lucky}%";
        txtMoney.text = PlayerCharacter.Money.ToString();

        // For example, Health 30 out of HealthMax 120 fills a quarter of the bar.
        strip.fillAmount = (PlayerCharacter.Health / PlayerCharacter.HealthMax); // полоса жизни

        // Image.fillAmount is clamped to 0..1, so zero or negative health lands here and health is
        // written back as 0.
        if (strip.fillAmount <= 0)
        {
            strip.fillAmount = 0;
            PlayerCharacter.Health = 0;
        }

        txtStripMana.text = PlayerCharacter.Mana.ToString();
        txtStripManaMax.text = PlayerCharacter.ManaMax.ToString();
        // Multiplying by 1.0f makes the division fractional, so Mana 30 out of ManaMax 120 gives
        // 0.25.
        stripMana.fillAmount = PlayerCharacter.Mana / (PlayerCharacter.ManaMax * 1.0f);

        if (stripMana.fillAmount <= 0)
        {
            stripMana.fillAmount = 0;
            PlayerCharacter.Mana = 0;
        }
    }
}
