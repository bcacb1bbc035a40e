using UnityEngine.Networking;

public class WebResponse
{
	private bool _isError;                  //!< is operation completed with network error
	private int _statusCode;                //!< is a HTTP status code received in response including 200 (Operation Complete)
	/// <summary>
	/// Kept as a raw int. NetResponse unboxes it into its operation-state enum.
	/// </summary>
	private int _operationState;            //!< is an operation result achieved including erroneous (e.g. UsernameAlreadyExists)
	/// <summary>
	/// Raw bytes. NetResponse decodes them as UTF-8 only when isError is false.
	/// </summary>
	private byte[] _responseData;           //!< is raw response from server with no special handling

	public WebResponse (bool isError, 
		int statusCode, 
		int operationState, 
		byte[] responseData)
	{
		_isError = isError;
		_statusCode = statusCode;
		_operationState = operationState;
		_responseData = responseData;
	}

	public bool IsError {
		get{ return _isError; }
	}

	public int StatusCode {
		get{ return _statusCode; }
	}

	public int OperationState {
		get{ return _operationState; }
	}

	public byte[] ResponseData {
		get{ return _responseData; }
	}
}
