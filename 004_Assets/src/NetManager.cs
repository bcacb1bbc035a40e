/*
 * Wraps the game client's server exchanges behind one shared instance. Each public request method
 * builds a JsonWebRequest or a URL and passes it to the NetController together with a private
 * completion handler and a HandlerContainer holding the caller's callbacks. When the controller
 * finishes, that handler builds a typed NetResponse from the WebResponse, checks the operation
 * state and transport status, and calls either the success or the error callback. Some handlers
 * also store results that later calls read: the entry point sets the controller's API URL, the
 * version and locale URL calls cache download URLs for GetStaticData and GetLocaleData, and the
 * sign-in handlers persist the token. A separate loop tracks internet availability through
 * reachability checks and pings, and the netController property must be set before any of this
 * runs.
 */
using System;
using JaltaBex.Client;
using JaltaBex.Shared.Dto;
using JaltaBex.Shared.Dto.Entity;
using JaltaBex.Shared.Dto.Request;
using JaltaBex.Shared.Dto.Response;
using JaltaBex.Shared.Dto.Response.Ep;
using UnityEngine;
using JaltaBex.Shared.Bl.Versions;
using JaltaBex.Shared.Dto.Commands;

/// <summary>
/// The private constructor means the static field holds the only instance, which is reached through
/// instance.
/// </summary>
public class NetManager {
    /// <summary>
    /// Starts with an empty handler, so raising the event never hits a null delegate even when
    /// nothing subscribes. Subscribers receive the manager and the new availability value.
    /// </summary>
    public event Action <NetManager , bool> OnInternetAvailableChange = (_ , b) => { };

    /// <summary>
    /// Created eagerly when the type initializes, so instance never returns null.
    /// </summary>
    private static NetManager _instance = new NetManager();

    /// <summary>
    /// Holds the last availability result. It is written only through IsInternetAvailable, so
    /// subscribers hear about every change.
    /// </summary>
    private bool _isInternetAvailable;
    /// <summary>
    /// Tells the check loop whether to keep scheduling itself. Each callback in the loop reads this
    /// flag again before continuing.
    /// </summary>
    private bool _isAutoCheckInternet;
    /// <summary>
    /// Almost every method uses this field without a null check. It has to be assigned through
    /// netController before any request or auto check runs, or a NullReferenceException follows.
    /// </summary>
    private NetController _netController;

    /// <summary>
    /// Download URL from the last successful GetVersion. GetStaticData reads it, so GetVersion must
    /// succeed first.
    /// </summary>
    private string _staticDataUrl;
    /// <summary>
    /// Locale file URL from the last successful GetLocaleUrl. GetLocaleData reads it.
    /// </summary>
    private string _localeDataUrl;

    /// <summary>
    /// True while a ping is in flight or while the loop waits after finding no reachability. While
    /// it is set, StartAutoCheck does nothing, which prevents overlapping checks.
    /// </summary>
    private bool _isChecking;

    private NetManager() { }

    /// <summary>
    /// Read-only from outside. Only the auto check loop's callbacks write it.
    /// </summary>
    public bool IsInternetAvailable {
        get { return _isInternetAvailable; }
        private set {
            // Raises the event only when the value actually changes. For example, setting false
            // twice in a row fires the event at most once.
            if ( _isInternetAvailable != value ) {
                _isInternetAvailable = value;
                OnInternetAvailableChange(this , _isInternetAvailable);
            }
        }
    }

    /// <summary>
    /// Setting this to true starts the availability loop.
    /// </summary>
    public bool IsAutoCheckInternet {
        get { return _isAutoCheckInternet; }
        set {
            // Only a change from off to on starts the loop. Turning it off does nothing here; the
            // loop stops at its next callback, when that callback reads the flag as false.
            if ( _isAutoCheckInternet != value ) {
                _isAutoCheckInternet = value;
                if ( _isAutoCheckInternet ) {
                    StartAutoCheck();
                }
            }
        }
    }

    public NetController netController {
        get { return _netController; }
        set { _netController = value; }
    }

    /// <summary>
    /// Gives callers the single shared manager.
    /// </summary>
    public static NetManager instance {
        get { return _instance; }
    }

    /// <summary>
    /// Runs one step of the availability loop. If the device reports any reachability, it pings
    /// through the controller and PingCompleteHandler schedules the next step. If not, it marks the
    /// internet unavailable without pinging and schedules RestartAutoCheck after the controller's
    /// wait.
    /// </summary>
    private void StartAutoCheck() {
        if ( !_isChecking ) {
            _isChecking = true;
            // Reachability alone does not make IsInternetAvailable true; only the ping result can
            // do that.
            if ( CheckInternet() ) {
                _isChecking = true;
                CheckInternetConnection(PingCompleteHandler);
            }
            else if ( _isAutoCheckInternet ) {
                Debug.Log("StartAutoCheck no internet");
                IsInternetAvailable = false;
                // _isChecking stays true during this wait, so any StartAutoCheck call made before
                // RestartAutoCheck runs returns without doing anything.
                _netController.WaitAutoCheckInternet(RestartAutoCheck);
            }
            else {
                // This branch runs when there is no reachability and auto check is already off.
                // Clearing the guard here keeps a later start from being blocked.
                _isChecking = false;
            }
        }
    }

    /// <summary>
    /// Runs after the no-reachability wait. It clears the guard that StartAutoCheck left set, then
    /// continues the loop only if auto check is still on.
    /// </summary>
    private void RestartAutoCheck() {
        _isChecking = false;
        if ( _isAutoCheckInternet ) {
            StartAutoCheck();
        }
    }

