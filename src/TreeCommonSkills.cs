/*
 * Colors the common skill tree from the player's skill state. SetPlayerSkills stores the skills
 * object and the skill list, shows the available points, subscribes to skill unlocks and paints
 * the tree. After that, each unlock refreshes the points text and repaints the tree.
 * SetPlayerSkills must run before UpdateVisuals, which reads both stored fields.
 */
using Assets.Characters.Player;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class TreeCommonSkills : MonoBehaviour
{

    private PlayerSkills skills;
    private List<PlayerSkills.SkillType> skillTypes;
    [SerializeField]
    private TextMeshProUGUI skillsPoint;

    public void SetPlayerSkills(PlayerSkills skills, List<PlayerSkills.SkillType> commonSkillTypes)
    {
        this.skills = skills;

        skillsPoint.text = PlayerSkills.SkillsCount.ToString();

        skillTypes = commonSkillTypes;

        // Each call adds another subscription, so calling this twice makes every unlock repaint
        // twice.
        skills.OnSkillUnlocked += Skills_OnSkillUnlocked;

        UpdateVisuals();
    }

    private void Skills_OnSkillUnlocked(object sender, PlayerSkills.OnSkillUnlockedEventArgs e)
    {
        skillsPoint.text = PlayerSkills.SkillsCount.ToString();
        UpdateVisuals();
    }

    public void ExitCommonTree()
    {
        gameObject.SetActive(false);
    }

    public void UpdateVisuals()
    {
        for (int i = 0; i < skillTypes.Count; i++)
        {
            // Each skill's node is found under ImageTree/Skills by the name of its skill type.
            Transform skillCanvas = transform.Find("ImageTree").Find("Skills").Find($"{skillTypes[i]}");
            Image imageSkill = skillCanvas.GetComponent<Image>();
            // Unlocked takes priority over unlockable, and unlockable over locked.
            if (skills.IsSkillUnlocked(skillTypes[i]))
            {
                imageSkill.color = Color_UI.ColorSkillsUnlocked;
            }
            else if (skills.CanUnlock(skillTypes[i]))
            {
                imageSkill.color = Color_UI.ColorSkillsCanUnlocked;
            }
            else
            {
                imageSkill.color = Color_UI.ColorSkillsCanLocked;
            }

            UpdateLine(skillCanvas, imageSkill);

            VisualUpdateLine(i, skillCanvas);
        }
    }

    private void UpdateLine(Transform skillsCanvas, Image imageSkill)
    {
        // Tints child lines ImageLine0 to ImageLine9 in order and stops at the first missing name.
        // With ImageLine0, ImageLine1 and ImageLine3 present, only the first two change.
        for (int j = 0; j < 10; j++)
        {
            Transform imageLine = skillsCanvas.Find("ImageLine" + j);
            if (imageLine == null)
            {
                break;
            }
            imageLine.GetComponent<Image>().color = imageSkill.color;
        }
    }

    private void VisualUpdateLine(int i, Transform skillsCanvas)
    {
        List<PlayerSkills.SkillType> requirements = skills.GetSkillRequirement(skillTypes[i]);

        // Only skills with three or more requirements get their extra lines, found under the
        // CanvasImage child and colored by GetColorSkills. Without CanvasImage, nothing changes.
        if (requirements != null && requirements.Count >= 3)
        {
            Color color = skills.GetColorSkills(requirements);

            for (int j = 0; j < 10; j++)
            {
                Transform canvasImage = skillsCanvas.Find("CanvasImage");
                if (canvasImage == null)
                {
                    break;
                }
                Transform imageLine = canvasImage.Find("ImageLine" + j);
                if (imageLine == null)
                {
                    break;
                }
                imageLine.GetComponent<Image>().color = color;
            }
        }
    }

}
