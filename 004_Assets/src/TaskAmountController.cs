/*
 * Task row showing the base class's target icon plus the required amount as a plain number.
 */
using Math3Bridge;
using Math3Bridge.DataManagers;
using TMPro;
using UnityEngine;

public class TaskAmountController : TaskAmountControllerBase
{
    public TextMeshProUGUI AmountTextField;

    public override void Init(TargetItemData data)
    {
        base.Init(data);
        AmountTextField.text = data.amount.ToString();
    }
}