    /// <summary>
    /// Handles the ping result. The controller reports a failed ping as positive infinity: a
    /// pingTime of 0.08 makes availability true, and float.PositiveInfinity makes it false. The
    /// guard is cleared before the wait, and the next StartAutoCheck runs afterwards only if the
    /// flag is still set.
    /// </summary>
    private void PingCompleteHandler(float pingTime) {
        _isChecking = false;
        IsInternetAvailable = !float.IsPositiveInfinity(pingTime);
        if ( _isAutoCheckInternet ) {
            _netController.WaitAutoCheckInternet(StartAutoCheck);
        }
    }

    /// <summary>
    /// Reports only the OS-level reachability, meaning any carrier or local network, not whether
    /// the server answers. It serves as a cheap precheck before the ping.
    /// </summary>
    public bool CheckInternet() {
        return Application.internetReachability != NetworkReachability.NotReachable;
    }

    /// <summary>
    /// A one-off ping the caller can use outside the loop. The result goes straight to the given
    /// listener and does not change IsInternetAvailable.
    /// </summary>
    public void CheckInternetConnection(PingListener completeHandler) {
        _netController.CheckInternetConnection(completeHandler);
    }

    /// <summary>
    /// Saves a new token only when it is non-null and differs from the stored one, then always
    /// pushes the stored token to the controller. Called with null, it just resyncs the controller
    /// from local storage.
    /// </summary>
    private void UpdateToken(string token = null) {
        var staticData = LocalManager.instance.localStaticDataManager;
        if ( token != null && token != staticData.GetUserDataToken() ) {
            staticData.SetUserDataToken(token);
        }
        // This runs even when nothing new was stored, so the controller always ends up with the
        // persisted token.
        _netController.SetToken(staticData.GetUserDataToken());
    }

    // ---------------------------------------------------------------------------
    // LOAD

    public Coroutine GetFile(
        string url ,
        Action<WebResponse> successHandler ,
        Action<WebResponse> errorHandler ,
        Action<float> progressHandler = null) {
        // The raw WebResponse passes through unchanged; only its IsError flag decides which
        // callback runs.
        var handlers = new HandlerContainer<WebResponse>(successHandler , errorHandler);
        // progressHandler may be null and goes straight to the controller. The handlers container
        // comes back to GetFileCompleteHandler with the response.
        return _netController.GetBytes(
            url ,
            GetFileCompleteHandler ,
            progressHandler ,
            handlers);
    }

    /// <summary>
    /// Uses the same split as GetFileCompleteHandler: IsError goes to the error callback and
    /// everything else to success.
    /// </summary>
    void GetFileProgressHandler(WebResponse response , HandlerContainer<WebResponse> handlers) {
        if ( response.IsError ) {
            handlers.ErrorHandler(response);
        }
        else {
            handlers.SuccessHandler(response);
        }
    }

    /// <summary>
    /// There is no status-code check here, so any response without the error flag reaches the
    /// success callback whatever its status.
    /// </summary>
    void GetFileCompleteHandler(WebResponse response , HandlerContainer<WebResponse> handlers) {
        if ( response.IsError ) {
            handlers.ErrorHandler(response);
        }
        else {
            handlers.SuccessHandler(response);
        }
    }
    // ---------------------------------------------------------------------------
    // ENTRY POINT

    public class GetEntryPointNetResponse : NetResponse<EntryPointOperationState , EntryPointResponse> { }

    /// <summary>
    /// Starts the session with a GET on the default URL, passing the client version as the ver
    /// query parameter. On success, the API URL is stored on the controller.
    /// </summary>
    public Coroutine GetEntryPoint(
        Action<GetEntryPointNetResponse> successHandler ,
        Action<GetEntryPointNetResponse> errorHandler) {
        var handlers = new HandlerContainer<GetEntryPointNetResponse>(successHandler , errorHandler);
        // Built from netController.urlDefault because urlAPI is the value this call's handler
        // sets.
        var url = netController.urlDefault + "?ver=" + VersionManager.ClientVersion;

        // Uses SendGet with a plain URL rather than Send with a JsonWebRequest, unlike the later
        // named requests.
        return _netController.SendGet(url , GetEntryPointCompleteHandler , handlers);
    }

    /// <summary>
    /// Checks more than CheckNetResponse does. Besides no error and an Ok status, it requires
    /// non-null ResponseData and the Success state, since it reads ApiUrl from the payload.
    /// </summary>
    private void GetEntryPointCompleteHandler(WebResponse response , HandlerContainer<GetEntryPointNetResponse> handlers) {
        var netResponse = new GetEntryPointNetResponse();
        netResponse.FromData(response);
        if ( !netResponse.IsError && netResponse.StatusCode == NetStatusCode.Ok
             && netResponse.ResponseData != null
             && netResponse.ResponseData.OperationState == EntryPointOperationState.Success ) {
            // Stored before the success callback runs, so code in that callback already sees the
            // new API URL.
            _netController.urlAPI = netResponse.ResponseData.ApiUrl;
            handlers.SuccessHandler(netResponse);
        }
        else {
            handlers.ErrorHandler(netResponse);
        }
    }

    // GET VERSION DATA --------------------------------------------------------

    public class GetVersionNetResponse : NetResponse<StaticDataGetOperationState , StaticDataGetResponse> { }

    /// <summary>
    /// Asks the server about static data in the given format and sends the locally stored version
    /// for that format. The URL in the response is cached for GetStaticData.
    /// </summary>
    public Coroutine GetVersion(DataFormat dataFormat ,
        Action<GetVersionNetResponse> successHandler ,
        Action<GetVersionNetResponse> errorHandler) {
        var requestName = "StaticDataGet";
        var requestData = new StaticDataGetRequest {
            Format = dataFormat,
            CurrentVersion = LocalManager.instance.localStaticDataManager.GetVersion(dataFormat)
        };
        var handlers = new HandlerContainer<GetVersionNetResponse>(successHandler , errorHandler);
        var request = new JsonWebRequest(requestName , requestData);
        // The returned Coroutine lets the caller wait on or stop the request; results still arrive
        // only through the callbacks.
        return _netController.Send(request , GetVersionCompleteHandler , handlers);
    }

