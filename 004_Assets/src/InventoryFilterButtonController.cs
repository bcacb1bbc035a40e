/*
 * Filter button for one item subtype. Init loads the subtype's icon and names the GameObject after
 * it. OnChangeHandler, fed with the toggle state, dims the icon while the toggle is off.
 */
using JaltaBex.Client;
using JaltaBex.Shared.StaticData;
using JaltaBex.Shared.StaticData.Types;
using UnityEngine;
using UnityEngine.UI;

public class InventoryFilterButtonController : MonoBehaviour
{
    public Image IconImage;
    public StaticSubtypes Subtype { get; private set; }
    public Toggle ToggleBuntton;

    public void Init(StaticSubtypes subType)
    {
        SpriteLoader.SetSprite(subType.ToString(), IconImage, "common/icons/subtypesicons");
        Subtype = subType;
        name = Subtype.ToString();
    }

    public void OnChangeHandler(bool value)
    {
        if (!value)
        {
            var color = IconImage.color;
            // Only alpha changes: 0.36 when off and 1 when on, keeping the icon's RGB.
            color.a = 0.36f;
            IconImage.color = color;
        }
        else
        {
            var color = IconImage.color;
            color.a = 1;
            IconImage.color = color;
        }
    }
}
