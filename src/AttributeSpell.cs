/*
 * Defines a spell as an editable data asset: its display text and icon, level and price
 * requirements, mana cost, the value labelled Откат, duration, flags, prerequisite spells, a list
 * of effects and four directional sprites. Every field is exposed through a read/write property,
 * so code holding the asset can change it at runtime as well as in the inspector. The nested
 * InfoSpellHelp class holds one effect: its kind, an InfoSpell asset with that effect's icon and
 * description, and an integer strength and duration.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Характеристики заклинаний
/// </summary>
[System.Serializable]
[CreateAssetMenu(fileName = "AttributeSpell", menuName = "Spell/AttributeSpell")]
public class AttributeSpell : ScriptableObject
{
    [Header("Описание")]
    [Header("Название навыка")]
    [SerializeField] private string title;
    [Header("Подробное Описание")]
    [Multiline(5)]
    [SerializeField] private string description;
    [Header("Отображение")]
    [SerializeField] private Sprite icon;
    [Header("Требуемый уровень")]
    [SerializeField] private int conditionLevel;
    [Header("Требуемая цена")]
    [SerializeField] private int price;
    [Header("Характеристики")]
    [Header("Требуемая мана")]
    [SerializeField] private int requirementMana;
    [Header("Откат")]
    [SerializeField] private int rollback;
    [Header("Продолжительность")]
    [SerializeField] private int step = 1;
    [Header("Является ли магия для босса")]
    [SerializeField] private bool isBoss;
    [Header("Куплен ли?")]
    [SerializeField] private bool isBy;
    [Header("Применен ли?")]
    [SerializeField] private bool isUse;
    [Header("Зависимость")]
    [SerializeField] private List<AttributeSpell> requirements;
    [Header("Эффекты")]
    [SerializeField] private List<InfoSpellHelp> infoSpellHelps;
    [Header("Aнимация")]
    [SerializeField] private Sprite activateRight;
    [SerializeField] private Sprite activateLeft;
    [SerializeField] private Sprite activateUp;
    [SerializeField] private Sprite activateDown;

    public string Title { get => title; set => title = value; }
    public string Description { get => description; set => description = value; }
    public Sprite Icon { get => icon; set => icon = value; }
    public int ConditionLevel { get => conditionLevel; set => conditionLevel = value; }
    public int Price { get => price; set => price = value; }
    public int RequirementMana { get => requirementMana; set => requirementMana = value; }
    public int Rollback { get => rollback; set => rollback = value; }
    public int Step { get => step; set => step = value; }
    public bool IsBoss { get => isBoss; set => isBoss = value; }
    public bool IsBy { get => isBy; set => isBy = value; }
    public bool IsUse { get => isUse; set => isUse = value; }
    public List<AttributeSpell> Requirements { get => requirements; set => requirements = value; }
    public Sprite ActivateRight { get => activateRight; set => activateRight = value; }
    public Sprite ActivateLeft { get => activateLeft; set => activateLeft = value; }
    public Sprite ActivateDown { get => activateDown; set => activateDown = value; }
    public Sprite ActivateUp { get => activateUp; set => activateUp = value; }
    public List<InfoSpellHelp> InfoSpellHelps { get => infoSpellHelps; set => infoSpellHelps = value; }

    /// <summary>
    /// Marked Serializable so that lists of this class are edited in the inspector and saved inside
    /// the spell asset.
    /// </summary>
    [System.Serializable]
    public class InfoSpellHelp
    {
        /// <summary>
        /// Unity saves enum fields by their underlying integer. Inserting or reordering members
        /// here changes which effect existing assets point to.
        /// </summary>
        public enum InfoSpellHelps
        {
            Attack,
            DefenseProc,
            Freezing,
            Health,
            HealthProc,
            DefenseUpdate,
            DefenseMonsterResult,
            AttackProc,
            HealthMax
        }

        
        [SerializeField] private InfoSpellHelps help;
        /// <summary>
        /// References a separate InfoSpell asset that supplies the icon and description shown for
        /// this effect.
        /// </summary>
        [SerializeField] private InfoSpell helpFullInfo;
        [SerializeField] private int effect;
        [SerializeField] private int duration;

        public InfoSpellHelps Help { get => help; set => help = value; }
        public InfoSpell HelpFullInfo { get => helpFullInfo; set => helpFullInfo = value; }
        public int Effect { get => effect; set => effect = value; }
        public int Duration { get => duration; set => duration = value; }
    }


}
