/*
 * Shows task progress as the completed count and "/amount", for example "3" and "/5". When
 * complete reaches or passes amount, both fields switch to TextCompleteMaterial.
 */
using Math3Bridge.DataManagers;
using TMPro;
using UnityEngine;

public class TaskAmountProgressController : TaskAmountControllerBase
{
    public TextMeshProUGUI AmountTextField;
    public TextMeshProUGUI CompleteAmountTextField;
    public Material TextCompleteMaterial;

    public override void Init(TargetItemData data)
    {
        base.Init(data);

        CompleteAmountTextField.text = data.complete.ToString();
        AmountTextField.text = "/" + data.amount.ToString();

        if (data.complete >= data.amount)
        {
            SetTextCompleteMaterial();
        }
    }

    private void SetTextCompleteMaterial()
    {
        CompleteAmountTextField.fontMaterial = TextCompleteMaterial;
        AmountTextField.fontMaterial = TextCompleteMaterial;
    }
}
