/*
 * Keeps an AudioSource's volume, pitch, stereo pan and spatial blend in step with four sliders and
 * four text labels, using a GameData object that BinarySerializer loads and saves. Start loads the
 * saved values, applies them to the AudioSource and pushes them to the UI. Each Set method changes
 * one value, applies it to the source and refreshes every slider and label. Each Reset method gets
 * a default from GameData and passes it through the matching setter. Nothing is written to disk
 * until SaveVolume runs.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class VolumeValue : MonoBehaviour
{
    private AudioSource audioSrc;
    public Slider sliderVolume;
    public Slider sliderPitch;
    public Slider sliderStereo;
    public Slider sliderBlend;
    private GameData gameData;   
    [SerializeField] private float musicVolume;
    [SerializeField] private float musicPitch;
    [SerializeField] private float musicStereo;
    [SerializeField] private float musicBlend;

    [SerializeField] private TextMeshProUGUI textMusicVolume;
    [SerializeField] private TextMeshProUGUI textMusicPitch;
    [SerializeField] private TextMeshProUGUI textMusicStereo;
    [SerializeField] private TextMeshProUGUI textMusicBlend;

    private void Awake()
    {
        // Gives gameData a value before Start replaces it with the deserialized data.
        gameData = new GameData();
    }

    void Start()
    {
        // Requires an AudioSource on the same GameObject. The Set methods use it, so they must not
        // run before Start.
        audioSrc = GetComponent<AudioSource>();
        gameData = BinarySerializer.Deserialize();

        musicVolume = gameData.MusicVolume;
        musicPitch = gameData.MusicPitch;
        musicStereo= gameData.MusicStereo;
        musicBlend = gameData.MusicBlend;

        audioSrc.volume = musicVolume;
        audioSrc.pitch = musicPitch;
        audioSrc.panStereo = musicStereo;
        audioSrc.spatialBlend = musicBlend;
        InitTextMusicResult();
    }

    private void InitTextMusicResult()
    {
        // Setting Slider.value fires onValueChanged when the value differs, so any listener on a
        // slider runs again from here.
        sliderVolume.value = musicVolume;
        sliderPitch.value = musicPitch;
        sliderStereo.value = musicStereo;
        sliderBlend.value = musicBlend;

        // Volume is shown doubled, so 0.5 shows as "100%" and 1 as "200%".
        textMusicVolume.text = $"{System.Math.Round((musicVolume * 200))}%";
        // Rounds to two decimals before adding the sign, so 1.234 shows as "1.23%".
        textMusicPitch.text = $"{System.Math.Round(musicPitch, 2)}%";
        textMusicStereo.text = ReturnedMusicStereo(musicStereo);
        textMusicBlend.text = ReturnedMusicBlend(musicBlend);

    }

    /// <summary>
    /// Эффект стерео
    /// </summary>
    /// <param name="n">-1 = L, 1 = R, 0 = L/R</param>
    private string ReturnedMusicStereo(float n)
    {
        // Only the sign matters: -0.2 gives "L", 0.3 gives "R" and exactly 0 gives "L/R".
        if (n < 0) return "L";
        if (n > 0) return "R";
        return "L/R";
    }

    /// <summary>
    /// Эффект перемешивания
    /// </summary>
    /// <param name="n">0 = 2D, 1 = 3D, 0.5 = 2D/3D</param>
    private string ReturnedMusicBlend(float n)
    {
        // Exactly 0.5 gives "2D/3D", 0.4 gives "2D" and 0.6 gives "3D".
        if(n<0.5f)  return "2D";
        if (n > 0.5f) return "3D";
        return "2D/3D";
    }

    public void SaveVolume()
    {
        // Copies the current values into gameData and writes them to disk.
        gameData.MusicVolume = musicVolume;
        gameData.MusicPitch = musicPitch;
        gameData.MusicStereo = musicStereo;
        gameData.MusicBlend = musicBlend;
        BinarySerializer.Serialize(gameData);
    }

    public void SetVolume(float vol)
    {
        musicVolume = vol;
        audioSrc.volume = musicVolume; 
        InitTextMusicResult();
    }

    public void ResetVolume()
    {
        // Goes through SetVolume so the source and the UI update too. The default is saved only
        // when SaveVolume runs.
        SetVolume(gameData.ResetMusicVolume());
    }

    public void SetPitch(float pitch)
    {
        musicPitch = pitch;
        audioSrc.pitch = musicPitch;
        InitTextMusicResult();
    }

    public void ResetPitch()
    {
        SetPitch(gameData.ResetMusicPitch());
    }

    public void SetStereo(float stereo)
    {
        musicStereo = stereo;
        audioSrc.panStereo = musicStereo;
        InitTextMusicResult();
    }

    public void ResetStereo()
    {
        SetStereo(gameData.ResetMusicStereo());
    }

    public void SetBlend(float blend)
    {
        musicBlend = blend;
        audioSrc.spatialBlend = musicBlend;
        InitTextMusicResult();
    }

    public void ResetBlend()
    {
        SetBlend(gameData.ResetMusicBlend());
    }

    

}
