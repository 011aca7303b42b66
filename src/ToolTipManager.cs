using System.Collections.Generic;
using Assets.Characters.Player;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The skill tooltip panel: name, description and price, coloured by the skill's state, and
/// unlocking a skill by the name of its object.
/// Scene: textName, textDescription, textPrice on this panel.
/// </summary>
public class ToolTipManager : MonoBehaviour
{
    [Header("Название")]
    [SerializeField] private TextMeshProUGUI textName;
    [Header("Описание")]
    [SerializeField] private TextMeshProUGUI textDescription;
    [Header("Цена")]
    [SerializeField] private TextMeshProUGUI textPrice;

    private PlayerSkills skills;
    private List<PlayerSkills.SkillType> skillTypes;

    /// <summary>
    /// The open tree's skills; only these can be shown as a state or unlocked.
    /// </summary>
    public void SetPlayerSkills(PlayerSkills skills, List<PlayerSkills.SkillType> skillTypes)
    {
        this.skills = skills;
        this.skillTypes = skillTypes;
    }

    public void SetAndShowToolTip(Image image, string name, string description, int price)
    {
        textName.text = name;
        textDescription.text = description;
        textPrice.text = price.ToString();

        Color color = GetColorToolTip(image.gameObject.name);
        textName.color = color;
        textDescription.color = color;
        textPrice.color = color;

        gameObject.SetActive(true);
    }

    public void HideToolTip()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Unlocks the skill named skillName for price when its requirements are met and the points
    /// cover it; an unlocked skill is not paid for twice.
    /// </summary>
    public void ValidateUnlocked(string skillName, int price)
    {
        if (skills == null || !TryGetSkillType(skillName, out PlayerSkills.SkillType skillType))
            return;

        if (skills.IsSkillUnlocked(skillType))
        {
            Debug.Log($"Навык {skillType} уже открыт");
            return;
        }

        if (skills.TryUnlockSkill(skillType, price))
            Debug.Log($"Навык {skillType} открыт");
        else
            Debug.Log($"Навык {skillType} не открыт: нет очков или не открыты требования");
    }

    // Открыт — ColorToolTipActive, можно открыть — ColorToolTipNotActive, иначе — ColorToolTipBlocked
    private Color GetColorToolTip(string skillName)
    {
        if (skills == null || !TryGetSkillType(skillName, out PlayerSkills.SkillType skillType))
            return Color_UI.ColorToolTipNotActive;

        if (skills.IsSkillUnlocked(skillType))
            return Color_UI.ColorToolTipActive;
        if (skills.CanUnlock(skillType))
            return Color_UI.ColorToolTipNotActive;
        return Color_UI.ColorToolTipBlocked;
    }

    private bool TryGetSkillType(string skillName, out PlayerSkills.SkillType skillType)
    {
        if (skillTypes != null)
        {
            foreach (PlayerSkills.SkillType type in skillTypes)
            {
                if (type.ToString() == skillName)
                {
                    skillType = type;
                    return true;
                }
            }
        }
        skillType = PlayerSkills.SkillType.None;
        return false;
    }
}
