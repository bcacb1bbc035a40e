using System.Text;
using System.Net;
using Newtonsoft.Json;
using JaltaBex.Shared.Dto.Response;

public class NetResponse<TResponseData>
{
    protected bool _isError;                //!< is the request completed with network error no matter what OperationState
    protected HttpStatusCode _statusCode;   //!< is a HTTP status code

    private string _responseString;         //!< is a raw response string from server
    private TResponseData _responseData;    //!< is the result of operation achieved

    public NetResponse () {}

    public bool IsError {
        get{ return _isError; }
    }

    public HttpStatusCode StatusCode {
        get { return _statusCode; }
    }

    public string ResponseString {
        get{ return _responseString; }
    }

    public TResponseData ResponseData {
        get {
            // Parse data in lazy manner
            if(_responseData == null && _responseString != null){
                // Parsed on first read and cached. A null parse result is parsed again on every
                // read. After a network error the string stays null, so this returns the default.
                _responseData = JsonConvert.DeserializeObject<TResponseData>(_responseString);
            }
            return _responseData;
        }
    }

    public virtual void FromData (WebResponse data)
    {
        _isError = data.IsError;
        // Any int is accepted, including codes with no named HttpStatusCode member.
        _statusCode = (HttpStatusCode)data.StatusCode;
        if (!_isError) {
            // Only non-error bodies are decoded, and always as UTF-8.
            _responseString = Encoding.UTF8.GetString (data.ResponseData);
        }
    }

}

public class NetResponse<TOperationState, TResponseData> : NetResponse<TResponseData> where TOperationState : struct
{
    private TOperationState _operationState;    //!< is an operation result achieved including erroneous operation

    public NetResponse () {}

    public TOperationState OperationState {
        get{ return _operationState; }
    }

    public override void FromData (WebResponse data)
    {
        base.FromData (data);
        // C# cannot cast an int straight to a generic struct, so it goes through object. Unboxing
        // succeeds only when TOperationState is an enum whose underlying type is int. Any other
        // struct throws InvalidCastException.
        _operationState = (TOperationState)(object)(data.OperationState);
    }
        
}
