/*
 * Wraps one AsyncOperation with an optional progress handler and one of two kinds of complete
 * handler, one taking the operation and one parameterless. Its owner calls Update once per frame
 * and Dispose after isComplete turns true.
 */
using System;
using UnityEngine;

public class AsyncOperationData
{
    private AsyncOperation _operation;
    private AsyncOperationListener _completeOperationHandler;
    private Action _completeHandler;
    private Action<float> _updateHandler;

    private float _progress;

    public AsyncOperationData(AsyncOperation operation, Action<float> updateHandler)
    {
        _operation = operation;
        _updateHandler = updateHandler;
        _progress = _operation.progress;
    }

    public AsyncOperationData(AsyncOperation operation, AsyncOperationListener completeHandler, Action<float> updateHandler)
    {
        _operation = operation;
        _completeOperationHandler = completeHandler;
        _updateHandler = updateHandler;
        _progress = _operation.progress;
    }

    public AsyncOperationData(AsyncOperation operation, Action completeHandler, Action<float> updateHandler)
    {
        _operation = operation;
        _completeHandler = completeHandler;
        _updateHandler = updateHandler;
        _progress = _operation.progress;
    }

    public bool isComplete
    {
        get { return _operation.isDone; }
    }

    public void Update()
    {
        // For example, with 0.2 stored, a reading of 0.2 reports nothing, and a later 0.5 calls
        // the handler with 0.5.
        var currProgress = _operation.progress;
        // The update handler fires only when progress rises; completion is checked on every
        // update.
        if (_progress < currProgress)
        {
            _progress = currProgress;
            
            if (_updateHandler != null)
            {
                _updateHandler.Invoke(_progress);
            }
        }

        // Update keeps no record that completion was reported, so each call after isDone invokes
        // the complete handler again; the owner has to stop calling it.
        if (_operation.isDone)
        {
            if (_completeOperationHandler != null)
            {
                _completeOperationHandler.Invoke(_operation);
            }
            else if (_completeHandler != null)
            {
                _completeHandler.Invoke();
            }
        }
    }

    public void Dispose()
    {
        // After Dispose, isComplete and Update dereference a null operation, so the object must
        // not be used again.
        _operation = null;
        _completeOperationHandler = null;
        _completeHandler = null;
        _updateHandler = null;
    }
}
