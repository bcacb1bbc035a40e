/*
 * A persistent loading overlay for server synchronization. It survives scene loads and draws above
 * other canvases. It renders the sync manager's current state as soon as it starts and again on
 * each state change: localized state text, overall progress and, while one step is unfinished, a
 * second bar with a percentage. On COMPLETE it raises OnConnectComplete. It follows camera changes
 * by binding its canvas to Camera.main, and releases both subscriptions in OnDestroy.
 */
using System;
using System.Collections.Generic;
using JaltaBex.Client;
using JaltaBex.Shared.Dto.Entity;
using JaltaBex.Shared.Dto.Response;
using Newtonsoft.Json;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Action = System.Action;

public class WindowConnectionController : MonoBehaviour
{
    /// <summary>
    /// Starts with an empty handler, so it can be raised without a null check.
    /// </summary>
    public event EventListener OnConnectComplete = (a, b) => { };

    public Button retryButton;
    public TextMeshProUGUI stateTextFiled;
    public TextMeshProUGUI DownloadProgressText;
    
    public ProgressLineController mainProgressController;
    public ProgressLineController secondProgressController;

    private Canvas _canvas;

    private Action _retryAction;

    /// <summary>
    /// Localization keys for normal states. Any non-error state missing from this map makes
    /// StateChangeHandler throw on the lookup.
    /// </summary>
    private Dictionary<SynchState, string> _stateTextByState = new Dictionary<SynchState, string>()
    {
        {SynchState.DEFAULT, "Loading"},
        {SynchState.CHECK_INTERNET, "CHECK_INTERNET"},
        {SynchState.CHECK_INTERNET_CONNECTION, "CHECK_INTERNET_CONNECTION"},
        {SynchState.GET_ENTRY, "GET_ENTRY"},
        {SynchState.GET_TOKEN, "GET_TOKEN"},
        {SynchState.BULK_COMMAND, "BULK_COMMAND"},
        {SynchState.GET_VERSION, "GET_VERSION"},
        {SynchState.GET_STATIC_DATA, "GET_STATIC_DATA"},
        {SynchState.GET_STATIC_DATA_LOADING, "GET_STATIC_DATA_LOADING"},
        {SynchState.GET_LOCALE_URL, "GET_LOCALE_URL"},
        {SynchState.GET_LOCALE, "GET_LOCALE"},
        {SynchState.GET_LOCALE_LOADING, "GET_LOCALE_LOADING"},
        {SynchState.GET_TIME, "GET_TIME"},
        {SynchState.GET_PROFILE, "GET_PROFILE"},
        {SynchState.GET_RATING, "GET_RATING"},
        {SynchState.SYNCH_ASSETS, "SYNCH_ASSETS"},
        {SynchState.SYNCH_ASSETS_LOADING, "SYNCH_ASSETS_LOADING"},
        {SynchState.COMPLETE, "COMPLETE"},
    };

    /// <summary>
    /// Error states; a state in this map only changes the text and leaves the progress bars as they
    /// are.
    /// </summary>
    private Dictionary<SynchState, string> _stateTextByStateError = new Dictionary<SynchState, string>()
    {
        {SynchState.CHECK_INTERNET_ERROR, "CHECK_INTERNET_ERROR"},
        {SynchState.CHECK_INTERNET_CONNECTION_ERROR, "CHECK_INTERNET_CONNECTION_ERROR"},
        {SynchState.GET_ENTRY_ERROR, "GET_ENTRY_ERROR"},
        {SynchState.GET_TOKEN_ERROR, "GET_TOKEN_ERROR"},
        {SynchState.BULK_COMMAND_ERROR, "BULK_COMMAND_ERROR"},
        {SynchState.GET_VERSION_ERROR, "GET_VERSION_ERROR"},
        {SynchState.GET_STATIC_DATA_ERROR, "GET_STATIC_DATA_ERROR"},
        {SynchState.GET_LOCALE_URL_ERROR, "GET_LOCALE_URL_ERROR"},
        {SynchState.GET_LOCALE_ERROR, "GET_LOCALE_ERROR"},
        {SynchState.GET_TIME_ERROR, "GET_TIME_ERROR"},
        {SynchState.GET_PROFILE_ERROR, "GET_PROFILE_ERROR"},
        {SynchState.GET_RATING_ERROR, "GET_RATING_ERROR"},
        {SynchState.SYNCH_ASSETS_ERROR, "SYNCH_ASSETS_ERROR"},
    };

