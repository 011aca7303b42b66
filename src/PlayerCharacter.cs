using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Static global store of the player's state, shared by every script; static, so values persist
/// across scene loads.
/// </summary>
public abstract class PlayerCharacter
{
    // хранение данных игрока => обращение везде \_(._.)_/ \\

    // Пример обращения... Возьмем ТОЛЬКО Attack:
    // рассмотрим на примере класса EnemyHit\[((/')_(.'\))]/


    // положение игрока
    private static Vector3 positionPlayer;

    /// <summary>
    /// Read-only; no setter exists.
    /// </summary>
    private static string name = "Джек";

    // характеристики
    private static float attack;
    private static float defense;
    private static float health;
    private static float healthMax;
    private static int mana;
    private static int manaMax;
    private static float speed;
    private static float intellect;
    private static float lucky;
    private static float ratio;
    private static int level;
    private static int exp;
    private static int expUpgrade; // для опыта (шара)
    private static bool expAnimation; // анимация опыта
    private static int money;

    private static List<string> enemyDefeated = new List<string>(); // убитые монстры


    public static List<string> EnemyDefeated
    {
        get => enemyDefeated;
        set => enemyDefeated = value;
    }
    public static Vector3 PositionPlayer // если загружаешь игру => нужно обновить bool!
    {
        get => positionPlayer;
        set => positionPlayer = value;
    }

    public static string Name => name;

    public static float Attack
    {
        get => attack;
        set
        {
            // Negative values are clamped to 0; there is no upper bound.
            attack = value; // в минус бить не может -- иначе +
            if (attack < 0)
                attack = 0;
        }
    }
    public static float Defense
    {
        get => defense;
        set
        {
            defense = value; // в минус бить не может -- иначе +
            if (defense < 0)
                defense = 0;
        }
    }
    public static float Health
    {
        get => health;
        set
        {
            health = value;
            if (health < 0)
                health = 0; // иначе адский хп
        }
    }
    /// <summary>
    /// No check ties Health to HealthMax, so Health can exceed it.
    /// </summary>
    public static float HealthMax { get => healthMax; set => healthMax = value; }
    public static int Mana
    {
        get => mana;
        set
        {
            mana = value;
            if (mana < 0)
                mana = 0; // иначе адская мана
        }
    }
    /// <summary>
    /// Mana is not clamped to ManaMax.
    /// </summary>
    public static int ManaMax { get => manaMax; set => manaMax = value; }
    public static float Speed
    {
        get => speed;
        set
        {
            speed = value; // в минус бить не может -- иначе +
            if (speed < 0)
                speed = 0;
        }
    }
    public static float Intellect
    {
        get => intellect;
        set
        {
            intellect = value; // в минус бить не может -- иначе +
            if (intellect < 0)
                intellect = 0;
        }
    }
    public static float Lucky
    {
        get => lucky;
        set
        {
            lucky = value; // в минус бить не может -- иначе +
            if (lucky < 0)
                lucky = 0;
        }
    }
    public static float Ratio
    {
        get => ratio;
        // Rounded to 2 decimals through double: 1.236 is stored as 1.24.
        set => ratio = (float)Math.Round((double)value, 2); // округляем у double, иначе 2 знака выедались, потом присваиваем
    }
    public static int Level
    {
        get => level;
        set => level = value;
    }
    // опыт
    public static int Exp { get => exp; set => exp = value; }
    /// <summary>
    /// Amount shown in the floating exp text; set before calling SetExpAnimation(true).
    /// </summary>
    public static int ExpUpgrade { get => expUpgrade; set => expUpgrade = value; }
    /// <summary>
    /// Polled each frame by LevelView, which resets the flag itself.
    /// </summary>
    public static bool GetExpAnimation()
    {
        return expAnimation;
    }

    public static void SetExpAnimation(bool expAnimations)
    {
        expAnimation = expAnimations;
    }
    // деньги
    public static int Money { get => money; set => money = value; }
}
