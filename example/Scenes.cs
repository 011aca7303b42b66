// The start's scenes: each built when SceneManager loads it (0 main menu, 1 world, 2 battle), as a
// scene file would build it. Each scene's part lives in its own file.
using UnityEngine;

public static partial class Scenes
{
    // Objects of the world (Scene1World) that its level, skills and spells (Scene1WorldSkills) wire to.
    internal static GameObject Player;
    internal static PlayerController PlayerController;
    internal static GameObject UiCanvas;
    internal static GameObject SkillsCanvas;
    internal static GameObject ToolTipPanelSkills;

    public static void Build(int index)
    {
        switch (index)
        {
            case 0: MainMenu(); break;
            case 1: World(); WorldSkills(); break;
            case 2: Battle(); break;
        }
    }

    static partial void MainMenu();
    static partial void World();
    static partial void WorldSkills();
    static partial void Battle();
}
