using System;

/// <summary>
/// The player's level model. Levels count from zero (the view shows level + 1); exp is what has
/// been gathered towards the next level.
/// </summary>
public class Level
{
    public event EventHandler OnExperienceChanged;
    public event EventHandler OnLevelChanged;

    // Опыт, нужный для первого уровня; каждый следующий уровень требует на столько же больше
    private const int EXP_STEP = 100;

    private int level;
    private int experience;

    public Level()
    {
        // Начинаем с того, что восстановлено из сохранения
        level = PlayerCharacter.Level;
        experience = PlayerCharacter.Exp;
    }

    public int GetLevel()
    {
        return level;
    }

    public int GetExp()
    {
        return experience;
    }

    /// <summary>
    /// Exp that the given level needs to reach the next one: 100 for level 0, 200 for level 1, and
    /// so on.
    /// </summary>
    public int GetExpToNextLevel(int level)
    {
        return EXP_STEP * (level + 1);
    }

    /// <summary>
    /// Takes the pending PlayerCharacter.ExpUpgrade, carries it into as many levels as it fills,
    /// and writes level and exp back to PlayerCharacter so the next save keeps them. For example,
    /// at level 0 with 50 exp, 300 more gives level 2 with 50 exp (100 + 200 spent).
    /// </summary>
    public void AddExp()
    {
        int amount = PlayerCharacter.ExpUpgrade;
        // Накопленный опыт забран: победа в бою прибавляет к нему через +=
        PlayerCharacter.ExpUpgrade = 0;

        if (amount <= 0)
            return;

        experience += amount;
        int levelsGained = 0;
        while (experience >= GetExpToNextLevel(level))
        {
            // Остаток переходит на следующий уровень
            experience -= GetExpToNextLevel(level);
            level++;
            levelsGained++;
        }

        // Сначала сохраняем, чтобы слушатели уже видели новые значения
        PlayerCharacter.Level = level;
        PlayerCharacter.Exp = experience;

        for (int i = 0; i < levelsGained; i++)
            OnLevelChanged?.Invoke(this, EventArgs.Empty);
        OnExperienceChanged?.Invoke(this, EventArgs.Empty);
    }
}
