/*
 * Batches game commands and uploads them to the server in bulk. Each command raised by the
 * CommandRegistrator is appended to a local file through LocalCommandManager. Once ten are pending
 * and the internet is available, the whole main file is sent through NetManager. Commands raised
 * while a send is in flight go to a temp file instead, and the success and error handlers fold
 * that temp file back into the main one. BulkCommandForce lets a caller flush everything
 * immediately and receive the server response, and Dispose detaches the object from NetManager's
 * internet event.
 */
using System;
using UnityEngine;
using JaltaBex.Shared.Bl;
using JaltaBex.Shared.Dto.Response;

public class CommandManager
{
    private NetManager _netManager;
    private LocalCommandManager _localManager;

    private CommandRegistrator _commandRegistrator;

    /// <summary>
    /// True once the pending count has reached the threshold; SetReadyToSend only triggers a send
    /// when this flag goes from false to true.
    /// </summary>
    private bool _isReadyToSend;
    /// <summary>
    /// Set while a request is in flight; it blocks further sends and routes new commands to the
    /// temp file.
    /// </summary>
    private bool _isSending;
    /// <summary>
    /// Number of commands counted into the request in flight, subtracted from _commandCount when
    /// that request completes.
    /// </summary>
    private int _sendCommandAmount;
    private const int COMMAND_MAX_STACK_LENGHT = 10;
    /// <summary>
    /// Commands written locally and not yet confirmed by the server, including those sitting in the
    /// temp file.
    /// </summary>
    private int _commandCount;

    /// <summary>
    /// One-shot callbacks set by BulkCommandForce and cleared after they fire.
    /// </summary>
    private Action<NetManager.BulkCommandNetResponse> _bulkCommandForceSuccessHandler;
    private Action<NetManager.BulkCommandNetResponse> _bulkCommandForceErrorHandler;


    public CommandManager(NetManager netManager, LocalCommandManager localManager)
    {
        _netManager = netManager;
        _netManager.OnInternetAvailableChange += InternetAvailableChangeHandler;

        _localManager = localManager;

        // The registrator reports each new command through CommandRegisterHandler.
        _commandRegistrator = new CommandRegistrator( JaltaBex.Client.GameManager.Instance.gameTimer.timeKeeper, new CommandRegistratorSerializer(), CommandRegisterHandler);
    }

    public CommandRegistrator commandRegistrator
    {
        get
        {
            return _commandRegistrator;
        }
    }


    void InternetAvailableChangeHandler(NetManager sender, bool value)
    {
        // Resumes a send that became due while offline; BulkCommand itself returns without sending
        // when there is no connection.
        if (_netManager.IsInternetAvailable && _isReadyToSend)
        {
            BulkCommand(_commandCount);
        }
    }

    void CommandRegisterHandler(object sender, CommandRegisterEventArgs e)
    {
        AddCommand(e.Command);        
    }



    void AddCommand(JaltaBex.Shared.Dto.Commands.CommandData commandData)
    {
        // While a send is in flight, the command goes to the temp file so that the main file stays
        // equal to what was sent.
        _localManager.AddCommand(commandData, _isSending);
        _commandCount++;

        if (_commandCount >= COMMAND_MAX_STACK_LENGHT)
        {
            SetReadyToSend(true);
        }
        else
        {
            SetReadyToSend(false);
        }
    }

    /// <summary>
    /// Only a change of state acts, so reaching 11 or 12 pending commands after 10 does not start a
    /// second send.
    /// </summary>
    void SetReadyToSend(bool value)
    {
        if (_isReadyToSend != value)
        {
            _isReadyToSend = value;

            if (_isReadyToSend)
            {
                BulkCommand(_commandCount);
            }
        }
    }

