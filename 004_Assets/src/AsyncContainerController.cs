/*
 * Polls registered async operations every frame and reports their progress and completion through
 * the handlers kept in each AsyncOperationData. The component disables itself when no operations
 * remain, which stops Update, and each accepted AddOperation enables it again.
 */
using System;
using System.Collections.Generic;
using UnityEngine. SceneManagement;
using UnityEngine;

public class AsyncContainerController : MonoBehaviour
{
    private List<AsyncOperationData> _operations = new List<AsyncOperationData>();

    private void Update()
    {
        // Iterating backwards lets a finished entry be removed without skipping the one after it.
        for (int i = _operations.Count - 1; i >= 0; i--)
        {
            var data = _operations[i];
            data.Update();

            // A finished operation has already had its complete handler called by data.Update in
            // this same pass.
            if (data.isComplete)
            {
                _operations.Remove(data);
                data.Dispose();
                data = null;
            }
        }

        if (_operations.Count <= 0)
        {
            enabled = false;
        }
    }

    public void AddOperation(AsyncOperation operation, Action<float> updateHandler)
    {
        // Without an update handler this overload has nothing to report, so the operation is not
        // added.
        if (updateHandler != null)
        {
            var data = new AsyncOperationData(operation, updateHandler);
            _operations.Add(data);
            enabled = true;
        }
    }

    public void AddOperation(AsyncOperation operation, Action<float> updateHandler, AsyncOperationListener completeHandler)
    {
        if (updateHandler != null || completeHandler != null)
        {
            var data = new AsyncOperationData(operation, completeHandler, updateHandler);
            _operations.Add(data);
            enabled = true;
        }
    }

    public void AddOperation(AsyncOperation operation, Action<float> updateHandler, Action completeHandler)
    {
        if (updateHandler != null || completeHandler != null)
        {
            var data = new AsyncOperationData(operation, completeHandler, updateHandler);
            _operations.Add(data);
            enabled = true;
        }
    }

    private void OnDestroy()
    {
        // Entries still running when the component is destroyed are disposed without their
        // complete handlers being called.
        foreach (var data in _operations)
        {
            data.Dispose();
        }
        _operations.Clear();
    }
}
