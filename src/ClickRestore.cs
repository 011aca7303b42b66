/*
 * Resets the music settings on disk through BinarySerializer.Restore and pushes the returned
 * defaults into the four sliders of the referenced VolumeValue.
 */
using UnityEngine;
using UnityEngine.UI;

public class ClickRestore : MonoBehaviour
{
    [Header("Ссылка на скрипт настройки музыки")]
    [SerializeField] private VolumeValue volume;

    public void Restore()
    {
        GameData data = BinarySerializer.Restore();
        volume.sliderVolume.value = data.MusicVolume;
        volume.sliderPitch.value = data.MusicPitch;
        volume.sliderStereo.value = data.MusicStereo;
        volume.sliderBlend.value = data.MusicBlend;
    }
}
