/*
 * Builds one park page of the park scroller: sets the header from the park's localized title and
 * adds one alley item per alley under Content. Items get only their alley, so their click callback
 * stays null and taps show only the locked or coming-soon hints.
 */
using JaltaBex.Client;
using JaltaBex.Shared.Bl;
using TMPro;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class AlleyPanelController : MonoBehaviour
{
	public GameObject ItemPrefab;
	public RectTransform Content;
	public TextMeshProUGUI HeaderText;
	
	private Park _park;
	private WindowParkScrollerController _parkScrollerController;

	public void Init(Park park, WindowParkScrollerController parkScrollerController)
	{
		_park = park;
		HeaderText.text = LocaleManager.InstanceGetString(park.Id + ".title");
		_parkScrollerController = parkScrollerController;
		InitAlleys();
	}

	private void InitAlleys()
	{
		foreach (var alley in _park.Alleys)
		{
			var item = Instantiate(ItemPrefab);
			item.transform.SetParent(Content, false);
			item.GetComponent<AlleyPanelItemController>().Init(alley);
		}
	}

	public void ChangeAlley()
	{

	}
	
	private void OnDestroy()
	{
		_park = null;
		_parkScrollerController = null;
	}
}
