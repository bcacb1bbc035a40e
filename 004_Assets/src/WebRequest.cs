/*
 * Holds an HTTP method and a request body string. The JSON variant builds the body by serializing
 * any object with Json.NET default settings before passing it to the base constructor.
 */
using UnityEngine;
using UnityEngine.Networking;
using Newtonsoft.Json;

public class WebRequest
{
    private string _method;           //!< is a HTTP method to send
    private string _requestData;      //!< is a body of the request

    public WebRequest (string method, string requestData)
    {
        _method = method;
        _requestData = requestData;
	}

	public string method{
        get { return _method; }
	}

    public string requestData{
		get{ return _requestData; }
	}
}

public class JsonWebRequest : WebRequest
{
    public JsonWebRequest(string method, object requestData)
		: base(method, JsonConvert.SerializeObject(requestData))
	{
        
    }
}
