/*
 * Three holders pair a success callback with an error callback. One holds parameterless actions,
 * one has both callbacks take the same data type, and one gives each callback its own data type.
 */
using System;
public class HandlerContainer
{
    private System.Action _successHandler, _errorHandler;

    public HandlerContainer (System.Action success, System.Action error)
    {
        _successHandler = success;
        _errorHandler = error;
    }

    public System.Action SuccessHandler
    {
        get { return _successHandler; }
    }

    public System.Action ErrorHandler
    {
        get { return _errorHandler; }
    }
}

public class HandlerContainer<THandlerData>
{
    private System.Action<THandlerData> _success, _error;

    /// <summary>
    /// Both arguments are cast to Action&lt;THandlerData&gt;. A delegate of another type throws
    /// InvalidCastException here, while null is accepted and later skipped by the two invoke
    /// methods.
    /// </summary>
    public HandlerContainer (object success, object error)
    {
        _success = (System.Action<THandlerData>)success;
        _error = (System.Action<THandlerData>)error;
    }

    public void SuccessHandler (THandlerData data)
    {
        if (_success != null) {
            _success.Invoke (data);
        }
    }

    public void ErrorHandler (THandlerData data)
    {
        if (_error != null) {
            _error.Invoke (data);
        }
    }
}

public class HandlerContainer<TSuccessHandlerData, TErrorHandlerData>
{
    private System.Action<TSuccessHandlerData> _successHandler;
    private System.Action<TErrorHandlerData> _errorHandler;

    /// <summary>
    /// The arguments are cast as in the single-type variant, but the properties below return the
    /// stored delegates as they are, so callers must check them for null.
    /// </summary>
    public HandlerContainer (object success, object error)
    {
        _successHandler = (System.Action<TSuccessHandlerData>)success;
        _errorHandler = (System.Action<TErrorHandlerData>)error;
    }

    public System.Action<TSuccessHandlerData> SuccessHandler {
        get{ return _successHandler; }
    }

    public System.Action<TErrorHandlerData> ErrorHandler {
        get{ return _errorHandler; }
    }
}
