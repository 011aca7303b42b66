/*
 * Colors the monster skill tree from the player's skill state. SetPlayerSkills stores the skills
 * object and the monster skill list, shows the available points, subscribes to skill unlocks and
 * paints the tree. From then on, every unlock refreshes the points text and repaints the tree.
 * SetPlayerSkills has to run before UpdateVisuals, because UpdateVisuals reads both stored fields.
 */
using Assets.Characters.Player;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class TreeMonsterSkills : MonoBehaviour
{

    private PlayerSkills skills;
    private List<PlayerSkills.SkillType> skillTypes;
    [SerializeField]
    private TextMeshProUGUI skillsPoint;

    public void SetPlayerSkills(PlayerSkills skills, List<PlayerSkills.SkillType> monsterSkillTypes)
    {
        this.skills = skills;
        skillsPoint.text = PlayerSkills.SkillsCount.ToString();
        this.skillTypes = monsterSkillTypes;
        // Every call adds one more subscription, so after two calls each unlock repaints the tree
        // twice.
        skills.OnSkillUnlocked += Skills_OnSkillUnlocked;
        UpdateVisuals();
    }

    private void Skills_OnSkillUnlocked(object sender, PlayerSkills.OnSkillUnlockedEventArgs e)
    {
        skillsPoint.text = PlayerSkills.SkillsCount.ToString();
        UpdateVisuals();
    }

    public void ExitMonsterTree()
    {
        gameObject.SetActive(false);
    }

    public void UpdateVisuals()
    {
        for (int i = 0; i < skillTypes.Count; i++)
        {
            // The node for each skill is looked up under ImageTree/Skills by the name of its skill
            // type.
            Transform skillCanvas = transform.Find("ImageTree").Find("Skills").Find($"{skillTypes[i]}");
            Image imageSkill = skillCanvas.GetComponent<Image>();
            // An unlocked skill takes priority over an unlockable one, and an unlockable one over
            // a locked one.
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
        // Tints child lines from ImageLine0 up to ImageLine9 and stops at the first gap. If
        // ImageLine0, ImageLine1 and ImageLine3 exist, only ImageLine0 and ImageLine1 are
        // recolored.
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

        // Only skills with at least three requirements get their extra lines recolored, under the
        // CanvasImage child and in the color from GetColorSkills. If CanvasImage is absent,
        // nothing is changed.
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
