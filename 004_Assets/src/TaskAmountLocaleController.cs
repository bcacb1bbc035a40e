/*
 * Task row whose text is the localized "m3.<id>.task" string, with the amount substituted as its
 * first format argument.
 */
using Math3Bridge;
using Math3Bridge.DataManagers;
using JaltaBex.Client;
using TMPro;

public class TaskAmountLocaleController : TaskAmountControllerBase
{
    public TextMeshProUGUI AmountTextField;

    public override void Init(TargetItemData data)
    {
        base.Init(data);
        AmountTextField.text = string.Format(LocaleManager.InstanceGetString("m3." + data.id + ".task"), data.amount);
    }
}
