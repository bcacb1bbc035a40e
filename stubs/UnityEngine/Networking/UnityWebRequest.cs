// Stand-in for UnityEngine.Networking's UnityWebRequest (outside code, not rebuilt): real HTTP over
// HttpClient, finished in the frame loop without blocking; file:// URLs read the file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        static readonly HttpClient client = new HttpClient(new SocketsHttpHandler { AllowAutoRedirect = true }) { Timeout = System.Threading.Timeout.InfiniteTimeSpan };

        readonly Dictionary<string, string> requestHeaders = new Dictionary<string, string>();
        Dictionary<string, string> responseHeaders;
        UnityWebRequestAsyncOperation operation;
        CancellationTokenSource cancel;

        readonly string url;
        readonly string method;
        /// <summary>
        /// A private field here, while Unity's request has a public read-only isDone property; it
        /// turns true only when Finish runs.
        /// </summary>
        bool isDone;

        public UnityWebRequest(string url) : this(url, "GET") { }
        public UnityWebRequest(string url, string method) { this.url = url; this.method = method; }

        public DownloadHandler downloadHandler { get; set; }
        public UploadHandler uploadHandler { get; set; }
        public long responseCode { get; private set; }
        public string error { get; private set; }
        public bool isNetworkError { get; private set; }

        public void SetRequestHeader(string name, string value) => requestHeaders[name] = value;

        // Header names match in any case.
        public Dictionary<string, string> GetResponseHeaders() => responseHeaders;

        public AsyncOperation Send() => SendWebRequest();

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            if (operation != null) throw new InvalidOperationException("UnityWebRequest has already been sent; its request cannot be sent again.");
            operation = new UnityWebRequestAsyncOperation(this);
            cancel = new CancellationTokenSource();
            Interlocked.Increment(ref EngineLoop.ioInFlight);
            operation.task = Task.Run(() => Run(cancel.Token));
            EngineLoop.Track(operation);
            return operation;
        }

        // The result: status, headers and body, or the transport error.
        internal sealed class Result
        {
            internal long code;
            internal Dictionary<string, string> headers;
            internal byte[] body;
            internal string error;
        }

        async Task<Result> Run(CancellationToken token)
        {
            try
            {
                Uri uri;
                if (!Uri.TryCreate(url, UriKind.Absolute, out uri))
                    return new Result { error = "Cannot resolve destination host" };
                if (uri.IsFile)
                {
                    if (!File.Exists(uri.LocalPath)) return new Result { error = "Cannot connect to destination host" };
                    return new Result { code = 200, body = await File.ReadAllBytesAsync(uri.LocalPath, token), headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase) };
                }
                using var msg = new HttpRequestMessage(new HttpMethod(method ?? "GET"), uri);
                var body = uploadHandler?.data;
                if (body != null)
                {
                    msg.Content = new ByteArrayContent(body);
                    if (!string.IsNullOrEmpty(uploadHandler.contentType)) msg.Content.Headers.TryAddWithoutValidation("Content-Type", uploadHandler.contentType);
                }
                foreach (var h in requestHeaders)
                {
                    if (msg.Headers.TryAddWithoutValidation(h.Key, h.Value)) continue;
                    if (msg.Content == null) msg.Content = new ByteArrayContent(new byte[0]);
                    msg.Content.Headers.Remove(h.Key);
                    msg.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                }
                using var response = await client.SendAsync(msg, token);
                var headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                foreach (var h in response.Headers.Concat(response.Content.Headers))
                    headers[h.Key] = string.Join(", ", h.Value);
                var data = await response.Content.ReadAsByteArrayAsync(token);
                return new Result { code = (long)response.StatusCode, headers = headers, body = data };
            }
            catch (OperationCanceledException)
            {
                return new Result { error = "Request aborted" };
            }
            catch (Exception e)
            {
                // The message is the .NET exception's own text, not one of Unity's fixed error
                // strings such as Cannot connect to destination host.
                return new Result { error = e.InnerException?.Message ?? e.Message };
            }
        }

        internal void Finish(Result r)
        {
            Interlocked.Decrement(ref EngineLoop.ioInFlight);
            isDone = true;
            responseCode = r.code;
            responseHeaders = r.headers;
            if (r.error != null)
            {
                isNetworkError = true;
                error = r.error;
                return;
            }
            downloadHandler?.Receive(r.body);
            if (r.code >= 400) error = "HTTP/1.1 " + r.code + " " + ReasonOf(r.code);
        }

        static string ReasonOf(long code)
        {
            var s = ((System.Net.HttpStatusCode)(int)code).ToString();
            var sb = new StringBuilder();
            foreach (var ch in s)
            {
                if (char.IsUpper(ch) && sb.Length > 0) sb.Append(' ');
                sb.Append(ch);
            }
            return sb.ToString();
        }

        public void Dispose()
        {
            if (operation != null && !isDone) cancel?.Cancel();
            downloadHandler?.Dispose();
            uploadHandler?.Dispose();
        }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal Task<UnityWebRequest.Result> task;

        readonly UnityWebRequest webRequest;

        internal UnityWebRequestAsyncOperation(UnityWebRequest request) { webRequest = request; }

        internal override bool Poll()
        {
            if (!task.IsCompleted) return false;
            webRequest.Finish(task.Result);
            return true;
        }
    }

    public class DownloadHandler : IDisposable
    {
        byte[] received;
        internal virtual void Receive(byte[] data) => received = data;
        public byte[] data => received;
        public string text => received == null ? null : Encoding.UTF8.GetString(received);
        public virtual void Dispose() { }
    }

    public sealed class DownloadHandlerBuffer : DownloadHandler { }

    public class UploadHandler : IDisposable
    {
        internal byte[] body;
        public byte[] data => body;
        public string contentType { get; set; }
        public virtual void Dispose() { }
    }

    public sealed class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data)
        {
            body = data;
            contentType = "application/octet-stream";
        }
    }
}
