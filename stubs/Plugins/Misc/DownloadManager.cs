// Stand-in for the ribit.Utils download plug-in (DownloadManager, DownloadMode). Outside code, not rebuilt.
// Really downloads the URL (HTTP via HttpClient, or file://) on a background task and writes destination/fileName.
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace ribit.Utils
{
    public enum DownloadMode
    {
        Resumable
    }

    public class DownloadManager
    {
        private static readonly HttpClient s_Client = new HttpClient();

        private volatile bool _complete;
        private volatile bool _error;
        private long _received;
        private long _total = -1;
        private DateTime _started;

        public bool IsDownloadComplete { get { return _complete; } }
        public bool IsDownloadError { get { return _error; } }

        // 0..100.
        public float GetCurrentProgress()
        {
            if (_complete) return 100f;
            long total = _total;
            return total > 0 ? Math.Min(99.9f, 100f * _received / total) : 0f;
        }

        public string GetDownloadSpeedStringFormated()
        {
            double seconds = Math.Max((DateTime.UtcNow - _started).TotalSeconds, 0.001);
            double kb = _received / 1024.0 / seconds;
            return kb >= 1024 ? (kb / 1024).ToString("0.0") + " MB/s" : kb.ToString("0.0") + " KB/s";
        }

        // Resumable: bytes go to "<file>.download" first and a retry carries on from them; the finished file replaces the old one when overwrite is set.
        public void DownloadFileAsync(string url, string destination, DownloadMode mode, string fileName, bool overwrite)
        {
            _started = DateTime.UtcNow;
            string path = Path.Combine(destination, fileName);
            string part = path + ".download";
            // Network work in flight keeps frames to real time, as the engine's own requests do.
            int io = UnityEngine.EngineLoop.BeginIo();
            Task.Run(async () =>
            {
                try
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(path));
                    var uri = new Uri(url);
                    if (uri.IsFile)
                    {
                        _total = new FileInfo(uri.LocalPath).Length;
                        File.Copy(uri.LocalPath, part, true);
                        _received = _total;
                    }
                    else
                    {
                        long have = File.Exists(part) ? new FileInfo(part).Length : 0;
                        var request = new HttpRequestMessage(HttpMethod.Get, uri);
                        if (have > 0) request.Headers.Range = new System.Net.Http.Headers.RangeHeaderValue(have, null);
                        using (var response = await s_Client.SendAsync(request, HttpCompletionOption.ResponseHeadersRead))
                        {
                            response.EnsureSuccessStatusCode();
                            bool resumed = have > 0 && response.StatusCode == System.Net.HttpStatusCode.PartialContent;
                            if (!resumed) have = 0;
                            long? length = response.Content.Headers.ContentLength;
                            _total = length.HasValue ? have + length.Value : -1;
                            _received = have;
                            using (var input = await response.Content.ReadAsStreamAsync())
                            using (var output = new FileStream(part, resumed ? FileMode.Append : FileMode.Create))
                            {
                                var buffer = new byte[81920];
                                int read;
                                while ((read = await input.ReadAsync(buffer, 0, buffer.Length)) > 0)
                                {
                                    output.Write(buffer, 0, read);
                                    _received += read;
                                }
                            }
                        }
                    }
                    if (File.Exists(path))
                    {
                        if (!overwrite) { File.Delete(part); _complete = true; return; }
                        File.Delete(path);
                    }
                    File.Move(part, path);
                    _complete = true;
                }
                catch (Exception)
                {
                    _error = true;
                }
                finally
                {
                    UnityEngine.EngineLoop.EndIo(io);
                }
            });
        }
    }
}
