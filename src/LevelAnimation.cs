using System;
using UnityEngine;

/// <summary>
/// What the exp bar shows: a level and exp that follow the Level model frame by frame, so the bar
/// fills up, restarts on each level gained and stops at the model's values.
/// </summary>
public class LevelAnimation
{
    public event EventHandler OnExperienceChanged;
    public event EventHandler OnLevelChanged;

    // За сколько секунд заполняется вся полоска одного уровня
    private const float SECONDS_PER_LEVEL = 1f;

    private Level levelSystem;
    private bool isAnimating;

    // Показанные уровень и опыт
    private int level;
    private int experience;

    public LevelAnimation(Level levelSystem)
    {
        this.levelSystem = levelSystem;
        level = levelSystem.GetLevel();
        experience = levelSystem.GetExp();

        levelSystem.OnExperienceChanged += LevelSystem_OnChanged;
        levelSystem.OnLevelChanged += LevelSystem_OnChanged;

        FunctionUpdater.Create(Update);
    }

    private void LevelSystem_OnChanged(object sender, EventArgs e)
    {
        isAnimating = true;
    }

    /// <summary>
    /// One step a frame: a whole level's bar takes SECONDS_PER_LEVEL of scaled time, so the bar
    /// stands still while the game is paused.
    /// </summary>
    private void Update()
    {
        if (!isAnimating || Time.deltaTime <= 0)
            return;

        int expToNextLevel = levelSystem.GetExpToNextLevel(level);
        int step = Math.Max(1, (int)Math.Round(expToNextLevel * Time.deltaTime / SECONDS_PER_LEVEL));

        if (level < levelSystem.GetLevel())
        {
            // Ещё не дошли до уровня модели: заполняем полоску до конца и поднимаем уровень
            experience += step;
            if (experience >= expToNextLevel)
            {
                level++;
                experience = 0;
                OnLevelChanged?.Invoke(this, EventArgs.Empty);
            }
        }
        else
        {
            // Уровень совпал: доводим опыт до значения модели
            experience = Math.Min(experience + step, levelSystem.GetExp());
            if (experience >= levelSystem.GetExp())
                isAnimating = false;
        }
        OnExperienceChanged?.Invoke(this, EventArgs.Empty);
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
    /// The shown exp over the shown level's need, from 0 to 1.
    /// </summary>
    public float GetExpNormalize()
    {
        return (float)experience / levelSystem.GetExpToNextLevel(level);
    }
}
