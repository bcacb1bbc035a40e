/*
 * Shows a single localized tooltip at a time through static calls. Show first asks any tooltip it
 * created earlier to hide. It then loads the tooltip prefab from Resources, instantiates it, and
 * initialises its controller with the text localized for the key and with the target transform.
 */
using UnityEngine;

public class ToolTipSystem
{
    /// <summary>
    /// The last tooltip made by Show; it is static, so every caller shares it.
    /// </summary>
    private static ToolTipController _currentToolTip;
    private const string ToolTipPath = "ToolTips/ToolTip";

    public static void Show(string toolTipKey, Transform goTransform)
    {
        Hide();

        var toolTipObject = Resources.Load(ToolTipPath) as GameObject;
        var toolTip = Object.Instantiate(toolTipObject);
        _currentToolTip = toolTip.GetComponent<ToolTipController>();
        _currentToolTip.Init(JaltaBex.Client.LocaleManager.InstanceGetString(toolTipKey), goTransform);
    }

    public static void Hide()
    {
        Debug.Log("Destroy _currentToolTip:" + _currentToolTip);
        if (_currentToolTip != null)
        {
            _currentToolTip.Hide();
        }
    }
}
