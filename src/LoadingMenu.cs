/*
 * Sets up the main menu's play button from whether the player save file exists in persistent
 * storage. With a save, the button reads "Продолжить" and the new-game button is shown; otherwise
 * it reads "Играть" and the new-game button is hidden.
 */
using System.IO;
using TMPro;
using UnityEngine;

public class LoadingMenu : MonoBehaviour
{

    [Header("Текст для кнопки играть")]
    [SerializeField]
    private TextMeshProUGUI txtPlay;

    [Header("Новая кнопка, для сброса игры")] 
    [SerializeField]
    private Transform buttonPlayNew; 
    
    void Start()
    {
        if(File.Exists(Path.Combine(Application.persistentDataPath, BinarySerializer.PLAYER_SERIALIZED + BinarySerializer.END_PATH)))
        {
            txtPlay.text = "Продолжить";
            buttonPlayNew.gameObject.SetActive(true);
        } else {
            txtPlay.text = "Играть";
            buttonPlayNew.gameObject.SetActive(false);
        }
    }

}
