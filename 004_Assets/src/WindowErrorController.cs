/*
 * Generic error dialog. Init picks a fixed English message for the given error kind and keeps an
 * optional callback, which runs once after OK closes the dialog.
 */
using System;
using JaltaBex.Client;
using UnityEngine;

public class WindowErrorController : BaseWindowController
{
    private Action _closeAction;

    public TMPro.TextMeshProUGUI descTF;

    public void Init(ErrorText errorText, Action closeAction = null)
    {
        // Each of the six enum values sets its own text; any other value would leave the text
        // unchanged.
        if (errorText == ErrorText.Unknown)
        {
            descTF.text = "Unknown error";
        
        }else if (errorText == ErrorText.InternetProblem)
        {
            descTF.text = "Internet connection problem";       
        }else if (errorText == ErrorText.ServerUnavailable)
        {
            descTF.text = "The server is currently unavailable";          
        }else if (errorText == ErrorText.SocialSdkProblem)
        {
            descTF.text = "Social SDK problem";
        }else if (errorText == ErrorText.SignProblem)
        {
            descTF.text = "Sign In problem";
        }else if (errorText == ErrorText.BindProblem)
        {
            descTF.text = "Bind problem";
        }

        _closeAction = closeAction;
    }

    public void OnClickOk()
    {
        
        // The dialog closes before the callback runs, and the callback is cleared so a second
        // click does not run it again.
        Close();

        if (_closeAction != null)
        {
            _closeAction();
            _closeAction = null;
        }
    }
    
    public override void Dispose()
    {
   
    }

    /// <summary>
    /// Backed by int and numbered 0 to 5 in declaration order.
    /// </summary>
    public enum ErrorText : int
    {
        Unknown,
        InternetProblem,
        ServerUnavailable,
        SignProblem,
        BindProblem,
        SocialSdkProblem
    }
}
