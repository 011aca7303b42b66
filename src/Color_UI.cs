/*
 * Central table of UI colours, grouped by the screen or state they belong to: skills, in-game
 * effects, item info, magic, specifics, skill tabs, tooltips, trader exchange and magic slots.
 * Each colour is a static property with a private setter, so other classes can only read it, and
 * its value is set once when the type initializes.
 */
using UnityEngine;

public static class Color_UI
{
    /// <summary>
    /// Unity's Color takes float components where 1 is full intensity, so 0.4 on each of red, green
    /// and blue gives a mid-grey.
    /// </summary>
    public static Color ColorSkillsCanUnlocked { get; private set; } = new Color(0.4f, 0.4f, 0.4f, 255);
    public static Color ColorSkillsCanLocked { get; private set; } = Color.red;
    public static Color ColorSkillsUnlocked { get; private set; } = Color.white;

    public static Color ColorGameOriginPerson { get; private set; } = Color.white;
    public static Color ColorGameHIT { get; private set; } = Color.red;
    public static Color ColorGameFreezing { get; private set; } = Color.cyan;
    public static Color ColorGameTextDamage { get; private set; } = Color.yellow;
    /// <summary>
    /// Full red with half green and blue gives a light pinkish red.
    /// </summary>
    public static Color ColorGameBackKeyboard { get; private set; } = new Color(1f, 0.5f, 0.5f, 1f);
    public static Color ColorGameBackKeyboardActive { get; private set; } = new Color(0f, 255, 255, 255);

    /// <summary>
    /// The three-argument Color constructor leaves alpha at 1.
    /// </summary>
    public static Color ColorItemInfoNotActive { get; private set; } = new Color(0.67f, 0.67f, 0.67f);
    public static Color ColorItemInfoActive { get; private set; } = Color.green;

    public static Color ColorMagicBase { get; private set; } = Color.white;

    public static Color ColorSpeceficDefault { get; private set; } = Color.white;
    public static Color ColorSpeceficBlock { get; private set; } = Color.red;
    public static Color ColorSpeceficActive { get; private set; } = Color.green;

    public static Color ColorTabsSkillsSelected { get; private set; } = Color.green;
    public static Color ColorTabsSkillsDeselected { get; private set; } = Color.white;

    public static Color ColorToolTipBlocked { get; private set; } = Color.red;
    public static Color ColorToolTipNotActive { get; private set; } = Color.white;
    public static Color ColorToolTipActive { get; private set; } = Color.green;

    public static Color ColorChangeTraderUnblocked { get; private set; } = Color.green;
    /// <summary>
    /// An alpha of 0.5 draws the blocked trader colour half transparent over whatever lies behind
    /// it.
    /// </summary>
    public static Color ColorChangeTraderBlocked { get; private set; } = new Color(1f, 0, 0, 0.5f);
    public static Color ColorChangeTraderSelected { get; private set; } = new Color(0.5f, 0.5f, 0.5f, 1);
    public static Color ColorChangeTraderImageActiveOn { get; private set; } = Color.white;
    public static Color ColorChangeTraderImageActiveOff { get; private set; } = Color.red;
    public static Color ColorChangeTraderNonInvisible { get; private set; } = Color.white;
    /// <summary>
    /// Alpha 0 hides the image while keeping white RGB, so switching to the NonInvisible colour
    /// only restores opacity.
    /// </summary>
    public static Color ColorChangeTraderInvisible { get; private set; } = new Color(1f, 1f, 1f, 0);

    public static Color ColorMagicSlotIsOccupied { get; private set; } = Color.white;
    /// <summary>
    /// This is a darker grey than the occupied slot's white and marks an empty magic slot.
    /// </summary>
    public static Color ColorMagicSlotIsNotOccupied { get; private set; } = new Color(0.4f, 0.4f, 0.4f, 1);
}
