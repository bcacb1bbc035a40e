/*
 * Window whose OK button opens a store page; Dispose has nothing to release.
 */
using UnityEngine;

public class WindowLoadingDefaultController : BaseWindowController
{
	public void OnClickOk()
	{
		Application.OpenURL("market://details?id=com.example.ecoupdate");
	}

	public override void Dispose()
	{
	}
}
