/*
 * Toggle whose Select does nothing, so calling Select does not select it.
 */
using UnityEngine.UI;

public class BToggle: Toggle
{
    public override void Select()
    {
    }
}
