/*
 * Sends the game's HTTP traffic through Unity coroutines and hands every finished request to a
 * caller callback. Each result is a WebResponse built from an error flag, status code, operation
 * state and body bytes. Send posts to urlAPI, which stays "no_url" until set, adds version, token
 * and method headers, and reads the operation state from a response header. SendGet and GetBytes
 * make plain requests and always pass -1 as the state. DownloadFile drives a resumable
 * DownloadManager, retries failures after a second, then reads and deletes the finished file. Ping
 * checks and progress reporting use the PingController and AsyncContainerController fetched from
 * this GameObject in Awake.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using JaltaBex.Client;
using JaltaBex.Shared.Bl.Versions;
using ribit.Utils;
using UnityEngine;
using UnityEngine.Networking;

public class NetController : MonoBehaviour
{
    /// <summary>
    /// Request header that carries the token stored by SetToken. Send adds it only when the token
    /// is non-empty.
    /// </summary>
    private const string AUTH_KEY = "x-JaltaBex-auth";
    private const string CLIENT_VERSION = "client-version";
    /// <summary>
    /// Response header whose integer value becomes the operation state of a Send.
    /// </summary>
    private const string RESPONSE_HEADER_KEY = "x-JaltaBex-os";

    private string _token;
    private PingController _pingController;
    private AsyncContainerController _asyncContainer;
    /// <summary>
    /// Number of WaitAutoCheckInternet waits still running. It goes up when a wait starts and down
    /// just before that wait's handler runs.
    /// </summary>
    private int _count;
    
    /// <summary>
    /// Delay in seconds before WaitAutoCheckInternet calls its handler. WaitForSeconds uses scaled
    /// time, so Time.timeScale stretches or shrinks it.
    /// </summary>
    public float AutoCheckInternetTime = 10;

    // A setting: the start points it at this machine.
    public static string UrlDefaultSetting = "https://entrypoint-host.example/api/entrypoint";
    /// <summary>
    /// Copied from the static setting when the instance is created, so later changes to
    /// UrlDefaultSetting do not reach an existing controller.
    /// </summary>
    private string _urlDefault = UrlDefaultSetting;
    public string urlDefault => _urlDefault;
    
    /// <summary>
    /// The only endpoint Send ever posts to. It is assigned from outside through urlAPI; if it was
    /// never set, requests go to the literal placeholder.
    /// </summary>
    private string _urlAPI = "no_url";

    public string urlAPI
    {
        get { return _urlAPI; }
        set { _urlAPI = value; }
    }
    
    /// <summary>
    /// The running download is kept so that a new DownloadFile call can stop it. Retries also go
    /// through DownloadFile and replace it.
    /// </summary>
    private Coroutine _downloadFileCoroutine; 

    
    private void Awake()
    {
        // Both components must sit on the same GameObject. Otherwise GetComponent returns null and
        // later ping checks or progress reporting throw NullReferenceException.
        _pingController = GetComponent<PingController>();
        _asyncContainer = GetComponent<AsyncContainerController>();
    }

    public void WaitAutoCheckInternet(Action handler)
    {
        StartCoroutine(WaitAutoCheckInternetEnumerator(handler));
    }

    IEnumerator WaitAutoCheckInternetEnumerator(Action handler)
    {
        _count++;
        yield return new WaitForSeconds(AutoCheckInternetTime);
        _count--;
        handler();
    }
    

    public void SetToken(string token)
    {
        _token = token;
    }

    /// <summary>
    /// Passes the handler to PingController, which reports a round-trip time, or positive infinity
    /// when the device is unreachable or the ping times out.
    /// </summary>
    public void CheckInternetConnection(PingListener completeHandler)
    {
        _pingController.Check(completeHandler);
    }

    public Coroutine GetBytes<TData>(string url, Action<WebResponse, TData> completeHandler, Action<float> progressHandler, TData data)
    {
        // Backslashes become forward slashes before the request is built, e.g. "files\\a.bin"
        // becomes "files/a.bin".
        url = url.Replace("\\", "/");
        return StartCoroutine(GetBytesEnumerator(url, completeHandler, progressHandler, data));
    }

    private IEnumerator GetBytesEnumerator<TData>(string url, Action<WebResponse, TData> completeHandler, Action<float> progressHandler, TData data)
    {
        // The single-argument UnityWebRequest constructor uses GET. The buffer handler keeps the
        // whole body in memory so that it can be read through downloadHandler.data.
        var request = new UnityWebRequest(url);
        request.downloadHandler = new DownloadHandlerBuffer();

        var sendAsynchOperation = request.Send();
        if (progressHandler != null)
        {
            // AsyncContainerController drives progress callbacks from the send operation, and only
            // when a progress handler is given.
            _asyncContainer.AddOperation(sendAsynchOperation, progressHandler);
        }
        yield return sendAsynchOperation;

        bool isError = true;
        int statusCode = (int)request.responseCode;
        byte[] responseData = null;

        // Only transport failures set the error flag. An HTTP error status such as 404 still
        // counts as success: its body is returned and its code stays in statusCode for the caller.
        if (request.isNetworkError)
        {
            Debug.LogWarning("<=! \n" + request.error + " code: " + (HttpStatusCode)request.responseCode);
            isError = true;
        }
        else
        {
            isError = false;
            responseData = request.downloadHandler.data;
        }

        // The request is disposed before the callback, so the handler gets only the byte array
        // taken above.
        request.Dispose();
        WebResponse webResponse = new WebResponse(isError, statusCode, -1, responseData);
        completeHandler(webResponse, data);
    }
    
    public void DownloadFile(string url, string destination, string fileName, Action<byte[]> onComplete, Action<float, string> onProgressChange = null)
    {
        // Starting a new download cancels the coroutine of the previous one.
        if (_downloadFileCoroutine != null)
        {
            StopCoroutine(_downloadFileCoroutine);
        }

        _downloadFileCoroutine = StartCoroutine(DownloadFileInternal(url, destination, fileName, onComplete, onProgressChange));
    }

    private IEnumerator DownloadFileInternal(string url, string destination, string fileName, Action<byte[]> onComplete, Action<float, string> onProgressChange = null)
    {
        // A new DownloadManager is created for each attempt, and its progress is polled once per
        // frame.
        DownloadManager downloadManager = new DownloadManager();
        downloadManager.DownloadFileAsync(url, destination, DownloadMode.Resumable, fileName, true);
        float progress = 0;
        do
        {
            progress = downloadManager.GetCurrentProgress();
            // GetCurrentProgress reports 0 to 100, which is passed on as 0 to 1 together with a
            // formatted speed, e.g. 45 becomes 0.45. A progress of zero is not reported.
            if (onProgressChange != null && progress > 0)
            {
                onProgressChange.Invoke(progress / 100, downloadManager.GetDownloadSpeedStringFormated());
            }

            // An error during the transfer ends this attempt and schedules a full restart through
            // DownloadFile after one second. There is no limit on retries.
            if (downloadManager.IsDownloadError)
            {
                StartCoroutine(RetryDownloadFile(url, destination, fileName, onComplete, onProgressChange));
                yield break;
            }

            yield return null;
        } while (progress < 100);

        // The error flag is checked again once progress reaches 100, which covers an error raised
        // on the last polled frame.
        if (downloadManager.IsDownloadError)
        {
            StartCoroutine(RetryDownloadFile(url, destination, fileName, onComplete, onProgressChange));
            yield break;
        }

        // The file is read only after IsDownloadComplete is set, which may be some frames after
        // progress reached 100.
        while (!downloadManager.IsDownloadComplete)
        {
            yield return null;
        }
        // Destination and file name are joined with a forward slash, e.g. "cache" and "a.bin" give
        // "cache/a.bin".
        ReadFile(destination + "/" + fileName, onComplete);
    }
    
    private IEnumerator RetryDownloadFile(string url, string destination, string fileName, Action<byte[]> onComplete, Action<float, string> onProgressChange = null)
    {
        yield return new WaitForSeconds(1);
        // Restarts through DownloadFile, so the new attempt replaces _downloadFileCoroutine and
        // can be cancelled like the first one.
        DownloadFile(url, destination, fileName, onComplete, onProgressChange);
    }

    private void ReadFile(string path, Action<byte[]> onComplete)
    {
        // A read failure, such as the file still being locked, retries every second with no limit;
        // a missing file is logged and not retried.
        byte[] contentFile;
        try
        {
            contentFile = File.ReadAllBytes(path);
        }
        catch (Exception e) when (e is FileNotFoundException || e is DirectoryNotFoundException)
        {
            Debug.LogException(e);
            return;
        }
        catch (Exception e)
        {
            Debug.LogWarning(e);
            StartCoroutine(RetryReadFile(path, onComplete));
            return;
        }

        try
        {
            if (onComplete != null) onComplete(contentFile);
        }
        finally
        {
            // The file is deleted whether onComplete returns or throws, so the bytes handed to it
            // are the only copy left.
            File.Delete(path);
        }
    }

    private IEnumerator RetryReadFile(string path, Action<byte[]> onComplete)
    {
        yield return new WaitForSeconds(1);
        ReadFile(path, onComplete);
    }

    public Coroutine SendGet<TData>(string url, Action<WebResponse, TData> completeHandler, TData data)
    {
        return StartCoroutine(SendGetEnumerator(url, completeHandler, data));
    }

    private IEnumerator SendGetEnumerator<TData>(string url, Action<WebResponse, TData> completeHandler, TData data)
    {
        // Unlike Send, this uses the given URL directly and adds no client-version, token or
        // method headers.
        var request = new UnityWebRequest(url, "GET");
        request.downloadHandler = new DownloadHandlerBuffer();

        yield return request.Send();

        bool isError = true;
        int statusCode = (int)request.responseCode;
        int operationState = -1;
        byte[] responseData = null;

        // As in GetBytes, only network errors mark the response as failed. The warning is stamped
        // with the game timer's current time.
        if (request.isNetworkError)
        {
            Debug.LogWarning("<=! (" + GameManager.Instance.gameTimer.currentDateTime.ToLongTimeString() + ")\n" + "error: " + request.error + " code: " + (HttpStatusCode)request.responseCode); 
        }
        else
        {
            isError = false;
            responseData = request.downloadHandler.data;
        }
            
        request.Dispose();
        WebResponse webResponse = new WebResponse(isError, statusCode, operationState, responseData);
        completeHandler(webResponse, data);
    }

    public Coroutine Send<TData>(WebRequest webRequest, Action<WebResponse, TData> completeHandler, TData data)
    {
        return StartCoroutine(SendEnumerator(webRequest, completeHandler, data));
    }

    private IEnumerator SendEnumerator<TData>(WebRequest webRequest, Action<WebResponse, TData> completeHandler, TData data)
    {
        // Every call posts to the same urlAPI endpoint. The logical method travels in the
        // JaltaBex-method header, not in the URL.
        var request = new UnityWebRequest(_urlAPI, "POST");

        string method = webRequest.method;
        
        var headers = new Dictionary<string, string>();
        // Each header is added only when its value is non-empty, so a request made before SetToken
        // goes out without the auth header.
        string version = VersionManager.ClientVersion.ToString();
        if (!string.IsNullOrEmpty(version))
        {
            headers.Add(CLIENT_VERSION, version);
        }

        if (!string.IsNullOrEmpty(_token))
        {
            headers.Add(AUTH_KEY, _token);
        }

        if (!string.IsNullOrEmpty(method))
        {
            headers.Add("JaltaBex-method", method);
        }

        string headersString = string.Empty;
        foreach (var header in headers)
        {
            request.SetRequestHeader(header.Key, header.Value);
            headersString += " {" + header.Key + ": " + header.Value + "}";
        }

        string requestData = webRequest.requestData;
        
        // The body is the request's text, encoded as UTF-8 and labelled form-urlencoded.
        // requestData must not be null, because Encoding.GetBytes throws on null.
        byte[] bytes = Encoding.UTF8.GetBytes(requestData);
        var uploadHandler = new UploadHandlerRaw(bytes);
        uploadHandler.contentType = "application/x-www-form-urlencoded";
        request.uploadHandler = uploadHandler;

        request.downloadHandler = new DownloadHandlerBuffer();

        yield return request.SendWebRequest();

        bool isError = true;
        int statusCode = (int)request.responseCode;
        int operationState = -1;
        byte[] responseData = null;

        if (request.isNetworkError)
        {
            Debug.LogWarning("<=! (" + GameManager.Instance.gameTimer.currentDateTime.ToLongTimeString() + ")\n" + "error: " + request.error + " |code: " + (HttpStatusCode)request.responseCode); 
        }
        else
        {
            // A response without a valid x-JaltaBex-os header is treated as an error even when the
            // HTTP request succeeded.
            operationState = getOperationState(request);
            if (operationState < 0)
            {
                isError = true;
                Debug.LogWarning("<=! (" + GameManager.Instance.gameTimer.currentDateTime.ToLongTimeString() + ")\n" + " |code: " + (HttpStatusCode)request.responseCode);
            }
            else
            {
                isError = false;
                responseData = request.downloadHandler.data;
            }
        }

        request.Dispose();
        WebResponse webResponse = new WebResponse(isError, statusCode, operationState, responseData);
        completeHandler(webResponse, data);
    }

    /// <summary>
    /// Returns the header's integer value, e.g. "2" gives 2. When the header is missing it returns
    /// -1 and logs the request details.
    /// </summary>
    private int getOperationState(UnityWebRequest request)
    {
        int result = -1;

        if (request.GetResponseHeaders() != null &&
            request.GetResponseHeaders().ContainsKey(RESPONSE_HEADER_KEY))
        {
            // A header value that is not an integer makes int.Parse throw. That ends the coroutine
            // before completeHandler runs.
            result = int.Parse(request.GetResponseHeaders()[RESPONSE_HEADER_KEY]);
        }
        else
        {
            Debug.LogError("No header x-JaltaBex-os");
            Debug.LogError("isError:" + request.isNetworkError);
            Debug.LogError("error:" + request.error);
            Debug.LogError("request body:" + request.downloadHandler.text);
        }
        return result;
    }
}
