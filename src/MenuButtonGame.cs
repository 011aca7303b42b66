/*
 * Handles main menu buttons: quitting, showing the loading canvas, toggling a confirm dialog's
 * canvas found by tag, and wiping saved progress before starting over.
 */
using System.IO;
using System.Linq;
using UnityEngine;

public class MenuButtonGame : MonoBehaviour
{

    [SerializeField]
    private Canvas LoadSceneCanvas;

    public void Quit()
    {
        Application.Quit();
    }

    public void Play()
    {
        if (LoadSceneCanvas == null) return;
        LoadSceneCanvas.gameObject.SetActive(true);
    }

    public void Confirm(bool truth)
    {
        var confirm = GameObject.FindGameObjectWithTag("Confirm");
        if (confirm != null)
            confirm.GetComponent<Canvas>().enabled = truth;
    }

    public void RestartGame()
    {
        // Deletes each serialized save file, using the same folder and extension that LoadingMenu
        // checks, and skips files that don't exist.
        foreach (var fileName in BinarySerializer.serializedList.ToList())
        {
            var filePath = Path.Combine(Application.persistentDataPath, fileName + BinarySerializer.END_PATH);
            if (File.Exists(filePath))
            {
                File.Delete(filePath);
            }
        }
        
        Play();
    }

}