    private void GetVersionCompleteHandler(WebResponse response , HandlerContainer<GetVersionNetResponse> handlers) {
        var netResponse = new GetVersionNetResponse();
        netResponse.FromData(response);
        // Both the Success state and the transport check must pass. Any other state goes to the
        // error callback along with the parsed response, so the caller can inspect why.
        if ( netResponse.OperationState == StaticDataGetOperationState.Success && CheckNetResponse(netResponse) ) {
            // Written only on success, so a failed call leaves the previous URL in place for
            // GetStaticData.
            _staticDataUrl = netResponse.ResponseData.Url;
            handlers.SuccessHandler(netResponse);
        }
        else {
            handlers.ErrorHandler(netResponse);
        }
    }

    // GET LOCALE URL --------------------------------------------------------

    public class GetLocaleUrlNetResponse : NetResponse<LocaleDataGetOperationState , LocaleDataGetResponse> { }

    /// <summary>
    /// Requests the locale file URL for a numeric language id. The result is what GetLocaleData
    /// downloads.
    /// </summary>
    public Coroutine GetLocaleUrl(
        int languageId ,
        Action<GetLocaleUrlNetResponse> successHandler ,
        Action<GetLocaleUrlNetResponse> errorHandler) {
        var requestName = "LocaleDataGet";
        var requestData = new LocaleDataGetRequest {
            LanguageId = languageId
        };
        var handlers = new HandlerContainer<GetLocaleUrlNetResponse>(successHandler , errorHandler);
        var request = new JsonWebRequest(requestName , requestData);
        return _netController.Send(request , GetLocaleUrlCompleteHandler , handlers);
    }

    private void GetLocaleUrlCompleteHandler(WebResponse response , HandlerContainer<GetLocaleUrlNetResponse> handlers) {
        var netResponse = new GetLocaleUrlNetResponse();
        netResponse.FromData(response);
        // Two states count as success here, Success and UserLocaleIsLast. Both read LocaleFileUrl
        // from the payload.
        if ( CheckNetResponse(netResponse)
             && (netResponse.OperationState == LocaleDataGetOperationState.Success || netResponse.OperationState == LocaleDataGetOperationState.UserLocaleIsLast) ) {
            _localeDataUrl = netResponse.ResponseData.LocaleFileUrl;
            handlers.SuccessHandler(netResponse);
        }
        else {
            handlers.ErrorHandler(netResponse);
        }
    }

    // GET LOCALE DATA --------------------------------------------------------

    public class GetLocaleDataNetResponse : NetResponse<DefaultOperationState , string> { }

    /// <summary>
    /// Downloads from the URL cached by GetLocaleUrl, with no progress callback. GetLocaleUrl must
    /// have succeeded first, because _localeDataUrl is set only there.
    /// </summary>
    public Coroutine GetLocaleData(
        Action<GetLocaleDataNetResponse> successHandler ,
        Action<GetLocaleDataNetResponse> errorHandler) {
        var handlers = new HandlerContainer<GetLocaleDataNetResponse>(successHandler , errorHandler);
        // The null argument is the progress handler slot, so no progress is reported for locale
        // data.
        return _netController.GetBytes(_localeDataUrl , GetLocaleDataCompleteHandler , null , handlers);
    }

    /// <summary>
    /// The payload is a string with DefaultOperationState. Only the IsError flag picks the
    /// callback; status code and state are not checked.
    /// </summary>
    private void GetLocaleDataCompleteHandler(WebResponse response , HandlerContainer<GetLocaleDataNetResponse> handlers) {
        var netResponse = new GetLocaleDataNetResponse();
        netResponse.FromData(response);
        if ( netResponse.IsError ) {
            handlers.ErrorHandler(netResponse);
        }
        else {
            handlers.SuccessHandler(netResponse);
        }
    }

    // GET STATIC DATA --------------------------------------------------------

    public class GetStaticDataNetResponse : NetResponse<DefaultOperationState , string> { }

    /// <summary>
    /// Downloads from the URL cached by the last successful GetVersion, optionally reporting
    /// progress through progressHandler.
    /// </summary>
    public Coroutine GetStaticData(
        Action<GetStaticDataNetResponse> successHandler ,
        Action<GetStaticDataNetResponse> errorHandler ,
        Action<float> progressHandler = null) {
        var handlers = new HandlerContainer<GetStaticDataNetResponse>(successHandler , errorHandler);
        // If GetVersion never succeeded, _staticDataUrl is still its default null and is passed to
        // the controller as is.
        return _netController.GetBytes(
            _staticDataUrl ,
            GetStaticDataCompleteHandler ,
            progressHandler ,
            handlers);
    }

    /// <summary>
    /// As with locale data, IsError alone picks the callback.
    /// </summary>
    private void GetStaticDataCompleteHandler(WebResponse response , HandlerContainer<GetStaticDataNetResponse> handlers) {
        var netResponse = new GetStaticDataNetResponse();
        netResponse.FromData(response);
        if ( netResponse.IsError ) {
            handlers.ErrorHandler(netResponse);
        }
        else {
            handlers.SuccessHandler(netResponse);
        }
    }

    // ---------------------------------------------------------------------------
    // SIGN IN GUEST

    public class SignInGuestNetResponse : NetResponse<GuestSignInOperationState , GuestSignInResponse> { }

    /// <summary>
    /// Signs in as a guest with the given id and the client version string. On success, the
    /// returned Signature becomes the stored token.
    /// </summary>
    public Coroutine SignInGuest(string id ,
        Action<SignInGuestNetResponse> successHandler ,
        Action<SignInGuestNetResponse> errorHandler) {
        var requestName = "GuestSignIn";
        var requestData = new GuestSignInRequest {
            Id = id,
            ClientVersion = VersionManager.ClientVersion.ToString()
        };
        var handlers = new HandlerContainer<SignInGuestNetResponse>(successHandler , errorHandler);
        var request = new JsonWebRequest(requestName , requestData);
        return _netController.Send(request , SignInGuestCompleteHandler , handlers);
    }

