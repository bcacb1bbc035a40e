/*
 * Carries network callback state. NetListenerData is a read-only pair of response and caller data.
 * NetResponseListenerData holds success and error listeners plus caller data, all fixed at
 * construction, with response and IsError filled in later.
 */
using UnityEngine;

public class NetListenerData
{   
    private object _response;
    private object _data;

    public NetListenerData(object response, object data) 
    {   
        _response = response;
        _data = data;
    }

    public object response
    {
        get
        {
            return _response;
        }
    }

    public object data
    {
        get
        {
            return _data;
        }
    }
}

public class NetResponseListenerData
{
    private NetListener _successHandler;
    private NetListener _errorHandler;
    private object _response;
    private object _data;
    private bool _isError;

    public NetResponseListenerData(NetListener successHandler, NetListener errorHandler, object data)
    {
        _successHandler = successHandler;
        _errorHandler = errorHandler;
        _data = data;
    }

    public NetListener SuccessHandler
    {
        get
        {
            return _successHandler;
        }
    }

    public NetListener ErrorHandler
    {
        get
        {
            return _errorHandler;
        }
    }

    /// <summary>
    /// Writable, unlike data, so the result can be set after the request object is built. It starts
    /// as null, and IsError starts as false.
    /// </summary>
    public object response
    {
        set
        {
            _response = value;
        }
        get
        {
            return _response;
        }
    }

    public object data
    {
        get
        {
            return _data;
        }
    }

    public bool IsError
    {
        set
        {
            _isError = value;
        }
        get
        {
            return _isError;
        }
    }
}
