/*
 * One park row: clears old alley tiles, shows the park's localized name and adds one tile per
 * alley, forwarding each tile's click to the callback from Initialize.
 */
using JaltaBex.Client;
using JaltaBex.Shared.Bl;
using System;
using TMPro;
using UnityEngine;

public class WindowParksParkItem : MonoBehaviour
{
	public TextMeshProUGUI Name;
	public Transform AlleysContainer;
	public AlleyPanelItemController AlleyPrefab;
	
	private Park _blPark;
	private Action<Alley> _onAlleyClick;

	public void Initialize(Park blPark, Action<Alley> onClick = null)
	{
		_blPark = blPark;
		_onAlleyClick = onClick;
		
		AlleysContainer.ClearChildren();

		Name.text = LocaleManager.InstanceGetString(_blPark.Id + ".title");
		foreach (var alley in _blPark.Alleys)
		{
			var newAlleyItem = Instantiate(AlleyPrefab, AlleysContainer, false);
			newAlleyItem.Init(alley, OnAlleyClick);
		}
	}

	private void OnAlleyClick(Alley alley)
	{
		// With a null callback, clicks do nothing.
		if (_onAlleyClick != null)
		{
			_onAlleyClick(alley);
		}
	}
}