    private void SignInGuestCompleteHandler(WebResponse response , HandlerContainer<SignInGuestNetResponse> handlers) {
        var netResponse = new SignInGuestNetResponse();
        netResponse.FromData(response);
        if ( netResponse.OperationState == GuestSignInOperationState.Success && CheckNetResponse(netResponse) ) {
            // The token is stored and pushed to the controller before the success callback, so the
            // controller already has it when that callback runs.
            UpdateToken(netResponse.ResponseData.Signature);
            handlers.SuccessHandler(netResponse);
        }
        else {
            handlers.ErrorHandler(netResponse);
        }
    }
    // SIGN IN SOCIAL

    public class SignInSocialNetResponse : NetResponse<SocialSignInOperationState , SocialSignInResponse> { }

    /// <summary>
    /// Both callbacks default to null and go into the HandlerContainer unchanged. GameCenterAuths
    /// is always sent as null from here.
    /// </summary>
    public Coroutine SignInSocial(
        SocialType socialType ,
        string socialId ,
        string socialToken ,
        Action<SignInSocialNetResponse> successHandler = null ,
        Action<SignInSocialNetResponse> errorHandler = null) {
        var requestName = "SocialSignIn";
        var requestData = new SocialSignInRequest {
            Type = socialType,
            Id = socialId,
            Token = socialToken,
            GameCenterAuths = null
        };
        var handlers = new HandlerContainer<SignInSocialNetResponse>(successHandler , errorHandler);
        var request = new JsonWebRequest(requestName , requestData);
        return _netController.Send(request , SignInSocialCompleteHandler , handlers);
    }

    private void SignInSocialCompleteHandler(WebResponse response , HandlerContainer<SignInSocialNetResponse> handlers) {
        var netResponse = new SignInSocialNetResponse();
        netResponse.FromData(response);
        if ( netResponse.OperationState == SocialSignInOperationState.Success && CheckNetResponse(netResponse) ) {
            // Handles the token the same way as guest sign-in: persist it if it is new, then set
            // it on the controller.
            UpdateToken(netResponse.ResponseData.Signature);
            handlers.SuccessHandler(netResponse);
        }
        else {
            handlers.ErrorHandler(netResponse);
        }
    }

    /// <summary>
    /// Each nested NetResponse subclass fixes the operation-state enum and payload type for one
    /// endpoint, so OperationState compares against that endpoint's enum.
    /// </summary>
    public class BindSocialNetResponse : NetResponse<SocialBindOperationState , SocialBindResponse> { }

    /// <summary>
    /// Links a social account. Unlike sign-in, it never changes the token, but it resyncs the
    /// controller with the stored one first.
    /// </summary>
    public Coroutine BindSocial(
        SocialType socialType ,
        string socialId ,
        string socialToken ,
        Action<BindSocialNetResponse> successHandler ,
        Action<BindSocialNetResponse> errorHandler) {
        var requestName = "SocialBind";
        var requestData = new SocialBindRequest {
            Type = socialType,
            Id = socialId,
            Token = socialToken
        };
        var handlers = new HandlerContainer<BindSocialNetResponse>(successHandler , errorHandler);
        // Runs before the request is built and sent, so the controller holds the stored token at
        // send time.
        UpdateToken(null);
        var request = new JsonWebRequest(requestName , requestData);
        return _netController.Send(request , BindSocialCompleteHandler , handlers);
    }

    private void BindSocialCompleteHandler(WebResponse response , HandlerContainer<BindSocialNetResponse> handlers) {
        var netResponse = new BindSocialNetResponse();
        netResponse.FromData(response);
        // No state is stored on success; the parsed response goes straight to the caller.
        if ( netResponse.OperationState == SocialBindOperationState.Success && CheckNetResponse(netResponse) ) {
            handlers.SuccessHandler(netResponse);
        }
        else {
            handlers.ErrorHandler(netResponse);
        }
    }

    // UNBIND SOCIAL

    public class UnbindSocialNetResponse : NetResponse<SocialUnbindOperationState , SocialUnbindResponse> { }

    /// <summary>
    /// The request carries only the social type. Like BindSocial, it resyncs the token first.
    /// </summary>
    public Coroutine UnbindSocial(
        SocialType socialType ,
        string socialId ,
        string socialToken ,
        Action<UnbindSocialNetResponse> successHandler ,
        Action<UnbindSocialNetResponse> errorHandler) {
        var requestName = "SocialUnbind";
        var requestData = new SocialUnbindRequest {
            Type = socialType
        };
        var handlers = new HandlerContainer<UnbindSocialNetResponse>(successHandler , errorHandler);
        UpdateToken(null);
        var request = new JsonWebRequest(requestName , requestData);
        return _netController.Send(request , UnbindSocialCompleteHandler , handlers);
    }

    private void UnbindSocialCompleteHandler(WebResponse response , HandlerContainer<UnbindSocialNetResponse> handlers) {
        var netResponse = new UnbindSocialNetResponse();
        netResponse.FromData(response);
        if ( netResponse.OperationState == SocialUnbindOperationState.Success && CheckNetResponse(netResponse) ) {
            handlers.SuccessHandler(netResponse);
        }
        else {
            handlers.ErrorHandler(netResponse);
        }
    }

    // SERVER TIME

    public class GetServerTimeNetResponse : NetResponse<ServerTimeOperationState , ServerTimeResponse> { }

