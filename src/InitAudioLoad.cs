/*
 * Applies the saved music settings to the AudioSource on the same object when the scene starts.
 */
using UnityEngine;

public class InitAudioLoad : MonoBehaviour
{
    private AudioSource audioSrc;
    private GameData gameData;

    private void Awake()
    {
        // Awake gives gameData a default value, and Start replaces it with the loaded settings.
        gameData = new GameData();
    }


    // Start is called before the first frame update
    private void Start()
    {
        audioSrc = GetComponent<AudioSource>();

        // Returns defaults when no settings file exists but throws on an unreadable one, in which
        // case the lines below never run and the AudioSource keeps its own values.
        gameData = BinarySerializer.Deserialize();

        audioSrc.volume = gameData.MusicVolume;
        audioSrc.pitch = gameData.MusicPitch;
        audioSrc.panStereo = gameData.MusicStereo;
        audioSrc.spatialBlend = gameData.MusicBlend;
    }
}