    void BulkCommand(int commandAmount)
    {
        if (!_isSending && _netManager.IsInternetAvailable)
        {
            _isSending = true;
            _sendCommandAmount = commandAmount;
            // Reads every line of the main file; null means the file does not exist.
            var commandBulk = _localManager.GetCommandBulk();
            if (commandBulk != null)
            {
                // Only logged; the request still carries whatever the file held, while
                // _sendCommandAmount keeps the counted number.
                if (commandBulk.Count != commandAmount)
                {
                    Debug.LogError("!!!!!!!!!!!!!!!!!!!!!! commandBulk.Count != commandAmount | commandBulk.Count: " + commandBulk.Count + ", commandAmount: " + commandAmount);
                }

                _netManager.BulkCommand(LocalManager.instance.DataFormat, commandBulk.ToArray(), BulkCommandSuccessHandler, BulkCommandErrorHandler);
            }
            else
            {
                Debug.LogError("!!!!!!!!!!!!!!!!!!!!!! commandBulk == null | commandAmount: " + commandAmount);
                // Clearing the flag lets a later call try again.
                _isSending = false;
            }            
        }            
    }   
    
    void BulkCommandErrorHandler(NetManager.BulkCommandNetResponse response)
    {
        _isSending = false;
        Debug.Log("BulkCommandErrorHandler");

        // ERROR_SKIP drops the sent commands: with 10 sent and 2 added during the send, the main
        // file ends with those 2 and the count falls to 2. Any other error appends the temp
        // commands after the ones already in the main file, so nothing is dropped and the count is
        // unchanged.
        if (response.OperationState == BulkCommandOperationState.ERROR_SKIP)
        {
            _localManager.ClearMain();
            _localManager.TempToMain();
            _localManager.ClearTemp();
            _commandCount -= _sendCommandAmount;
        }
        else
        {
            _localManager.TempToMain();
            _localManager.ClearTemp();
        }

        // A forced send's error handler replaces the scene change. Otherwise the failure is routed
        // first by status code and then by operation state.
        if (_bulkCommandForceErrorHandler != null)
        {
            _bulkCommandForceErrorHandler(response);
            _bulkCommandForceErrorHandler = null;
        }
        else if (response.StatusCode != NetStatusCode.Ok)
        {
            GlobalsController.Instance.sceneChangerController.DesynchServerUnavailable();
        }
        else if (response.OperationState == BulkCommandOperationState.ERROR_NOT_SUPPORT_VERSION)
        {
            GlobalsController.Instance.sceneChangerController.DesynchUpdateApp();
        }
        else
        {
            GlobalsController.Instance.sceneChangerController.DesynchReloadApp();
        }
    }

    void BulkCommandSuccessHandler(NetManager.BulkCommandNetResponse response)
    {
        _isSending = false;

        // The main file held exactly what was sent, so it is emptied and refilled with the
        // commands that arrived in the meantime.
        _localManager.ClearMain();
        _localManager.TempToMain();
        _localManager.ClearTemp();

        _commandCount-= _sendCommandAmount;

        if (_bulkCommandForceSuccessHandler != null)
        {
            _bulkCommandForceSuccessHandler(response);
            _bulkCommandForceSuccessHandler = null;
        }

        // The flag is reset first so that SetReadyToSend sees a transition. With 10 sent and 12
        // more queued in the meantime, the count becomes 12 and a new send starts at once.
        _isReadyToSend = false;
        SetReadyToSend(_commandCount >= COMMAND_MAX_STACK_LENGHT);
    }




    public void BulkCommandForce(Action<NetManager.BulkCommandNetResponse> successHandler, Action<NetManager.BulkCommandNetResponse> errorHandler = null)
    {
        if (!_isSending)
        {
            _bulkCommandForceSuccessHandler = successHandler;
            _bulkCommandForceErrorHandler = errorHandler;
            // With nothing pending, the success handler is called at once with a null response.
            // Without a connection, BulkCommand sends nothing and the handlers stay stored until a
            // later send completes.
            if (_commandCount > 0)
            {
                BulkCommand(_commandCount);
            }
            else
            {
                Debug.Log("BulkCommandForce | Commads count = 0");
                if (_bulkCommandForceSuccessHandler != null)
                {
                    _bulkCommandForceSuccessHandler(null);
                }
                _bulkCommandForceSuccessHandler = null;
                _bulkCommandForceErrorHandler = null;
            }
        }
        else
        {
            Debug.LogError("BulkCommandForce | Commads is already sending...");
        }
    }


    /// <summary>
    /// Detaches from NetManager's event and disposes the registrator.
    /// </summary>
    public void Dispose()
    {
        _netManager.OnInternetAvailableChange -= InternetAvailableChangeHandler;
        _commandRegistrator.Dispose();
    }
}