    private SynchServerManager _synchServerManager;
    private Action _completeHandler;

    private void Awake()
    {
        DontDestroyOnLoad(gameObject);
        
        retryButton.gameObject.SetActive(false);
        DownloadProgressText.gameObject.SetActive(false);

        _canvas = GetComponent<Canvas>();
        _canvas.sortingOrder = 28500;

        _synchServerManager = GameManager.Instance.synchServerManager;

    }

    private void Start()
    {
        GlobalsController.Instance.camerasController.OnCameraChange += CameraChangeHandler;
        CameraChangeHandler();

        // The current state is drawn before subscribing, so the overlay is correct even if no
        // further change arrives.
        StateChangeHandler(_synchServerManager, _synchServerManager.stateData);
        _synchServerManager.OnStateChange += StateChangeHandler;
    }

    private void CameraChangeHandler(object sender = null, object data = null)
    {
        _canvas.worldCamera = Camera.main;
    }


    private void StateChangeHandler(SynchServerManager sender, SynchStateData stateData)
    {
        var isError = this._stateTextByStateError.ContainsKey(stateData.state);
        if (isError)
        {
            stateTextFiled.text = LocaleManager.InstanceGetString(this._stateTextByStateError[stateData.state]);
        }
        else
        {
            stateTextFiled.text = LocaleManager.InstanceGetString(this._stateTextByState[stateData.state]);
            mainProgressController.setPercValue(stateData.totalProgress);
            if (stateData.progress < 1)
            {
                if (!secondProgressController.gameObject.activeInHierarchy)
                {
                    // A bar being shown again is first set to 0, so it does not start from its
                    // last value.
                    secondProgressController.setPercValue(0, false);
                }
                secondProgressController.gameObject.SetActive(true);
                secondProgressController.setPercValue(stateData.progress);
                DownloadProgressText.gameObject.SetActive(true);
                // For example, progress 0.456 gives 45, shown as "45%", or as "45%  |  " followed
                // by the info text when Info is set.
                var second = Mathf.Floor(stateData.progress * 100);
                DownloadProgressText.text = (stateData.Info == null) ? second + "%" : second + "%  |  " + stateData.Info;
            }
            else
            {
                secondProgressController.gameObject.SetActive(false);
                DownloadProgressText.gameObject.SetActive(false);
            }
        
            
            if (stateData.state == SynchState.COMPLETE)
            {
                // The handler is cleared after it runs, so a second COMPLETE does not call it
                // again.
                if (_completeHandler != null) _completeHandler();
                _completeHandler = null;
                OnConnectComplete(this, null);
            }
        }
    }

    public void SignIn(Action successHandler)
    {
        _synchServerManager.SignIn(successHandler);
    }

    public void Desynch()
    {
       
    }

    public void Retry()
    {
        
    }

    public void Close(bool isForce = true)
    {
        // A call with false does nothing; only a forced close destroys the overlay.
        if (isForce)
        {
            closeForce();
        }
    }

    private void closeForce()
    {
        Destroy(gameObject);
    }

    private void OnDestroy()
    {
        GlobalsController.Instance.camerasController.OnCameraChange -= CameraChangeHandler;
        _synchServerManager.OnStateChange -= StateChangeHandler;
        _synchServerManager = null;
        _canvas = null;
        _retryAction = null;
    }
}