    /// <summary>
    /// Sends an empty ServerTimeRequest. The parsed payload reaches the success callback only when
    /// the state is Success and the status is Ok.
    /// </summary>
    public Coroutine GetServerTime(
        Action<GetServerTimeNetResponse> successHandler ,
        Action<GetServerTimeNetResponse> errorHandler) {
        var requestName = "ServerTime";
        var requestData = new ServerTimeRequest();
        var handlers = new HandlerContainer<GetServerTimeNetResponse>(successHandler , errorHandler);
        var request = new JsonWebRequest(requestName , requestData);
        return _netController.Send(request , GetServerTimeCompleteHandler , handlers);
    }

    private void GetServerTimeCompleteHandler(WebResponse response , HandlerContainer<GetServerTimeNetResponse> handlers) {
        var netResponse = new GetServerTimeNetResponse();
        netResponse.FromData(response);
        if ( netResponse.OperationState == ServerTimeOperationState.Success && CheckNetResponse(netResponse) ) {
            handlers.SuccessHandler(netResponse);
        }
        else {
            handlers.ErrorHandler(netResponse);
        }
    }
    // GET PROFILE DATA

    public class GetProfileDataNetResponse : NetResponse<ProfileGetOperationState , ProfileGetResponse> { }

    /// <summary>
    /// The body is an empty ProfileGetRequest; all data comes back through the callback's
    /// ResponseData.
    /// </summary>
    public Coroutine GetProfileData(
        Action<GetProfileDataNetResponse> successHandler ,
        Action<GetProfileDataNetResponse> errorHandler) {
        var requestName = "ProfileGet";
        var requestData = new ProfileGetRequest();
        var handlers = new HandlerContainer<GetProfileDataNetResponse>(successHandler , errorHandler);
        var request = new JsonWebRequest(requestName , requestData);
        return _netController.Send(request , GetProfileDataCompleteHandler , handlers);
    }

    private void GetProfileDataCompleteHandler(WebResponse response , HandlerContainer<GetProfileDataNetResponse> handlers) {
        var netResponse = new GetProfileDataNetResponse();
        netResponse.FromData(response);
        if ( netResponse.OperationState == ProfileGetOperationState.Success && CheckNetResponse(netResponse) ) {
            handlers.SuccessHandler(netResponse);
        }
        else {
            handlers.ErrorHandler(netResponse);
        }
    }
    // BULK COMMAND
    public class BulkCommandNetResponse : NetResponse<BulkCommandOperationState , BulkCommandResponse> { }

    /// <summary>
    /// Sends a batch of commands together with the locally stored static data version for the
    /// format and the client version string, both read at call time.
    /// </summary>
    public Coroutine BulkCommand(
        DataFormat dataFormat ,
        CommandData[] commands ,
        Action<BulkCommandNetResponse> successHandler ,
        Action<BulkCommandNetResponse> errorHandler) {
        const string requestName = "BulkCommand";
        var requestData = new BulkCommandRequest {
            Commands = commands,
            ClientStaticDataVersion = GameManager.Instance.localManager.localStaticDataManager.GetVersion(dataFormat),
            ClientVersion = VersionManager.ClientVersion.ToString()
        };
        var handlers = new HandlerContainer<BulkCommandNetResponse>(successHandler , errorHandler);
        var request = new JsonWebRequest(requestName , requestData);
        return _netController.Send(request , BulkCommandCompleteHandler , handlers);
    }

    private void BulkCommandCompleteHandler(WebResponse response , HandlerContainer<BulkCommandNetResponse> handlers) {
        var netResponse = new BulkCommandNetResponse();
        netResponse.FromData(response);
        // A Success state with an Ok status is needed; any other combination goes to the error
        // callback with the parsed response.
        if ( netResponse.OperationState == BulkCommandOperationState.Success && CheckNetResponse(netResponse) ) {
            handlers.SuccessHandler(netResponse);
        }
        else {
            handlers.ErrorHandler(netResponse);
        }
    }
    // GET ASSET LIST
    public class GetAssetListNetResponse : NetResponse<AssetListOperationState , AssetListResponse> { }

    /// <summary>
    /// Returns void, so the caller gets no coroutine handle to wait on or stop. Results arrive only
    /// through the callbacks.
    /// </summary>
    public void GetAssetList(
        Platform platform ,
        Action<GetAssetListNetResponse> successHandler ,
        Action<GetAssetListNetResponse> errorHandler) {
        const string requestName = "AssetList";
        var requestData = new AssetListRequest {
            Platform = platform
        };
        var handlers = new HandlerContainer<GetAssetListNetResponse>(successHandler , errorHandler);
        var request = new JsonWebRequest(requestName , requestData);
        _netController.Send(request , GetAssetListCompleteHandler , handlers);
    }

    private void GetAssetListCompleteHandler(WebResponse response , HandlerContainer<GetAssetListNetResponse> handlers) {
        var netResponse = new GetAssetListNetResponse();
        netResponse.FromData(response);
        if ( netResponse.OperationState == AssetListOperationState.Success && CheckNetResponse(netResponse) ) {
            handlers.SuccessHandler(netResponse);
        }
        else {
            handlers.ErrorHandler(netResponse);
        }
    }
    // SET PAYMENT
    public class SetPaymentNetResponse : NetResponse<PaymentOperationState , PaymentResponse> { }

    /// <summary>
    /// Submits one PaymentData record. The outcome is reported only through the callbacks, since no
    /// handle is returned.
    /// </summary>
    public void SetPayment(
        PaymentData paymentData ,
        Action<SetPaymentNetResponse> successHandler ,
        Action<SetPaymentNetResponse> errorHandler) {
        const string requestName = "Payment";
        var requestData = new PaymentRequest {
            PaymentData = paymentData
        };
        var handlers = new HandlerContainer<SetPaymentNetResponse>(successHandler , errorHandler);
        var request = new JsonWebRequest(requestName , requestData);
        _netController.Send(request , SetPaymentCompleteHandler , handlers);
    }

