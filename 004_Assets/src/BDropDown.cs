/*
 * TextMeshPro dropdown whose Select does nothing, so calling Select does not select it.
 */
using TMPro;

public class BDropDown : TMP_Dropdown
{
    public override void Select()
    {
    }
}
