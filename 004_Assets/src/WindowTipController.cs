/*
 * Tip window that shows a localized tip. Any click on it lets the tips controller reinitialise and
 * then closes the window.
 */
using JaltaBex.Client;
using TMPro;
using UnityEngine.EventSystems;

public class WindowTipController : BaseWindowController, IPointerClickHandler
{
    public TextMeshProUGUI TipText;

    private TipsController _tipsController;
    
    public void OnPointerClick(PointerEventData eventData)
    {
        // Init must have set the controller before a click arrives.
        _tipsController.ReInit();
        Close();
    }

    /// <summary>
    /// Without a tip id, the text already in TipText is left unchanged.
    /// </summary>
    public void Init(TipsController tipsController)
    {
        _tipsController = tipsController;
    }

    public void Init(TipsController tipsController, string tipId)
    {
        _tipsController = tipsController;
        TipText.text = LocaleManager.InstanceGetString(tipId);
    }

    public override void Dispose()
    {
        _tipsController = null;
    }
}
