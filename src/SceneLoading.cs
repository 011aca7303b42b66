/*
 * Starts loading scene sceneID asynchronously as soon as the object wakes. Each frame until the
 * load finishes, it shows the progress in a fill image and a percentage text.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SceneLoading : MonoBehaviour
{
    [Header("Загружаемая сцена")] 
    public int sceneID; //Загрузка следующей сцены по ID

    public Image loadingtImg; 
    public TextMeshProUGUI progressText;

    public void Awake()
    {
        StartCoroutine(AsyncLoad());
        Time.timeScale = 1f;
    }

    IEnumerator AsyncLoad()
    {
        AsyncOperation operation = SceneManager.LoadSceneAsync(sceneID);

        while (!operation.isDone)
        {
            // Shifts progress so the bar never shows empty: progress 0 gives 0.01 (1%), and
            // progress 0.9 gives about 0.919 (92%).
            float progressValue = operation.progress / 0.99f + 0.01f;
            loadingtImg.fillAmount = progressValue;
            Debug.Log(progressValue);
            progressText.text = $"{progressValue * 100f:0}%";
            yield return null;
        }
    }

}
