/*
 * Builds a horizontally scrolled strip with one AlleyPanelController page per park and scrolls to
 * the player's current park.
 */
using JaltaBex.Client;
using JaltaBex.Shared.Bl;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class WindowParkScrollerController : AnimWindowController
{
	public ScreenDragScroller ScreenDrag;
	
	public CanvasScaler CanvasScaler;
	public ScrollRect Scroll;
	public GameObject ItemPrefab;
	public RectTransform Content;

	private List<Park> _parks;

	public void Init()
	{
		InitParks();
	}

	private void InitParks()
	{
		var model = GameManager.Instance.playerBl.ParkManager;
		_parks = model.Parks.ToList();
		var parkLength = _parks.Count;
		ScreenDrag.Init(parkLength);
		int index = 0;
		float scale = CanvasScaler.referenceResolution.y / UnityEngine.Screen.height;
		// Each page is one screen wide in canvas units: a reference height of 1440 on a 960x720
		// screen gives scale 2, so three parks make 5760 by 1440.
		Content.sizeDelta = new Vector2(UnityEngine.Screen.width * parkLength * scale, UnityEngine.Screen.height * scale);
		Scroll.horizontal = parkLength > 1;
		foreach (var park in _parks)
		{
			var item = Instantiate(ItemPrefab);
			item.transform.SetParent(Content, false);
			item.GetComponent<AlleyPanelController>().Init(park, this);
			// index counts parks in list order, so a match selects that park's page.
			if (park.Id == model.Current.Id)
			{
				ScreenDrag.SetScrollStateByIndex(index, false);
			}
			index++;
		}
	}
	
	public override void Dispose()
	{
		base.Dispose();
		_parks = null;
	}
}
