/*
 * Backs a main menu. On Start it fills a dropdown with every resolution the display reports and
 * selects the current one. Its public methods, for UI events, load the next scene, quit, and set
 * volume, quality, fullscreen, vsync and resolution.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
public class MainMenuScript : MonoBehaviour
{
    [SerializeField] private AudioMixer audioMixer; // Аудио миксер, имеет параметры, которые
    // можно менять, здесь это используется для изменения громкости
    [SerializeField] private TMP_Dropdown dropdown;
    // Переменная для хранения массива разрешений экрана
    private Resolution[] resolutions;
    void Start()
    {
        resolutions = Screen.resolutions;
        dropdown.ClearOptions();
        List<string> Options = new List<string>();
        int currentResolutionIndex = 0;
        for (int i = 0; i < resolutions.Length; i++)
        {
            string option = resolutions[i].width.ToString() + "x" + resolutions[i].height.ToString();
            Options.Add(option);
            // Both width and height must match; if none match, the first entry stays selected.
            if (resolutions[i].width == Screen.currentResolution.width)
            {
                if (resolutions[i].height == Screen.currentResolution.height)
                {
                    currentResolutionIndex = i;
                }
            }
        }
        dropdown.AddOptions(Options);
        dropdown.value = currentResolutionIndex;
        dropdown.RefreshShownValue();
    }
    public void PlayGame()
    { 
     // Loads the scene that follows the active one in build order.
     SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
    }
    // Выход из игры
    public void ExitGame()
    {
        Application.Quit();
    }
    // Настройка звука
    public void ChangeVolume(float audio)
    {
        // The slider value goes straight to the exposed Master parameter, so it must already be in
        // that parameter's units.
        audioMixer.SetFloat("Master", audio);
    }
    // Настройка графики
    public void QualityChange(int QualityChange)
    {
        QualitySettings.SetQualityLevel(QualityChange);
    }
    // Полноэкранный режим
    public void Windowed(bool Windowed)
    {
        Screen.fullScreen = Windowed;
    }
    // Вертикальная синхронизация.
    public void Vsync(bool Vsync)
    {
        if (Vsync)
        {
            QualitySettings.vSyncCount = 1; // Включена.
        }
        else
        {
            QualitySettings.vSyncCount = 0; // Выключена.
        }
    }
    // Разрешение экрана
    public void SetResolutions(int Index)
    {
        // The index follows dropdown order, which matches the resolutions array built in Start;
        // the current fullscreen mode is kept.
        Resolution resolution = resolutions[Index];
        Screen.SetResolution(resolution.width, resolution.height, Screen.fullScreen);
    }
}
