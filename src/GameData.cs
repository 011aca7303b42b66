/*
 * Holds the four music settings that BinarySerializer saves and InitAudioLoad applies, with
 * defaults of volume 0.15, pitch 1, stereo 0 and blend 0.
 */
using System;

[System.Serializable]

// Хранение данных
public class GameData
{
    public float MusicVolume { get; set; } = 0.15f;
    public float MusicPitch { get; set; } = 1f;
    public float MusicStereo { get; set; }
    public float MusicBlend { get; set; }


    // Возвращает данные по умолчанию

    public float ResetMusicVolume()
    {
        // Each Reset method sets one property back to its default and returns the new value.
        return MusicVolume = 0.15F;
    }

    public float ResetMusicPitch()
    {
        return MusicPitch = 1F;
    }

    public float ResetMusicStereo()
    {
        return MusicStereo = 0;
    }

    public float ResetMusicBlend()
    {
        return MusicBlend = 0;
    }
}
