/*
 * A mutable set of flags passed between queue steps and their runner: steps set the completion,
 * retry, pause and result fields. inData supplies a nested StepData for sub-steps.
 */
using UnityEngine;

public class StepData
{
    public string name;
    public bool retryAvailable;
    public bool retryReady;
    public bool isRetry;
    public bool isRetryParent;
    public bool isEnd;
    public object result;

    public bool isPause;
    public string moveTo;

    public bool completeIn;
    public bool completeOut;
    public bool isSuccess;
    public bool isError;

    public StepData _inData;
    private object _data;

    public StepData()
    {
        
    }

    public StepData(string name)
    {
        _data = data;
        this.name = name;
    }

    /// <summary>
    /// The nested instance is created on first read and reused afterwards, so every reader shares
    /// one instance.
    /// </summary>
    public StepData inData {
        get{ 
            if (_inData == null) {
                _inData = new StepData("asd");
            }
            return _inData;
        }
    }

    public object data
    {
        get{ return _data; }
        set{ _data = value; }
    }
}
