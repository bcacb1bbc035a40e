/*
 * Nickname entry window: focuses the input and sends its text to the server on OK. On success it
 * stores the name locally, closes and calls onComplete; on error it logs and calls onError,
 * leaving the window open.
 */
using JaltaBex.Client;
using JaltaBex.Shared.Bl;
using System;
using TMPro;
using UnityEngine;

public class WindowNameController : AnimWindowController
{
	public TMP_InputField InputText;

	// Locale: key: no_key

	private Action _onComplete;
	private Action _onError;

	#region functions
	
	public void Initialize(Action onComplete = null, Action onError = null)
	{
		_onComplete = onComplete;
		_onError = onError;

		InputText.ActivateInputField();
		InputText.Select();
	}
	
	public void ClickOk()
	{
		NetManager.instance.ChangeNickname(InputText.text, CompleteHandler, ErrorHandler);
	}
	
	#endregion
	
	public override void Dispose()
	{

	}

	private void CompleteHandler(NetManager.ChangeNicknameResponseNetResponse obj)
	{
		// Reads the field again when the response arrives, not the text that was sent.
		GameManager.Instance.playerBl.SetNickname(InputText.text);
		
		Close(false);
		
		if (_onComplete != null)
		{
			_onComplete();
		}
	}

	private void ErrorHandler(NetManager.ChangeNicknameResponseNetResponse obj)
	{
		Debug.LogError("ChangeNickname ErrorHandler");
		
		if (_onError != null)
		{
			_onError();
		}
	}

}