    private void SetPaymentCompleteHandler(WebResponse response , HandlerContainer<SetPaymentNetResponse> handlers) {
        var netResponse = new SetPaymentNetResponse();
        netResponse.FromData(response);
        if ( netResponse.OperationState == PaymentOperationState.Success && CheckNetResponse(netResponse) ) {
            handlers.SuccessHandler(netResponse);
        }
        else {
            handlers.ErrorHandler(netResponse);
        }
    }

    // GET PERSONAL WORLD RATING
    public class GetTreeInWorldRatingStorageNetResponse : NetResponse<PersonalRatingOperationState , PersonalRatingResponse> { }

    /// <summary>
    /// Requests the personal world rating slice from startPlace to endPlace. Both values are sent
    /// as given, with no check of order or range here.
    /// </summary>
    public void GetTreeInWorldRatingStorage(
        int startPlace ,
        int endPlace ,
        Action<GetTreeInWorldRatingStorageNetResponse> successHandler ,
        Action<GetTreeInWorldRatingStorageNetResponse> errorHandler) {
        const string requestName = "PersonalRating";
        var requestData = new PersonalRatingRequest {
            StartPlace = startPlace,
            EndPlace = endPlace
        };

        var handlers = new HandlerContainer<GetTreeInWorldRatingStorageNetResponse>(successHandler , errorHandler);
        var request = new JsonWebRequest(requestName , requestData);
        _netController.Send(request , GetTreeInWorldRatingStorageCompleteHandler , handlers);
    }

    private void GetTreeInWorldRatingStorageCompleteHandler(WebResponse response , HandlerContainer<GetTreeInWorldRatingStorageNetResponse> handlers) {
        var netResponse = new GetTreeInWorldRatingStorageNetResponse();
        netResponse.FromData(response);
        // Success needs the PersonalRating state to be Success and the transport check to pass.
        if ( netResponse.OperationState == PersonalRatingOperationState.Success && CheckNetResponse(netResponse) ) {
            handlers.SuccessHandler(netResponse);
        }
        else {
            handlers.ErrorHandler(netResponse);
        }
    }
    // GET PERSONAL CITY RATING
    public class GetTreeInCityRatingStorageNetResponse : NetResponse<CityRatingOperationState , CityRatingResponse> { }

    /// <summary>
    /// Follows the same pattern for the city rating: the place range is sent unchanged under the
    /// CityRating request name.
    /// </summary>
    public void GetTreeInCityRatingStorage(
        int startPlace ,
        int endPlace ,
        Action<GetTreeInCityRatingStorageNetResponse> successHandler ,
        Action<GetTreeInCityRatingStorageNetResponse> errorHandler) {
        const string requestName = "CityRating";
        var requestData = new CityRatingRequest {
            StartPlace = startPlace,
            EndPlace = endPlace
        };

        var handlers = new HandlerContainer<GetTreeInCityRatingStorageNetResponse>(successHandler , errorHandler);
        var request = new JsonWebRequest(requestName , requestData);
        _netController.Send(request , GetTreeInCityRatingStorageCompleteHandler , handlers);
    }

    private void GetTreeInCityRatingStorageCompleteHandler(WebResponse response , HandlerContainer<GetTreeInCityRatingStorageNetResponse> handlers) {
        var netResponse = new GetTreeInCityRatingStorageNetResponse();
        netResponse.FromData(response);
        if ( netResponse.OperationState == CityRatingOperationState.Success && CheckNetResponse(netResponse) ) {
            handlers.SuccessHandler(netResponse);
        }
        else {
            handlers.ErrorHandler(netResponse);
        }
    }
    // GET CITY WORLD RATING
    public class GetCityInWorldRatingStorageNetResponse : NetResponse<WorldRatingOperationState , WorldRatingResponse> { }

    /// <summary>
    /// Requests the city world rating. Unlike the two personal rating calls, it returns the
    /// Coroutine.
    /// </summary>
    public Coroutine GetCityInWorldRatingStorage(
        int startPlace ,
        int endPlace ,
        Action<GetCityInWorldRatingStorageNetResponse> successHandler ,
        Action<GetCityInWorldRatingStorageNetResponse> errorHandler) {
        const string requestName = "WorldRating";
        var requestData = new WorldRatingRequest {
            StartPlace = startPlace,
            EndPlace = endPlace
        };

        var handlers = new HandlerContainer<GetCityInWorldRatingStorageNetResponse>(successHandler , errorHandler);
        var request = new JsonWebRequest(requestName , requestData);
        return _netController.Send(request , GetCityInWorldRatingStorageCompleteHandler , handlers);
    }

    private void GetCityInWorldRatingStorageCompleteHandler(WebResponse response , HandlerContainer<GetCityInWorldRatingStorageNetResponse> handlers) {
        var netResponse = new GetCityInWorldRatingStorageNetResponse();
        netResponse.FromData(response);
        if ( netResponse.OperationState == WorldRatingOperationState.Success && CheckNetResponse(netResponse) ) {
            handlers.SuccessHandler(netResponse);
        }
        else {
            handlers.ErrorHandler(netResponse);
        }
    }
    // CHANGE NICK NAME
    public class ChangeNicknameResponseNetResponse : NetResponse<ChangeNicknameOperationState , ChangeNicknameResponse> { }

    /// <summary>
    /// The nickname is sent as given; no validation happens here. Only a Success state with an Ok
    /// status reaches the success callback.
    /// </summary>
    public void ChangeNickname(string name,
        Action<ChangeNicknameResponseNetResponse> successHandler ,
        Action<ChangeNicknameResponseNetResponse> errorHandler) {
        const string requestName = "ChangeNickname";
        var requestData = new ChangeNicknameRequest {
            Nickname = name
        };

        var handlers = new HandlerContainer<ChangeNicknameResponseNetResponse>(successHandler , errorHandler);
        var request = new JsonWebRequest(requestName , requestData);
        _netController.Send(request , ChangeNicknameCompleteHandler , handlers);
    }

