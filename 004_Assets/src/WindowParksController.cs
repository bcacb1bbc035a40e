/*
 * Park list window: Initialize rebuilds one item per park. A tap on an available alley closes the
 * window and, unless it is the alley already viewed, moves the viewer to it and runs the
 * alley-to-alley scene change.
 */
using JaltaBex.Client;
using JaltaBex.Shared.Bl;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class WindowParksController : AnimWindowController
{
	public Transform ParksContainer;
	public WindowParksParkItem ParkPrefab;

	private List<Park> _parks = new List<Park>();

	#region functions
	
	public void Initialize()
	{
		_parks = GameManager.Instance.playerBl.ParkManager.Parks.ToList();
		// Cleared first so repeated Initialize calls do not duplicate items.
		ParksContainer.ClearChildren();
		foreach (var park in _parks)
		{
			var newParkItem = Instantiate(ParkPrefab, ParksContainer, false);
			newParkItem.Initialize(park, OnAlleyClick);
		}
	}
	
	#endregion
	
	public override void Dispose()
	{
		base.Dispose();
		_parks = null;
	}

	private void OnAlleyClick(Alley alley)
	{
		Close(false);
		
		var viewer = GameManager.Instance.parkLocationViewer;
		if (viewer.currentAlley == alley) return;
		viewer.ChangeToAlley(alley);
		GlobalsController.Instance.sceneChangerController.AlleyToAlley();
	}
}
