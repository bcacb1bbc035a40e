/*
 * Displays one amount entry as a number beside an icon: Init fills both from the entry, and the
 * material methods read or replace the font material of the amount text.
 */
using JaltaBex.Shared.Dto.Entity;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class AmountObjectController : MonoBehaviour
{
    [SerializeField] private Image _iconImage;
    [SerializeField] private TextMeshProUGUI _amountTextField;
    
    public void Init(AmountObject data)
    {
        // The int cast truncates any fractional amount, so 2.9 shows as "2".
        _amountTextField.text = ((int)data.Amount).ToString();
        SpriteLoader.SetSprite(data.ObjectId, _iconImage, "common/icons/objectsicons");
    }

    public void SetTextMaterialByPath(string materialPath)
    {
        // Resources.Load returns null when no material exists at the path, and that null is
        // assigned as is.
        _amountTextField.fontMaterial = Resources.Load<Material>(materialPath);
    }

    public void SetTextMaterial(Material material)
    {
        _amountTextField.fontMaterial = material;
    }
    
    public Material GetTextMaterial()
    {
        return _amountTextField.fontMaterial;
    }
}
