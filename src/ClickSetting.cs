/*
 * Switches the UI between two canvases: opening settings hides the game canvas and shows the
 * settings canvas, and closing does the reverse.
 */
using UnityEngine;

public class ClickSetting : MonoBehaviour
{

    [Header("Игра")]
    [SerializeField]
    private Canvas game;

    [Header("Настройки")]
    [SerializeField]
    private Canvas settings;

    public void OpenSettings()
    {
        game.gameObject.SetActive(false);
        settings.gameObject.SetActive(true);
    }

    public void CloseSettings()
    {
        game.gameObject.SetActive(true);
        settings.gameObject.SetActive(false);
    }

}
