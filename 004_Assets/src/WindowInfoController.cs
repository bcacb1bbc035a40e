/*
 * Shows an info popup whose title and description come from the locale keys objectID + ".title"
 * and objectID + ".desc".
 */
using JaltaBex.Client;
using TMPro;
using UnityEngine;

public class WindowInfoController : AnimWindowController
{
	public TextMeshProUGUI DescText;
	
	// Locale: key: desc - objectID

	#region functions
	public void Init(string objectID)
	{
		SetTitleWindowText = LocaleManager.InstanceGetString(objectID + ".title");
		DescText.text      = LocaleManager.InstanceGetString(objectID + ".desc");
	}
	
	#endregion
}
