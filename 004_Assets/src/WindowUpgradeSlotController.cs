/*
 * Window for choosing the option of a hill slot's next stage. It reads the hill's current slot
 * from the player's park data, builds one toggle per option in a shared ToggleGroup, and shows the
 * stage's task text, price and dialogs. Any toggle change previews the option on the hill and
 * activates the price button. Pressing that button applies the selected option, sends an analytics
 * event, plays a star animation and closes. Navigation buttons are hidden in Init and shown again
 * in Close, which also removes the preview and runs the caller's callback.
 */
using System.Collections.Generic;
using System.Linq;
using JaltaBex.Client;
using JaltaBex.Shared.Bl;
using JaltaBex.Shared.Bl.Extensions;
using JaltaBex.Shared.StaticData;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class WindowUpgradeSlotController : AnimWindowController
{
    public ToggleGroup ToggleGroup;
    public TextMeshProUGUI TaskText;

    public RectTransform ContentSlots;
    public GameObject SlotPrefab;

    public PriceAmountObjectController PriceButton;
    
    public DialoguesPanel DialoguesPanelController;

    private List<SlotStageItem> _slotStageItems;

    private JaltaBex.Shared.Bl.Slot _slot;
    private SlotStage _slotStage;

    private Hill _hill;
    private System.Action _callBack;

    public void Init(Hill hill, System.Action callBack)
    {
        GlobalsCityController.Instance.NavigateButtonsController.Hide();

        _hill = hill;
        _callBack = callBack;

        _slot = GetSlot();
        // The window offers the slot's next stage, not its current one.
        _slotStage = _slot.NextStage;
        
        InitLocales(_slotStage.TaskId);
        InitSlots(_slotStage.Options);
        PriceButton.Init(_slotStage.Price.ToDto(), ButtonClick, null);

        DialoguesPanelController.Init(_slotStage.TaskDialogs);
    }

    private JaltaBex.Shared.Bl.Slot GetSlot()
    {
        ParkManager manager = GameManager.Instance.playerBl.ParkManager; 
        JaltaBex.Shared.Bl.Hill bl = manager.GetHillById(_hill.StaticId);
        return bl.CurrentSlot;
    }

    private void InitLocales(string id)
    {
        TaskText.text = LocaleManager.InstanceGetString(id);
    }

    private void InitSlots(List<string> slotStages)
    {
        ContentSlots.transform.ClearChildren();

        _slotStageItems = new List<SlotStageItem>();

        foreach (string slotStage in slotStages)
        {
            GameObject go = Instantiate(SlotPrefab, ContentSlots, false);
            SlotStageItem slotStageItem = go.GetComponent<SlotStageItem>();

            // The slot number tells the hill which slot to preview the option in.
            slotStageItem.Init(slotStage, _hill, this._slot.Number, () =>
            {
                PriceButton.gameObject.SetActive(true);
            });

            // The shared group keeps at most one option on at a time.
            slotStageItem.ToggleButton.group = ToggleGroup;
            
            _slotStageItems.Add(slotStageItem);
        }
    }

    private int GetSelectedSlotIndex()
    {
        for (int i = 0; i < _slotStageItems.Count; i++)
        {
            SlotStageItem slot = _slotStageItems[i];
            
            if (slot.Selected)
            {
                // Items are created in Options order, so this index is the option's position in
                // the stage's Options list.
                return i;
            }
        }
        
        // Thrown when no toggle is on. Called from ButtonClick, this aborts before the stage
        // change.
        throw new System.Exception("GetSelectedSlotIndex Erorr");
    }

    public void ButtonClick()
    {
        _slot.ChangeStage(GetSelectedSlotIndex(), GameManager.Instance.playerBl.Steward);

        // _slotStage still holds the stage captured in Init, so cost is that stage's first price
        // resource. The int cast below truncates a fractional amount, so 2.7 becomes 2.
        float cost = _slotStage.Price.Resources.First().Amount;
        
        AnalyticService.SendEvent("SlotComplete", _slot.CurrentOption);
        GlobalsCityController.Instance.StarsController.PlayCollectAnimation(_hill.GetSlotTransformByNumber(_slot.Number), null, withRotation: true, (int)cost, false);

        Close(false);
    }

    public override void Close(bool isAnimate = false)
    {
        _slotStage = null;

        if (_hill != null)
        {
            _hill.DestroyPreview();
        }

        if (GlobalsCityController.Instance != null)
        {
            GlobalsCityController.Instance.NavigateButtonsController.Show();
        }

        if (_callBack != null)
        {
            _callBack();
            // Cleared so that a second Close does not run the callback again.
            _callBack = null;
        }

        base.Close(isAnimate);
    }
}
