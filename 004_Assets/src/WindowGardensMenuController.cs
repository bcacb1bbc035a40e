/*
 * Lists gardens as menu items; a click on any item passes that garden to the callback from Init
 * and then closes the window.
 */
using System;
using System.Collections.Generic;
using JaltaBex.Shared.Bl;
using UnityEngine;

public class WindowGardensMenuController : BaseWindowController
{
	public GameObject ItemPrefab;
	public RectTransform Content;
	
	private List<Garden> _gardens;
	private Action<Garden> _callBackAction;
		
	public void Init(List<Garden> gardens, Action<Garden>  callBackAction)
	{
		_gardens = gardens;
		_callBackAction = callBackAction;
		foreach (var garden in _gardens)
		{
			var item = Instantiate(ItemPrefab);
			item.transform.SetParent(Content, false);
			// Items call back into OnMenuItemClick, not the outside callback, so the window closes
			// even when no callback was given.
			item.GetComponent<GardenMenuItem>().Init(garden, OnMenuItemClick);
		}
	}

	public override void Dispose()
	{
		_callBackAction = null;
		_gardens = null;
	}

	private void OnMenuItemClick(Garden blGarden)
	{
		if (_callBackAction != null)
		{
			_callBackAction(blGarden);
		}
		
		Close();
	}
}