    private void ChangeNicknameCompleteHandler(WebResponse response , HandlerContainer<ChangeNicknameResponseNetResponse> handlers) {
        var netResponse = new ChangeNicknameResponseNetResponse();
        netResponse.FromData(response);
        if ( netResponse.OperationState == ChangeNicknameOperationState.Success && CheckNetResponse(netResponse) ) {
            handlers.SuccessHandler(netResponse);
        }
        else {
            handlers.ErrorHandler(netResponse);
        }
    }
    // CHANGE COUNTRY
    public class ChangeCountryResponseNetResponse : NetResponse<ChangeCountryOperationState , ChangeCountryResponse> { }

    /// <summary>
    /// The country string is sent unchanged, and the result arrives only through the callbacks.
    /// </summary>
    public void ChangeCountry(string country,
        Action<ChangeCountryResponseNetResponse> successHandler ,
        Action<ChangeCountryResponseNetResponse> errorHandler) {
        const string requestName = "ChangeCountry";
        var requestData = new ChangeCountryRequest {
            Country = country
        };

        var handlers = new HandlerContainer<ChangeCountryResponseNetResponse>(successHandler , errorHandler);
        var request = new JsonWebRequest(requestName , requestData);
        _netController.Send(request , ChangeCountryCompleteHandler , handlers);
    }

    private void ChangeCountryCompleteHandler(WebResponse response , HandlerContainer<ChangeCountryResponseNetResponse> handlers) {
        var netResponse = new ChangeCountryResponseNetResponse();
        netResponse.FromData(response);
        if ( netResponse.OperationState == ChangeCountryOperationState.Success && CheckNetResponse(netResponse) ) {
            handlers.SuccessHandler(netResponse);
        }
        else {
            handlers.ErrorHandler(netResponse);
        }
    }
    // CHANGE CITY
    public class ChangeCityResponseNetResponse : NetResponse<ChangeCityOperationState , ChangeCityResponse> { }

    /// <summary>
    /// The cityId is sent unchanged, and the result arrives only through the callbacks.
    /// </summary>
    public void ChangeCity(string cityId ,
        Action<ChangeCityResponseNetResponse> successHandler ,
        Action<ChangeCityResponseNetResponse> errorHandler) {
        const string requestName = "ChangeCity";
        var requestData = new ChangeCityRequest {
            CityId = cityId
        };

        var handlers = new HandlerContainer<ChangeCityResponseNetResponse>(successHandler , errorHandler);
        var request = new JsonWebRequest(requestName , requestData);
        _netController.Send(request , ChangeCityCompleteHandler , handlers);
    }

    private void ChangeCityCompleteHandler(WebResponse response , HandlerContainer<ChangeCityResponseNetResponse> handlers) {
        var netResponse = new ChangeCityResponseNetResponse();
        netResponse.FromData(response);
        if ( netResponse.OperationState == ChangeCityOperationState.Success && CheckNetResponse(netResponse) ) {
            handlers.SuccessHandler(netResponse);
        }
        else {
            handlers.ErrorHandler(netResponse);
        }
    }
    // GET CITIES BY COUNTRY
    public class GetCitiesByCountryResponseNetResponse : NetResponse<CitiesByCountryOperationState , CitiesByCountryResponse> { }

    /// <summary>
    /// Sends the ISO3 country code together with the current LocaleManager language cast to int,
    /// read when the call is made.
    /// </summary>
    public void GetCitiesByCountry(
        string countryId ,
        Action<GetCitiesByCountryResponseNetResponse> successHandler ,
        Action<GetCitiesByCountryResponseNetResponse> errorHandler) {
        const string requestName = "CitiesByCountry";
        var requestData = new CitiesByCountryRequest {
            CountryIso3 = countryId,
            Language = ( int ) LocaleManager.instance.language
        };

        var handlers = new HandlerContainer<GetCitiesByCountryResponseNetResponse>(successHandler , errorHandler);
        var request = new JsonWebRequest(requestName , requestData);
        _netController.Send(request , CitiesByCountryCompleteHandler , handlers);
    }

    private void CitiesByCountryCompleteHandler(WebResponse response , HandlerContainer<GetCitiesByCountryResponseNetResponse> handlers) {
        var netResponse = new GetCitiesByCountryResponseNetResponse();
        netResponse.FromData(response);
        if ( netResponse.OperationState == CitiesByCountryOperationState.Success && CheckNetResponse(netResponse) ) {
            handlers.SuccessHandler(netResponse);
        }
        else {
            handlers.ErrorHandler(netResponse);
        }
    }
    // GET COUNTRIES
    public class CountryResponseNetResponse : NetResponse<CountryOperationState , CountryResponse> { }

    /// <summary>
    /// Takes no parameters. The body is a CitiesByCountryRequest left at its defaults.
    /// </summary>
    public void GetCountry(
        Action<CountryResponseNetResponse> successHandler ,
        Action<CountryResponseNetResponse> errorHandler) {
        const string requestName = "Country";
        var requestData = new CitiesByCountryRequest();

        var handlers = new HandlerContainer<CountryResponseNetResponse>(successHandler , errorHandler);
        var request = new JsonWebRequest(requestName , requestData);
        _netController.Send(request , CountryCompleteHandler , handlers);
    }

    private void CountryCompleteHandler(WebResponse response , HandlerContainer<CountryResponseNetResponse> handlers) {
        var netResponse = new CountryResponseNetResponse();
        netResponse.FromData(response);
        if ( netResponse.OperationState == CountryOperationState.Success && CheckNetResponse(netResponse) ) {
            handlers.SuccessHandler(netResponse);
        }
        else {
            handlers.ErrorHandler(netResponse);
        }
    }
    // GET AUGMENT REALITY
    public class GetAugmentRealityNetResponse : NetResponse<AgumentRealityOperationState , AgumentRealityResponse> { }

