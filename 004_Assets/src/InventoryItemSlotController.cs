/*
 * One inventory cell. SetItem stores the item and its owning inventory window, shows the amount as
 * an integer and loads the icon. A click opens the seed info window with both values. A slot that
 * never received an item ignores clicks, and OnDestroy drops both references.
 */
using JaltaBex.Client;
using JaltaBex.Shared.Dto.Entity;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class InventoryItemSlotController : MonoBehaviour, IPointerClickHandler
{
    public Image ItemImage;
    public TextMeshProUGUI AmountText;

    private AmountObject _item;
    private WindowInventoryController _windowInventoryController;

    public void OnPointerClick(PointerEventData eventData)
    {
        if (_item == null) return;
        var window = WindowsStorage.ShowWindow<WindowInventorySeedInfoController>(false);
        window.Init(_item, _windowInventoryController);
    }

    public void SetItem(AmountObject item, WindowInventoryController inventoryController)
    {
        _windowInventoryController = inventoryController;
        _item = item;
        // The cast truncates toward zero, so 3.9 shows as "3".
        AmountText.text = ((int)item.Amount).ToString();
        SpriteLoader.SetSprite( item.ObjectId, ItemImage, "common/icons/objectsicons");
        ItemImage.gameObject.SetActive(true);
    }

    private void OnDestroy()
    {
        _item = null;
        _windowInventoryController = null;
    }
}
