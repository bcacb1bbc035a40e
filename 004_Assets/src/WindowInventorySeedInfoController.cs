/*
 * Seed info popup with two entry points: Init by seed id shows icon, title and description and
 * hides _button; Init with an inventory item does the same for its ObjectId and keeps the
 * inventory window. GrowClick closes this popup and that inventory window, so it relies on the
 * second Init.
 */
using JaltaBex.Client;
using JaltaBex.Shared.Dto.Entity;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class WindowInventorySeedInfoController : AnimWindowController
{
	[SerializeField]
	private Image _itemImage;
	
	[SerializeField]
	private TextMeshProUGUI _desciptionText;
	
	[SerializeField]
	private GameObject _button;

	private WindowInventoryController _inventoryController;

	private AmountObject _item;

	public void Init(string seedId)
	{
		LoadImage(seedId);
		SetTitleWindowText = LocaleManager.InstanceGetString(seedId + ".title");
		_desciptionText.text = LocaleManager.InstanceGetString(seedId + ".desc");
		_button.SetActive(false);
	}

	private void LoadImage(string seedId)
	{
		// Icons are looked up by object id in the shared object icons folder.
		SpriteLoader.SetSprite(seedId, _itemImage, "common/icons/objectsicons");
	}

	public void Init(AmountObject item, WindowInventoryController windowInventoryController)
	{
		_inventoryController = windowInventoryController;
		_item = item;
		LoadImage(_item.ObjectId);
		SetTitleWindowText = LocaleManager.InstanceGetString(_item.ObjectId + ".title");
		_desciptionText.text = LocaleManager.InstanceGetString(_item.ObjectId + ".desc");
	}
	
	public void GrowClick()
	{
		Close(false);
		_inventoryController.Close(false);
	}

	public override void Dispose()
	{
		base.Dispose();
		_inventoryController = null;
		_item = null;
	}
}