    /// <summary>
    /// The four augmented reality calls below share one shape: an empty request, with a Success
    /// state and an Ok status routing to the success callback.
    /// </summary>
    public void GetAugmentReality(
        Action<GetAugmentRealityNetResponse> successHandler ,
        Action<GetAugmentRealityNetResponse> errorHandler) {
        const string requestName = "AgumentReality";
        var requestData = new AgumentRealityRequest();

        var handlers = new HandlerContainer<GetAugmentRealityNetResponse>(successHandler , errorHandler);
        var request = new JsonWebRequest(requestName , requestData);
        _netController.Send(request , GetAugmentRealityCompleteHandler , handlers);
    }

    private void GetAugmentRealityCompleteHandler(WebResponse response , HandlerContainer<GetAugmentRealityNetResponse> handlers) {
        var netResponse = new GetAugmentRealityNetResponse();
        netResponse.FromData(response);
        if ( netResponse.OperationState == AgumentRealityOperationState.Success && CheckNetResponse(netResponse) ) {
            handlers.SuccessHandler(netResponse);
        }
        else {
            handlers.ErrorHandler(netResponse);
        }
    }
    // TRY AUGMENT REALITY
    public class TryAugmentRealityNetResponse : NetResponse<AgumentRealityTryOperationState , AgumentRealityTryResponse> { }

    /// <summary>
    /// Sends an empty AgumentRealityTryRequest, and the result arrives only through the callbacks.
    /// </summary>
    public void TryAugmentReality(
        Action<TryAugmentRealityNetResponse> successHandler ,
        Action<TryAugmentRealityNetResponse> errorHandler) {
        const string requestName = "AgumentRealityTry";
        var requestData = new AgumentRealityTryRequest();

        var handlers = new HandlerContainer<TryAugmentRealityNetResponse>(successHandler , errorHandler);
        var request = new JsonWebRequest(requestName , requestData);
        _netController.Send(request , TryAugmentRealityCompleteHandler , handlers);
    }

    private void TryAugmentRealityCompleteHandler(WebResponse response , HandlerContainer<TryAugmentRealityNetResponse> handlers) {
        var netResponse = new TryAugmentRealityNetResponse();
        netResponse.FromData(response);
        if ( netResponse.OperationState == AgumentRealityTryOperationState.Success && CheckNetResponse(netResponse) ) {
            handlers.SuccessHandler(netResponse);
        }
        else {
            handlers.ErrorHandler(netResponse);
        }
    }
    // CLAIM AUGMENT REALITY
    public class ClaimAugmentRealityNetResponse : NetResponse<AgumentRealityClaimOperationState , AgumentRealityClaimResponse> { }

    /// <summary>
    /// Sends an empty AgumentRealityClaimRequest, and the result arrives only through the
    /// callbacks.
    /// </summary>
    public void ClaimAugmentReality(
        Action<ClaimAugmentRealityNetResponse> successHandler ,
        Action<ClaimAugmentRealityNetResponse> errorHandler) {
        const string requestName = "AgumentRealityClaim";
        var requestData = new AgumentRealityClaimRequest();

        var handlers = new HandlerContainer<ClaimAugmentRealityNetResponse>(successHandler , errorHandler);
        var request = new JsonWebRequest(requestName , requestData);
        _netController.Send(request , ClaimAugmentRealityCompleteHandler , handlers);
    }

    private void ClaimAugmentRealityCompleteHandler(WebResponse response , HandlerContainer<ClaimAugmentRealityNetResponse> handlers) {
        var netResponse = new ClaimAugmentRealityNetResponse();
        netResponse.FromData(response);
        if ( netResponse.OperationState == AgumentRealityClaimOperationState.Success && CheckNetResponse(netResponse) ) {
            handlers.SuccessHandler(netResponse);
        } else {
            handlers.ErrorHandler(netResponse);
        }
    }
    // DISCARD AUGMENT REALITY
    public class DiscardAugmentRealityNetResponse : NetResponse<AgumentRealityDiscardOperationState , AgumentRealityDiscardResponse> { }

    /// <summary>
    /// Sends an empty AgumentRealityDiscardRequest, and the result arrives only through the
    /// callbacks.
    /// </summary>
    public void DiscardAugmentReality(
        Action<DiscardAugmentRealityNetResponse> successHandler ,
        Action<DiscardAugmentRealityNetResponse> errorHandler) {
        const string requestName = "AgumentRealityDiscard";
        var requestData = new AgumentRealityDiscardRequest();

        var handlers = new HandlerContainer<DiscardAugmentRealityNetResponse>(successHandler , errorHandler);
        var request = new JsonWebRequest(requestName , requestData);
        _netController.Send(request , DiscardAugmentRealityCompleteHandler , handlers);
    }

    private void DiscardAugmentRealityCompleteHandler(WebResponse response , HandlerContainer<DiscardAugmentRealityNetResponse> handlers) {
        var netResponse = new DiscardAugmentRealityNetResponse();
        netResponse.FromData(response);
        if ( netResponse.OperationState == AgumentRealityDiscardOperationState.Success && CheckNetResponse(netResponse) ) {
            handlers.SuccessHandler(netResponse);
        } else {
            handlers.ErrorHandler(netResponse);
        }
    }
    // ---------------------------------------------------------------------------

    private bool CheckNetResponse<TResponseData>(NetResponse<TResponseData> netResponse)
            where TResponseData : ResponseData {
        // The transport check shared by most completion handlers. It returns false when the error
        // flag is set or the status is anything other than NetStatusCode.Ok, and true otherwise;
        // for example, IsError false with a non-Ok status gives false. It does not look at
        // OperationState or ResponseData, so callers pair it with their own state test.
        var result = true;
        if ( netResponse.IsError ) {
            result = false;
        }
        else if ( netResponse.StatusCode != NetStatusCode.Ok ) {
            result = false;
        }
        return result;
    }
}
