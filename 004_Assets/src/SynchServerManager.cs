/*
 * Runs sign-in as one coroutine: internet checks, entry point, token, upload of queued commands,
 * static data version and content, locale, server time, profile, city rating, asset sync and asset
 * bundle setup. Each step publishes a new SynchStateData through OnStateChange, with overall
 * progress rising from 0.05 to 1. Most steps share one pattern: a flag starts true, the network
 * call's error callback clears it, and a cleared flag ends the sequence through SignInFailed with
 * the step's name. Automatic internet checking is switched off at the start and switched back on
 * only when every step has passed.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using JaltaBex.Shared.Dto;
using JaltaBex.Shared.Dto.Entity;
using JaltaBex.Shared.Dto.Request;
using JaltaBex.Shared.Dto.Response;
using JaltaBex.Shared.Dto.Response.Ep;
using JaltaBex.Client;
using JaltaBex.Shared.StaticData;
using JaltaBex.Shared.Dto.Commands;
using Action = System.Action;

public class SynchServerManager : QueueManager
{
	/// <summary>
	/// SetState raises this with each new snapshot; the empty delegate lets it be invoked with no
	/// subscribers.
	/// </summary>
	public event EventListener<SynchServerManager, SynchStateData> OnStateChange = delegate {};
    /// <summary>
    /// UpdateStates raises this from the queue start, error and complete handlers; it also starts
    /// with an empty delegate.
    /// </summary>
    public event Action stateChange = delegate {};

    private NetManager _netManager;
    private NetBundleManager _netNetBundleManager;
    private LocalStaticDataManager _localStaticDataManager;
    private LocalCommandManager _localCommandManager;
    private LocalAssetBundleManager _localBundleManager;
    private GameManager _gameManager;

    /// <summary>
    /// Starts in DEFAULT with step progress 1 and overall progress 0, until the first SetState
    /// replaces it.
    /// </summary>
    private SynchStateData _stateData = new SynchStateData { state = SynchState.DEFAULT, progress = 1f };
    private bool _isLoading = false;

    /// <summary>
    /// Handle of the running sign-in coroutine, used by SignInFailed and QueueError to stop it.
    /// </summary>
    private Coroutine _queueCoroutine;
    
	private Action _singInSuccessHandler;
    private Action<string> _singInErrorHandler;
    /// <summary>
    /// Set by the social sign-in callback in GetToken; SignInCoroutine then refreshes the social
    /// token and asks for a token again.
    /// </summary>
    private bool _needUpdateSocialToken;

    /// <summary>
    /// The static data version reported by the server, or the local version when the server cannot
    /// load its configuration. It is compared with the stored version to choose where static data
    /// comes from.
    /// </summary>
    private string _targetVersion;

	public SynchServerManager (GameManager gameManager, NetManager netManager, LocalManager localManager)
	{
		_gameManager = gameManager;
		_netManager = netManager;
		_localStaticDataManager = localManager.localStaticDataManager;
        _localCommandManager = localManager.localCommandManager;
        _localBundleManager = localManager.localBundleManager;
		_netNetBundleManager = new NetBundleManager (_netManager, _localBundleManager);
	}

    public SynchStateData stateData {
        get { return _stateData; }
    }

    /// <summary>
    /// This only switches off automatic internet checks; it does not stop a running sign-in
    /// coroutine.
    /// </summary>
    public void Desynch ()
    {
        _netManager.IsAutoCheckInternet = false;
    }

    public void Retry ()
    {
        
    }

    public bool isLoading {
        get { return _isLoading; }
    }

	/// <summary>
	/// The error handler is optional, and SignInFailed skips it when it is null. The success action
	/// goes straight to the coroutine and runs only after every step has finished.
	/// Caching.ClearCache empties Unity's asset bundle cache before assets are synchronized.
	/// </summary>
	public void SignIn (Action success, Action<string> error = null)
	{
		_singInSuccessHandler = success;
		_singInErrorHandler = error;

		Caching.ClearCache ();

        _queueCoroutine = StartCoroutine (SignInCoroutine (success));
	}

    private IEnumerator SignInCoroutine (Action success)
    {
        var inData = new StepData();

        // The internet check repeats until the network is enabled and a connection test returns a
        // finite ping. Each failure waits for the player to close an error window.
        yield return Loop(CheckInternet, inData);

        yield return GetEntryPoint();
        yield return GetToken();
        // A failed social sign-in sets this flag instead of failing the sequence, so a token is
        // requested a second time after UpdateSocialToken. A second social failure is not checked
        // again.
        if (_needUpdateSocialToken){
            yield return UpdateSocialToken();
            yield return GetToken();
        }

        yield return BulkCommand();

        yield return GetVersion();
        // Differing versions load static data from the server. Equal versions read the local copy,
        // which itself falls back to the server when nothing is stored.
        if (_targetVersion != _localStaticDataManager.GetVersion (_gameManager.localManager.DataFormat)) {
            yield return GetServerStaticData(_gameManager.localManager.DataFormat);
        } else {
            yield return GetLocalStaticData(_gameManager.localManager.DataFormat);
        }

        yield return GetLocaleUrl();
        yield return GetLocaleData();
        yield return GetServerTime();
        yield return GetProfileData();
        yield return GetCityInWorldRating();
        yield return SynchAssets();

        yield return InitAssetBundleManager();

        // This is reached only when no step failed, because a failing step stops this coroutine
        // through SignInFailed.
        SetState (SynchState.COMPLETE, 1f, 1f);
        _netManager.IsAutoCheckInternet = true;

        success();
    }

    private void SignInFailed (string step)
    {
        // Stopping the sign-in coroutine ends the whole sequence; the step name tells the error
        // handler where it stopped.
        if (_queueCoroutine != null)
            StopCoroutine (_queueCoroutine);
        if (_singInErrorHandler != null)
            _singInErrorHandler (step);
    }

    private void Complete ()
    {
        SetState (SynchState.COMPLETE, 1f, 1f);
        _netManager.IsAutoCheckInternet = true;
    }

    private void QueueStart ()
    {
        Debug.Log("=====QueueStart");
        _isLoading = true;

        UpdateStates ();
    }

	private void QueueError ()
	{
        Debug.Log("=====QueueError");
        // Stops the running sign-in coroutine before clearing the loading flag and notifying
        // stateChange listeners.
        StopCoroutine (_queueCoroutine);
        _isLoading = false;

        UpdateStates ();
	}

    private void QueueComplete ()
    {
        Debug.Log("=====QueueComplete");
        _isLoading = false;

        UpdateStates ();
	}

    private void UpdateStates ()
    {
        stateChange ();
    }

    // ----------
    // Loaders
    // ----------

    private void SetState (SynchState state, float totalProgress = 0, float progress = 1, string info = null)
    {
        // A new object is made on each call, so SetState never alters a snapshot a listener kept.
        // Error states pass only the state, so they report overall progress 0 and step progress 1.
        _stateData = new SynchStateData {
            state = state, 
            totalProgress = totalProgress,
            progress = progress, 
            Info = info
        };
        OnStateChange (this, _stateData);
    }

    /// <summary>
    /// Runs the step once with isRetry cleared, then repeats it for as long as the step leaves
    /// isRetry set.
    /// </summary>
    private IEnumerator Loop(StepAction e, StepData inData){
        inData.isRetry = false;
        yield return e(inData);
        while(inData.isRetry){
            yield return e(inData);
        }
    }

    /// <summary>
    /// Turns a child's retry-parent request into a retry of the calling step; otherwise it waits
    /// one frame.
    /// </summary>
    private IEnumerator CheckRetryParent (StepData inData, StepData outData){
        if(inData.isRetryParent){
            outData.isRetry = true;
            yield break;
        }
        yield return null;
    }

    // ----------
    // Check Internet
    // ----------

    private IEnumerator CheckInternet(StepData outData){
        // A fresh StepData for each attempt, so isRetryParent from a failed connection test does
        // not carry into the next run.
        var inData = new StepData();

        yield return Loop(CheckInternetEnable, inData);
        yield return CheckInternetConnection(inData);
        // A failed connection test sets isRetryParent, which becomes isRetry here, so the outer
        // Loop restarts the whole check, including the network-enabled test.
        outData.isRetry = inData.isRetryParent;
        if(outData.isRetry){ yield break; }
    }

    private IEnumerator CheckInternetEnable(StepData outData){
        // In this class, only the end of SignInCoroutine and Complete turn this back on.
        _netManager.IsAutoCheckInternet = false;
        SetState (SynchState.CHECK_INTERNET, 0.05f);
        var isComplete = false;

        if (!_netManager.CheckInternet ()) {
            SetState (SynchState.CHECK_INTERNET_ERROR);

            outData.isRetry = true;
            // The window's close callback sets isComplete, so the wait below holds the retry until
            // the player dismisses the window.
            WindowsStorage.OpenWindowErrorInternetUnavailable (() => {
                isComplete = true;
            });
        }else{
            outData.isRetry = false;
            isComplete = true;
        }
        yield return new WaitWhile(() => !isComplete);
    }

    private IEnumerator CheckInternetConnection (StepData outData)
    {
        SetState (SynchState.CHECK_INTERNET_CONNECTION, 0.1f);
        var isComplete = false;

        _netManager.CheckInternetConnection (delegate (float ping) {
            // Positive infinity marks a failed connection test; any finite ping passes.
            if (float.IsPositiveInfinity (ping)) {
                SetState (SynchState.CHECK_INTERNET_CONNECTION_ERROR);

                outData.isRetryParent = true;
                WindowsStorage.OpenWindowErrorInternetUnavailable (() => {
                    isComplete = true;
                });
            }else{
                isComplete = true;
            }
        });
        yield return new WaitWhile(() => !isComplete);
    }


    // ----------
    // Get EntryPoint
    // ----------

    private IEnumerator GetEntryPoint ()
    {
        // No progress state is set for this step. The flag is checked after the network call's
        // coroutine finishes, and the callback clears it whenever it runs.
        var isComplete = true;
        yield return _netManager.GetEntryPoint (null, (NetManager.GetEntryPointNetResponse response) => { 
            isComplete = false;
            
            var operationState = response.OperationState;
            // The operation state in the parsed body, when present, takes precedence over the one
            // carried by the response.
            if(response.ResponseData != null)
                operationState = response.ResponseData.OperationState;
            
            Debug.LogError("GetEntryPointErrorHandler | response: " + response.StatusCode + " | response.OperationState: " + operationState);
            // With no network error but a state other than Ok, the server-unavailable window
            // opens. With a network error, the window shows an unknown error if the device reports
            // internet and an internet problem otherwise.
            if(!response.IsError){
                
                if(operationState != EntryPointOperationState.Ok)
                    WindowsStorage.OpenWindowError(WindowErrorController.ErrorText.ServerUnavailable, null);
                
            }else if(NetManager.instance.CheckInternet()){
                
                WindowsStorage.OpenWindowError(WindowErrorController.ErrorText.Unknown, null);
            }else{
                
                WindowsStorage.OpenWindowError(WindowErrorController.ErrorText.InternetProblem, null);
            }
        });
        if (!isComplete) { SignInFailed ("GetEntryPoint"); yield break; }
        yield return new WaitWhile(() => !isComplete);
    }

    // ----------
    // Get Token
    // ----------

    private IEnumerator UpdateSocialToken ()
    {
        var isComplete = false;

        // Social sign-in is awaited through its callback; the data the callback receives is not
        // used here.
        var fb = new FacebookSigner(LocalManager.instance.localStaticDataManager);
        yield return fb.SignIn((SocialAuthData data) => {
            isComplete = true;
        });

        yield return new WaitWhile(() => !isComplete);
    }


    private IEnumerator GetToken ()
	{
        SetState (SynchState.GET_TOKEN, 0.2f);
        // The flag is reset on each call, so only the latest social attempt decides whether a
        // token refresh follows.
        _needUpdateSocialToken = false;

        var isComplete = true;

        var socialData = _localStaticDataManager.GetSocialData();
        // Only the first stored social entry is used, sending its key, social id and token.
        // Without stored social data, the device signs in as a guest.
        if(socialData != null && socialData.socials.Count > 0){
            
            var socialAuthData = socialData.socials.ElementAt(0);
            yield return _netManager.SignInSocial(
                socialAuthData.Key,
                socialAuthData.Value.socialId,
                socialAuthData.Value.socialToken,
                null,
                (NetManager.SignInSocialNetResponse response) => { 
                    _needUpdateSocialToken = true;
                    Debug.LogError("getTokenErrorHandler | SignInSocial | response: " + response.StatusCode + " | response.OperationState: " + response.OperationState);
                }
            );
            
        }else{
            var userData = _localStaticDataManager.GetUserData();
            string uid = null;
            // A null guest id is sent when no user data is stored. The success callback saves the
            // guest id the server returns for later sign-ins.
            if(userData != null)
                uid = userData.guestId;
            yield return _netManager.SignInGuest(
                uid,
                (NetManager.SignInGuestNetResponse response) => {
                    LocalManager.instance.localStaticDataManager.SetUserDataGuestId(response.ResponseData.GuestId);
                }, 
                (NetManager.SignInGuestNetResponse response) => { 
                    isComplete = false;
                    SetState (SynchState.GET_TOKEN_ERROR);
                    // An outdated client also opens the update window; every guest sign-in error
                    // ends the sequence.
                    if(response.OperationState == GuestSignInOperationState.ClientVersionNotActual)
                        WindowsStorage.OpenWindowErrorUpdateApp();
                    
                    Debug.LogError("getTokenErrorHandler | SignInGuest | response: " + response.StatusCode + " | response.OperationState: " + response.OperationState);
                }
            );
        }

        if (!isComplete) { SignInFailed ("GetToken"); yield break; }
        yield return new WaitWhile(() => !isComplete);
    }

    // ----------
    // Bulk Command
    // ----------

    private IEnumerator BulkCommand(){
        SetState (SynchState.BULK_COMMAND, 0.3f);
        var isComplete = true;
        
        // Temporary commands are merged into the main list and the temporary list is emptied
        // before the bulk is read, so commands from both lists are sent together.
        _localCommandManager.TempToMain();
        _localCommandManager.ClearTemp();
        
        var commandBulk = _localCommandManager.GetCommandBulk();

        // A null or empty bulk sends nothing and only clears the main list.
        if(commandBulk != null && commandBulk.Count > 0){
            yield return _netManager.BulkCommand(_gameManager.localManager.DataFormat, commandBulk.ToArray(),
                (NetManager.BulkCommandNetResponse response) => {
                    _localCommandManager.ClearMain();
                },
                (NetManager.BulkCommandNetResponse response) => {
                    SetState (SynchState.BULK_COMMAND_ERROR);
                    
                    // With an outdated client, the commands are kept and the sequence ends with
                    // the update window. Any other state except Ok drops both command lists and
                    // sign-in continues. An error whose state is Ok keeps the commands and
                    // continues.
                    if(response.OperationState != BulkCommandOperationState.Ok){
                        if(response.OperationState == BulkCommandOperationState.ClientVersionNotActual){
                            isComplete = false;
                            WindowsStorage.OpenWindowErrorUpdateApp();
                        }else{
                            _localCommandManager.ClearMain();
                            _localCommandManager.ClearTemp();
                        }
                    }
                    
                    Debug.LogError("bulkCommandErrorHandler | response: " + response.StatusCode + " | response.OperationState: " + response.OperationState);
                }
            );
        }else{
            _localCommandManager.ClearMain();
        }
        if (!isComplete) { SignInFailed ("BulkCommand"); yield break; }
        yield return new WaitWhile(() => !isComplete);
    }

    // ----------
    // Check Version and Static Data
    // ----------

    private IEnumerator GetVersion ()
	{
        SetState (SynchState.GET_VERSION, 0.35f);
        var isComplete = true;

        yield return _netManager.GetVersion (_gameManager.localManager.DataFormat, 
            delegate(NetManager.GetVersionNetResponse response) { 
                _targetVersion = response.ResponseData.Version;
            }, 
            delegate(NetManager.GetVersionNetResponse response) { 
                // When the server fails to load its client configuration, the local version is
                // copied, so the comparison in SignInCoroutine picks local static data. Other
                // errors end the sequence.
                if(response.OperationState == StaticDataGetOperationState.ServerSideErrorLoadJaltaBexClientConfiguration){
                   _targetVersion = _localStaticDataManager.GetVersion (_gameManager.localManager.DataFormat);
                }else{
                    isComplete = false;
                    SetState (SynchState.GET_VERSION_ERROR);
                    Debug.LogError ("getVersionErrorHandler | response: " + response.StatusCode + " | response.OperationState: " + response.OperationState);
                }
            }
        );

        if (!isComplete) { SignInFailed ("GetVersion"); yield break; }
        yield return new WaitWhile(() => !isComplete);
    }

    private void SetStaticData(string dataString, DataFormat dataFormat){
        StaticStorage sd = null;
        // XML is loaded and initialized by StaticStorage. Any other format is read as JSON with
        // TypeNameHandling.Auto, so $type entries in the text choose concrete types for
        // polymorphic members.
        if(dataFormat == DataFormat.Xml){
            
            sd = StaticStorage.LoadFromStringXml(dataString);
            sd.Init();
            
        }else{
            
            sd = new StaticStorage(
                JsonConvert.DeserializeObject<StaticData>(
                    dataString, 
                    new JsonSerializerSettings{ TypeNameHandling = TypeNameHandling.Auto }
                )
            );
        }
        _gameManager.SetStaticData(sd);
        // The stored version comes from the parsed data, not from _targetVersion, so later
        // comparisons use the version actually loaded.
        _localStaticDataManager.SetVersion(sd.StaticData.Version, _gameManager.localManager.DataFormat);
    }

    private IEnumerator GetLocalStaticData(DataFormat dataFormat)
    {
        SetState (SynchState.GET_STATIC_DATA, 0.4f);
        var dataString = _localStaticDataManager.GetStaticData (_gameManager.localManager.DataFormat);
        
        if(dataString != null){
            SetStaticData(dataString, dataFormat);
            yield return null;
        }else{
            yield return GetServerStaticData(dataFormat);
        }
    }

    private IEnumerator GetServerStaticData(DataFormat dataFormat)
    {
        SetState (SynchState.GET_STATIC_DATA, 0.4f);
        var isComplete = true;

        yield return _netManager.GetStaticData (
            delegate(NetManager.GetStaticDataNetResponse response) { 
                var dataString = response.ResponseString;

                // The raw string is cached under the current format before parsing, so a later
                // sign-in with the same version can read it through GetLocalStaticData.
                _localStaticDataManager.SetStaticData(dataString, _gameManager.localManager.DataFormat);
                SetStaticData(dataString, dataFormat);
            }, 
            delegate(NetManager.GetStaticDataNetResponse response) { 
                isComplete = false;
                SetState (SynchState.GET_STATIC_DATA_ERROR);
                Debug.LogError ("getNetStaticDataErrorHandler | response: " + response.StatusCode + " | response.OperationState: " + response.OperationState);
            }, 
            delegate (float progress) { 
                // Download progress from 0 to 1 maps to overall progress from 0.4 to 0.5. For
                // example, half downloaded gives 0.4 + 0.1 × 0.5 = 0.45.
                SetState (SynchState.GET_STATIC_DATA_LOADING, 0.4f + 0.1f * progress, progress);
            }
        );

        if (!isComplete) { SignInFailed ("GetStaticData"); yield break; }
        yield return new WaitWhile(() => !isComplete);
    }

    // ----------
    // Get Locale
    // ----------

    private IEnumerator GetLocaleUrl ()
    {
        SetState (SynchState.GET_LOCALE_URL, 0.5f);
        var isComplete = true;
        // The language enum is sent as its integer value. Only failure is handled, and this step
        // does not store the returned URL.
        yield return _netManager.GetLocaleUrl ((int)GameManager.Instance.localeManager.language, null, (NetManager.GetLocaleUrlNetResponse response) => {
            isComplete = false;
            SetState (SynchState.GET_LOCALE_URL_ERROR);
            Debug.LogError ("getLocaleUrlErrorHandler | response: " + response.StatusCode + " | response.OperationState: " + response.OperationState);
        });

        if (!isComplete) { SignInFailed ("GetLocaleUrl"); yield break; }
        yield return new WaitWhile(() => !isComplete);
    }

    private IEnumerator GetLocaleData ()
    {
        SetState (SynchState.GET_LOCALE, 0.6f);
        var isComplete = true;
        yield return _netManager.GetLocaleData ((NetManager.GetLocaleDataNetResponse response) => {
            // The raw response string is parsed as a Locale with Json.NET and handed to the locale
            // manager.
            var locale = JsonConvert.DeserializeObject<Locale>(response.ResponseString);
            _gameManager.localeManager.SetStaticData(locale);
        }, 
            (NetManager.GetLocaleDataNetResponse response) => {
            isComplete = false;
            SetState (SynchState.GET_LOCALE_ERROR);
            Debug.LogError ("getLocaleDataErrorHandler | response: " + response.StatusCode + " | response.OperationState: " + response.OperationState);
        });

        if (!isComplete) { SignInFailed ("GetLocaleData"); yield break; }
        yield return new WaitWhile(() => !isComplete);
    }

    // ----------
    // Get Server Time
    // ----------

    private IEnumerator GetServerTime ()
    {
        SetState (SynchState.GET_TIME, 0.7f);
        var isComplete = true;
        yield return _netManager.GetServerTime ((NetManager.GetServerTimeNetResponse response) => {
            // The game timer starts from the server's time and speed values.
            _gameManager.InitTimer(response.ResponseData.ServerTime, response.ResponseData.Speed);
        }, 
            (NetManager.GetServerTimeNetResponse response) => { 
            isComplete = false;
            SetState (SynchState.GET_TIME_ERROR);
            Debug.LogError ("getServerTimeErrorHandler | response: " + response.StatusCode + " | response.OperationState: " + response.OperationState);
        });

        if (!isComplete) { SignInFailed ("GetServerTime"); yield break; }
        yield return new WaitWhile(() => !isComplete);
    }

    // ----------
    // Get ProfileData
    // ----------

    private IEnumerator GetProfileData ()
    {
        SetState (SynchState.GET_PROFILE, 0.8f);
        var isComplete = true;
        yield return _netManager.GetProfileData ((NetManager.GetProfileDataNetResponse response) => {
            // Dynamic data from the profile is set before GlobalsController's IapTree is
            // initialized.
            _gameManager.InitDynamicData(response.ResponseData.Profile);
            GlobalsController.Instance.IapTree.Init();
        }, 
            (NetManager.GetProfileDataNetResponse response) => { 
            isComplete = false;
            SetState (SynchState.GET_PROFILE_ERROR);
            Debug.LogError ("getProfileDataErrorHandler | response: " + response.StatusCode + " | response.OperationState: " + response.OperationState);
        });

        if (!isComplete) { SignInFailed ("GetProfileData"); yield break; }
        yield return new WaitWhile(() => !isComplete);
    }

    // ----------
    // Get CityInWorldRating
    // ----------

    private IEnumerator GetCityInWorldRating()
    {
        SetState (SynchState.GET_RATING, 0.85f);
        var isComplete = true;
        // Called with arguments 1 and 10 and no success callback; any error ends the sequence.
        yield return GameManager.Instance.ratingManager.cityInWorldRatingStorage.AddPlaces(1, 10, null,
            (NetManager.GetCityInWorldRatingStorageNetResponse response) => {
                isComplete = false;
                SetState (SynchState.GET_RATING_ERROR);
                Debug.LogError ("GetCityInWorldRatingErrorHandler | response: " + response.StatusCode + " | response.OperationState: " + response.OperationState);
        });

        if (!isComplete) { SignInFailed ("GetCityInWorldRating"); yield break; }
        yield return new WaitWhile(() => !isComplete);
    }

    // ----------
    // Sync Assets
    // ----------

    private IEnumerator SynchAssets ()
    {
        SetState (SynchState.SYNCH_ASSETS, 0.9f);

        var isComplete = true;

        yield return _netNetBundleManager.SynchAssetList (
            null,
            () => {
                isComplete = false;
                SetState (SynchState.SYNCH_ASSETS_ERROR);
                Debug.LogError ("SynchAssetsErrorHandler");
            }, 
            (float progress, string info) => {
                // Asset sync fills the last tenth of overall progress, from 0.9 to 1.0, and its
                // info text is passed into the state.
                SetState (SynchState.SYNCH_ASSETS_LOADING, 0.9f + 0.1f * progress, progress, info);
            }
        );

        if (!isComplete) { SignInFailed ("SynchAssets"); yield break; }
        yield return new WaitWhile(() => !isComplete);
    }

    private IEnumerator InitAssetBundleManager()
    {
        var isComplete = true;
        // No state is published for this step, so listeners still see the last asset-sync state
        // until COMPLETE is set.
        yield return _localBundleManager.InitAssetBundleManager(
            null,
            () => { 
                isComplete = false;
                Debug.LogError ("InitAssetBundleManagerErrorHandler");
            });
        if (!isComplete) { SignInFailed ("InitAssetBundleManager"); yield break; }
        yield return new WaitWhile(() => !isComplete);
    }

    // ----------
    // Error Handlers
    // ----------

	private void GetEntryPointErrorHandler (NetManager.GetEntryPointNetResponse response)
	{
		SetState (SynchState.GET_ENTRY_ERROR);

        var operationState = response.OperationState;
        // The operation state is chosen as in GetEntryPoint. A state other than Ok opens the
        // server-unavailable window, and closing that window quits the application.
        if(response.ResponseData != null)
            operationState = response.ResponseData.OperationState;

        if(operationState != EntryPointOperationState.Ok)
            WindowsStorage.OpenWindowError(WindowErrorController.ErrorText.ServerUnavailable, Application.Quit);

        Debug.LogError("GetEntryPointErrorHandler | response: " + response.StatusCode + " | response.OperationState: " + operationState);
	}
}
