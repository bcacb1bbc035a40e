/*
 * Init starts a timer that force-closes the window after two seconds; when OpenComplete runs, it
 * also enables the animator.
 */
using JaltaBex.Client;
using System.Collections;
using TMPro;
using UnityEngine;

public class WindowMixMatch3Controller : AnimWindowController
{
	public Animator AnimController;
	private const float WaitSeconds = 2.0f;

	public void Init()
	{
		StartCoroutine(HideTasks());
	}

	public override void OpenComplete()
	{
		base.OpenComplete();
		Debug.Log("CompleteWIndow");
		AnimController.enabled = true;
	}
	
	private IEnumerator HideTasks()
	{
		yield return new WaitForSeconds(WaitSeconds);
		Close(true);
	}
}
