/*
 * Splits the PlayerSkills.SkillType values into a common list and a monster list at Start. It
 * opens the matching tree canvas after passing the controller's PlayerSkills and that list to the
 * tree and to the tooltip manager. The tree methods need Start to have run first, or they pass
 * empty lists.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Characters.Player;
using UnityEngine;
using UnityEngine.UI;

public class ScillsInterface : MonoBehaviour
{

    private List<PlayerSkills.SkillType> skillTypesCommon = new List<PlayerSkills.SkillType>();
    private List<PlayerSkills.SkillType> skillTypesMonsters = new List<PlayerSkills.SkillType>();

    [SerializeField]
    private ToolTipManager toolTipManager;

    [SerializeField]
    private Canvas canvasScills;
    [SerializeField]
    private Canvas canvasCommonTree;
    [SerializeField]
    private Canvas canvasMagicTree;
    [SerializeField]
    private Canvas canvasMonsterTree;

    [SerializeField]
    private PlayerController controller;

    [SerializeField]
    private TreeCommonSkills treeCommonSkills;

    [SerializeField]
    private TreeMonsterSkills treeMonsterSkills;

    private List<PlayerSkills.SkillType> skillTypes;

    public void CanvasActivate()
    {
        // Posts a request rather than toggling directly: 1 when the skills canvas is hidden, -1
        // when it is shown.
        TabsSkills.CanvasRequest = !canvasScills.gameObject.activeSelf ? 1 : -1;
    }   

    void Start()
    {
        // Enum.GetValues returns values sorted by numeric value, and the first one is dropped.
        skillTypes = (from PlayerSkills.SkillType skillType in System.Enum.GetValues(typeof(PlayerSkills.SkillType))
                     select skillType).ToList();
        skillTypes.RemoveAt(0);

        var isCommon = true;
        // Values before MonsterBoost are common; MonsterBoost and all later ones are monster
        // skills. For values v1, MonsterBoost, v3, v1 goes to common and the other two go to
        // monsters. Without MonsterBoost, every value is common.
        foreach (var sk in skillTypes)
        {
            if (sk == PlayerSkills.SkillType.MonsterBoost)
                isCommon = false;
            if (isCommon)
                skillTypesCommon.Add(sk);
            else
                skillTypesMonsters.Add(sk);
        }
    }

    public void TreeCommon()
    {
        treeCommonSkills.SetPlayerSkills(controller.GetPlayerSkills(), skillTypesCommon);
        toolTipManager.SetPlayerSkills(controller.GetPlayerSkills(), skillTypesCommon);
        canvasCommonTree.gameObject.SetActive(true);
    }   
    public void TreeMagic()
    {
        canvasMagicTree.gameObject.SetActive(true);
    }   
    public void TreeMonster()
    {
        treeMonsterSkills.SetPlayerSkills(controller.GetPlayerSkills(), skillTypesMonsters);
        toolTipManager.SetPlayerSkills(controller.GetPlayerSkills(), skillTypesMonsters);
        canvasMonsterTree.gameObject.SetActive(true);
    } 
}
