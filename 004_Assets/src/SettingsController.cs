/*
 * Opens and initializes the settings window when the settings button is clicked.
 */
using UnityEngine;

public class SettingsController : MonoBehaviour
{
    public void SettingsClick()
    {
        var windowSettings = WindowsStorage.ShowWindow<WindowSettingsController>(false);
        windowSettings.Init();
    }
}
