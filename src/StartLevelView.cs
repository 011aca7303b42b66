/*
 * Wires the level system at scene start. One Level is shared by the view and by a LevelAnimation
 * built on it, and that animation is handed to both the view and the player controller.
 */
using UnityEngine;

public class StartLevelView : MonoBehaviour
{
    [SerializeField] public LevelView levelView;
    [SerializeField] public PlayerController playerController;

    private void Start()
    {
        Level levelSystem = new Level();

        levelView.SetLevelSystem(levelSystem);

        LevelAnimation levelAnim = new LevelAnimation(levelSystem);

        levelView.SetLevelAnimation(levelAnim);

        playerController.SetLevelSystemAnimation(levelAnim);
    }
}
