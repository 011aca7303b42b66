using Assets.BinarySerializer.ModelsSave;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fills the resolution dropdown and applies the saved graphics settings when the scene starts.
/// </summary>
public class GraphicGame : MonoBehaviour
{

    [Header("Раскрывающийся список разрешения экрана")]
    [SerializeField]
    private Dropdown resolutionDropdown;
    [Header("Раскрывающийся список качество графики")]
    [SerializeField]
    private Dropdown qualityDropdown;

    private Resolution[] resolutions; //Информация о всех разрешениях
    /// <summary>
    /// Static, so the last loaded or saved settings outlive this component.
    /// </summary>
    private static DataGraphicsSerializer dataGraphicsSerializer; //Последнее сохранённое разрешение на сериализации

    private void Start()
    {
        dataGraphicsSerializer = BinarySerializer.DeserializeGraphics();

        resolutionDropdown.ClearOptions(); //Очистить раскрывающийся список

        List<string> options = new List<string>();

        // The indices come from Screen.resolutions. A saved ResolutionIndex only points to the
        // same mode while that list stays the same.
        resolutions = Screen.resolutions; //Определить все технически возможные разрешения экрана


        int currentResolutionIndex = 0;


        //Сделать список разрешений строковым
        for (int i = 0; i < resolutions.Length; i++)
        {
            // The label includes the refresh rate, so one size can appear more than once. Only
            // width and height are compared below, so the last entry with the current size is
            // selected.
            string option = $"{resolutions[i].width}x{resolutions[i].height} {resolutions[i].refreshRate}Hz";

            Debug.Log(option);

            options.Add(option);
            //если оно соответствует определённому ранее значению, то...
            if (resolutions[i].width == Screen.currentResolution.width)
            {
                if (resolutions[i].height == Screen.currentResolution.height)
                {
                    currentResolutionIndex = i; //...записать его
                }
            }
        }

       
        //Добавить опции в раскрывающемся списке
        resolutionDropdown.AddOptions(options);
        //Обновить данные в раскрывающемся списке
        resolutionDropdown.RefreshShownValue();

        // Runs after the options are added, so setting the dropdown value points at an existing
        // entry.
        LoadSettings(currentResolutionIndex);
    }

    //Загрузка начальной сцены
    private void LoadSettings(int currentResolutionIndex)
    {
        Debug.Log($"Загрузка начальной сцены: index={currentResolutionIndex} и data{dataGraphicsSerializer}");

        // If no settings were ever saved, the current resolution, quality level 2 and fullscreen
        // become the defaults.
        if (dataGraphicsSerializer == null)
        {
            //Записать текущие значения разрешения и качества графики как установки по умолчанию
            resolutionDropdown.value = currentResolutionIndex;
            qualityDropdown.value = 2;
            Screen.fullScreen = true;
        }
        else
        {
            Debug.Log($"{dataGraphicsSerializer.ResolutionIndex} и {dataGraphicsSerializer.QualityIndex} и {dataGraphicsSerializer.IsFullScreen}");

            // A stored index is used as it is, with no check against how many options the dropdown
            // now holds.
            resolutionDropdown.value = dataGraphicsSerializer.ResolutionIndex;
            qualityDropdown.value = dataGraphicsSerializer.QualityIndex;
            Screen.fullScreen = dataGraphicsSerializer.IsFullScreen;
        }
    }


    //Установление полноэкранного режима из переключателя fullscreen
    public void SetFullScreen (bool isFullScreen)
    {
        Screen.fullScreen = isFullScreen;
    }

    //Установление разрешения экрана
    public void SetResolution (int resolutionIndex)
    {
        Resolution resolution = resolutions[resolutionIndex];

        Screen.SetResolution(resolution.width, resolution.height, Screen.fullScreen);
    }

    //Установление качества графики
    public void SetQuality (int qualityIndex)
    {
        //метод устанавливает приоритетный уровень качества графики
        QualitySettings.SetQualityLevel(qualityIndex);
    }

    /// <summary>
    /// Stores the dropdown positions rather than actual sizes, plus the fullscreen state.
    /// </summary>
    public void SaveGraphics()
    {
        Debug.Log($"Сохранение графики");
        dataGraphicsSerializer = new DataGraphicsSerializer();
        dataGraphicsSerializer.ResolutionIndex = resolutionDropdown.value;
        dataGraphicsSerializer.QualityIndex = qualityDropdown.value;
        dataGraphicsSerializer.IsFullScreen = Screen.fullScreen;

        BinarySerializer.SerializeGraphics(dataGraphicsSerializer);
    }

}
