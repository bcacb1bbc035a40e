/*
 * Dialog for a lost connection. The retry callback from Init runs once, after the dialog closes on
 * the retry click.
 */
using System;
using JaltaBex.Client;
using UnityEngine;

public class WindowErrorInternetUnavailableController : BaseWindowController
{
    private Action _retryAction;

    public void Init(Action retryAction)
    {
        _retryAction = retryAction;
    }

    public void OnRetryClick()
    {
        Close();

        if (_retryAction != null)
        {
            _retryAction();
            _retryAction = null;
        }
    }
    
    public override void Dispose()
    {
        
    }
}
