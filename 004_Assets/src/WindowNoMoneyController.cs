/*
 * Not-enough-resource popup: Init shows the resource icon and picks the description by comparing
 * its ObjectId with the Stars and Gold enum names; any other id leaves DescText unchanged.
 * GoShopClick closes the popup, then opens the match-3 start window for stars or the shop for
 * anything else.
 */
using JaltaBex.Client;
using JaltaBex.Shared.Dto.Entity;
using JaltaBex.Shared.StaticData.Types;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class WindowNoMoneyController : AnimWindowController
{
	public TextMeshProUGUI DescText;
	public Image ResourceImage;
	
	// Locale: key: no_gold.desc no_stars.desc

	private AmountObject _resource;
		
	#region functions

	public void Init(AmountObject resource)
	{
		_resource = resource;
		SpriteLoader.SetSprite(resource.ObjectId, ResourceImage, "common/icons/objectsicons");

		if (resource.ObjectId == StaticObjects.Stars.ToString())
		{
			DescText.text = LocaleManager.InstanceGetString("no_stars.desc");
		}

		if (resource.ObjectId == StaticObjects.Gold.ToString())
		{
			DescText.text = LocaleManager.InstanceGetString("no_gold.desc");
		}
	}

	public void GoShopClick()
	{
		Close(false);
		
		if (_resource.ObjectId == StaticObjects.Stars.ToString())
		{
			GlobalsController.Instance.Match3Controller.OpenStartMatch3Window(false);
			return;
		}

		var window = WindowsStorage.ShowWindow<WindowShopController>(false);
		window.Init();
	}

	#endregion
}
