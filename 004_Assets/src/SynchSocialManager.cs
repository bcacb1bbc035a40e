/*
 * Runs social account flows as coroutine queues. Each public entry point stores its coroutine in
 * _queueCoroutine, calls QueueStart, yields a fixed chain of steps (entry-point check, guest
 * sign-in, server bind, unbind or sign-in, SDK sign-out), then calls QueueComplete. A failing step
 * calls QueueError, which stops that coroutine so the later steps and QueueComplete do not run,
 * and many failures also open an error window. Steps pass results through the social auth data,
 * guest id and token stored in the local static data manager, and every start, error or completion
 * updates isLoading and raises stateChange.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using JaltaBex.Client;
using JaltaBex.Shared.Dto.Entity;
using JaltaBex.Shared.Dto.Response;
using JaltaBex.Shared.Dto.Response.Ep;
using UnityEngine;
using Action = System.Action;

public class SynchSocialManager : BaseManager
{
    public enum SynchError
    {
        InternetError,
        SdkError,
        ServerError
    }

    /// <summary>
    /// The empty initial handler keeps stateChange non-null, so UpdateStates can invoke it with no
    /// subscribers.
    /// </summary>
    public event Action stateChange = () => { };

    private LocalStaticDataManager _localManager;
    /// <summary>
    /// Only Facebook gets a signer; indexing the map with any other social type throws
    /// KeyNotFoundException.
    /// </summary>
    private Dictionary<SocialType, SocialSdkSigner> _socialSigners = new Dictionary<SocialType, SocialSdkSigner>();
    private NetManager _netManager;
    
    private bool _isLoading = false;
    /// <summary>
    /// Each public entry point overwrites this handle, and QueueError stops only the coroutine it
    /// currently holds.
    /// </summary>
    private Coroutine _queueCoroutine = null;

    public bool isLoading => _isLoading;

    public SynchSocialManager(GameManager gameManager, NetManager netManager, LocalManager localManager)
    {
        _netManager = netManager;

        _localManager = localManager.localStaticDataManager;
        
        _socialSigners.Add(SocialType.Facebook, new FacebookSigner(_localManager));
    }

    ///SERVER SingIn

    private IEnumerator GetEntryPoint()
    {
        // Only an error handler is supplied; a successful entry-point call lets the queue move on
        // to its next step.
        yield return _netManager.GetEntryPoint(null, (r) =>
        {
            // Whatever the response, this handler stops the queue first. A non-success operation
            // state then shows ServerUnavailable, and a transport error shows Unknown when the
            // internet check passes and InternetProblem when it fails.
            QueueError();
            var operationState = r.OperationState;
            // The state inside the response data, when present, takes precedence over the
            // top-level state.
            if (r.ResponseData != null)
            {
                operationState = r.ResponseData.OperationState;
            }
            Debug.LogError($"GetEntryPointErrorHandler | response: {r.StatusCode} | response.OperationState: {operationState}");
            if (!r.IsError)
            {
                if (operationState != EntryPointOperationState.Success)
                {
                    WindowsStorage.OpenWindowError(WindowErrorController.ErrorText.ServerUnavailable);
                }
            }
            else
            {
                if (NetManager.instance.CheckInternet())
                {
                    WindowsStorage.OpenWindowError(WindowErrorController.ErrorText.Unknown);
                }
                else
                {
                    WindowsStorage.OpenWindowError(WindowErrorController.ErrorText.InternetProblem);
                }
            }
        });
    }

    ///SDK SingIn

    private IEnumerator SdkSignIn(SocialType socialType)
    {
        // Clearing the stored auth first means a sign-in that produces nothing leaves no earlier
        // credentials behind for later steps.
        _localManager.SetSocialDataAuth(socialType, null);
        yield return _socialSigners[socialType].SignIn((socialAuthData) =>
        {
            // A null result is the only failure this callback handles: it stops the queue and
            // shows SocialSdkProblem.
            if (socialAuthData == null)
            {
                QueueError();
                WindowsStorage.OpenWindowError(WindowErrorController.ErrorText.SocialSdkProblem);
                Debug.LogError("SdkSignInComplete | SignInError");
            }
        });
    }

    private IEnumerator SdkSignOut(SocialType socialType)
    {
        // Clearing the stored auth makes CheckSdkSign return false for this type until it is set
        // again.
        _localManager.SetSocialDataAuth(socialType, null);
        _socialSigners[socialType].SignOut();
        yield return null;
    }

    ///bind login

    private IEnumerator ServerSignInSocial(SocialType socialType)
    {
        // Signing in needs the stored social id and token; without them the queue stops with
        // SocialSdkProblem.
        var socialData = _localManager.GetSocialDataAuth(socialType);
        if (socialData == null)
        {
            Debug.LogError("ServerSignSocial | socialData == null");
            QueueError();
            WindowsStorage.OpenWindowError(WindowErrorController.ErrorText.SocialSdkProblem);
            yield break;
        }

        yield return _netManager.SignInSocial(
            socialType,
            socialData.socialId,
            socialData.socialToken,
            null,
            (r) =>
            {
                // A failed server sign-in clears the stored social auth, so this step cannot run
                // again until new auth data is stored.
                _localManager.SetSocialDataAuth(socialType, null);
                Debug.LogError($"ServerSignInSocialErrorHandler | response: {r.StatusCode} | response.OperationState: {r.OperationState}");
                QueueError();
                if (!r.IsError)
                {
                    if (r.OperationState != SocialSignInOperationState.Success)
                    {
                        WindowsStorage.OpenWindowError(WindowErrorController.ErrorText.SignProblem);
                    }
                }
                else
                {
                    if (NetManager.instance.CheckInternet())
                    {
                        WindowsStorage.OpenWindowError(WindowErrorController.ErrorText.Unknown);
                    }
                    else
                    {
                        WindowsStorage.OpenWindowError(WindowErrorController.ErrorText.InternetProblem);
                    }
                }
            }
        );
    }

    private IEnumerator ServerBindInSocial(SocialType socialType)
    {
        var socialData = _localManager.GetSocialDataAuth(socialType);
        if (socialData == null)
        {
            Debug.LogError("ServerBindInSocial | socialData == null");
            // Stops the queue through QueueError, which resets the loading flag and raises a state
            // change.
            QueueError();
            yield break;
        }

        // The callbacks set these flags, and the code reads them after the WaitWhile below, which
        // holds the coroutine until one of the two callbacks has run.
        var isAllreadyBinded = false;
        var isComplete = false;
        yield return _netManager.BindSocial(
            socialType,
            socialData.socialId,
            socialData.socialToken,
            (r) =>
            {
                // A successful bind clears the local guest id, so CheckLocalGuestId turns false.
                _localManager.SetUserDataGuestId(null);
                isComplete = true;
            },
            (r) =>
            {
                isComplete = true;
                Debug.LogError($"ServerBindInSocialErrorHandler | response: {r.StatusCode} | response.OperationState: {r.OperationState}");
                if (!r.IsError)
                {
                    // AlreadyBound leads to a sign-in after the wait; any state other than Failed
                    // and AlreadyBound clears the stored auth, stops the queue and shows
                    // BindProblem.
                    if (r.OperationState != SocialBindOperationState.Failed)
                    {
                        if (r.OperationState == SocialBindOperationState.AlreadyBound)
                        {
                            isAllreadyBinded = true;
                        }
                        else
                        {
                            _localManager.SetSocialDataAuth(socialType, null);
                            QueueError();
                            WindowsStorage.OpenWindowError(WindowErrorController.ErrorText.BindProblem);
                        }
                    }
                }
                else
                {
                    QueueError();
                    if (NetManager.instance.CheckInternet())
                    {
                        WindowsStorage.OpenWindowError(WindowErrorController.ErrorText.Unknown);
                    }
                    else
                    {
                        WindowsStorage.OpenWindowError(WindowErrorController.ErrorText.InternetProblem);
                    }
                }
            });

        yield return new WaitWhile(() => isComplete == false);

        // An already bound account is then signed in on the server with the Facebook auth data.
        if (isAllreadyBinded)
        {
            yield return ServerSignInSocial(SocialType.Facebook);
        }
    }

    private IEnumerator ServerBindOutSocial(SocialType socialType)
    {
        // Unbinding needs the stored social id and token; without them the queue stops and no
        // window opens.
        var socialData = _localManager.GetSocialDataAuth(socialType);
        if (socialData == null)
        {
            Debug.LogError("ServerBindInSocial | socialData == null");
            QueueError();
            yield break;
        }

        yield return _netManager.UnbindSocial(
            socialType,
            socialData.socialId,
            socialData.socialToken,
            (r) =>
            {
                // After an unbind, the guest account listed in the response becomes the stored
                // guest id, so CheckLocalGuestId turns true.
                var guest = r.ResponseData.SocialAccounts.FirstOrDefault(x => x.Type == SocialType.Guest);
                _localManager.SetUserDataGuestId(guest.Id);
            },
            (r) =>
            {
                Debug.LogError($"ServerBindOutSocialErrorHandler | response: {r.StatusCode} | response.OperationState: {r.OperationState}");
                QueueError();
                if (!r.IsError)
                {
                    // A non-transport error opens BindProblem unless the state is Failed; either
                    // way the queue has already stopped.
                    if (r.OperationState != SocialUnbindOperationState.Failed)
                    {
                        WindowsStorage.OpenWindowError(WindowErrorController.ErrorText.BindProblem);
                    }
                }
                else
                {
                    if (NetManager.instance.CheckInternet())
                    {
                        WindowsStorage.OpenWindowError(WindowErrorController.ErrorText.Unknown);
                    }
                    else
                    {
                        WindowsStorage.OpenWindowError(WindowErrorController.ErrorText.InternetProblem);
                    }
                }
            });
    }

    ///Queues 

    private void QueueStart()
    {
        Debug.Log("=====QueueStart");
        _isLoading = true;
        UpdateStates();
    }

    private void QueueError()
    {
        Debug.Log("=====QueueError");
        // The handler that called QueueError still runs to its end after this returns, which is
        // why the error windows open after the queue has stopped.
        StopCoroutine(_queueCoroutine);
        _isLoading = false;
        UpdateStates();
    }

    private void QueueComplete()
    {
        Debug.Log("=====QueueComplete");
        _isLoading = false;
        UpdateStates();
    }

    ///Queues 

    public void UnknownSocialSignIn(SocialType socialType)
    {
        // Expects social auth data to be stored already, because the bind step reads it; the queue
        // checks the entry point, signs in as a guest and binds the social account to that guest.
        _queueCoroutine = StartCoroutine(UnknownSocialSignInCoroutine(socialType));
    }

    private IEnumerator UnknownSocialSignInCoroutine(SocialType socialType)
    {
        QueueStart();
        yield return GetEntryPoint();
        yield return SignInGuest();
        yield return ServerBindInSocial(socialType);
        QueueComplete();
    }

    private IEnumerator SignInGuest()
    {
        yield return _netManager.SignInGuest(null, (r) =>
        {
            LocalManager.instance.localStaticDataManager.SetUserDataGuestId(r.ResponseData.GuestId);
        }, (r) =>
        {
            // Any guest sign-in failure stops the queue, and only UpdateRequired opens a window,
            // the update prompt.
            QueueError();
            if (r.OperationState == GuestSignInOperationState.UpdateRequired)
            { 
                WindowsStorage.OpenWindowErrorUpdateApp();
            }
            Debug.LogError($"getTokenErrorHandler | SignInGuest | response: {r.StatusCode} | response.OperationState: {r.OperationState}");
        });
    }

    public void GuestSocialSignInAndBindIn(SocialType socialType)
    {
        // For an existing guest, the queue checks the entry point, binds the stored social account
        // to the guest and then signs it in on the server.
        _queueCoroutine = StartCoroutine(GuestSocialSignInAndBindInCoroutine(socialType));
    }

    private IEnumerator GuestSocialSignInAndBindInCoroutine(SocialType socialType)
    {
        QueueStart();
        yield return GetEntryPoint();
        yield return ServerBindInSocial(socialType);
        yield return ServerSignInSocial(socialType);
        QueueComplete();
    }

    public void ResidentSocialBindOutAndSignOut(SocialType socialType)
    {
        // Unbinding runs before SdkSignOut because SdkSignOut clears the stored auth that the
        // unbind request needs.
        _queueCoroutine = StartCoroutine(ResidentSocialBindOutAndSignOutCoroutine(socialType));
    }

    private IEnumerator ResidentSocialBindOutAndSignOutCoroutine(SocialType socialType)
    {
        QueueStart();
        yield return GetEntryPoint();
        yield return ServerBindOutSocial(socialType);
        yield return SdkSignOut(socialType);
        QueueComplete();
    }

    public void ResidentSocialSignOut(SocialType socialType)
    {
        _queueCoroutine = StartCoroutine(ResidentSocialSignOutCoroutine(socialType));
    }

    /// <summary>
    /// Signs out locally only: no server call is made, the SDK auth for the type is cleared and the
    /// stored user token is removed, so CheckLocalToken turns false.
    /// </summary>
    private IEnumerator ResidentSocialSignOutCoroutine(SocialType socialType)
    {
        QueueStart();
        yield return SdkSignOut(socialType);
        _localManager.SetUserDataToken(null);
        QueueComplete();
    }

    ///CHECKS

    public bool CheckLocalGuestId()
    {
        // Each check only tests whether a local value is stored, not whether the server still
        // accepts it.
        return _localManager.GetUserDataGuestId() != null;
    }

    public bool CheckLocalToken()
    {
        return _localManager.GetUserDataToken() != null;
    }

    public bool CheckSdkSign(SocialType socialType)
    {
        return _localManager.GetSocialDataAuth(socialType) != null;
    }

    ///END

    private void UpdateStates()
    {
        stateChange();
    }

    private void OnDestroy()
    {
        // Every signer is disposed and the map is set to null, so any later step that indexes
        // _socialSigners throws.
        foreach (var signer in _socialSigners)
        {
            signer.Value.Dispose();
        }

        _socialSigners.Clear();
        _socialSigners = null;
    }
}
