/*
 * Downloads a URL into a local file over HTTP and reports progress and completion through events.
 * When appending, it resumes from the file's current length by sending a Range header. A 416 reply
 * counts as the file already being complete. If the server ignores the range and sends the whole
 * body, the bytes already on disk are read and thrown away before writing resumes. Progress counts
 * bytes from the start of the file, including those that were there before.
 */
using System;
using System.IO;
using System.Net;

namespace JaltaBex.Shared.Bl.Tools
{
    public class OnProgressChangedEventArgs : EventArgs
    {
        public long Downloaded { get; set; }

        public long Total { get; set; }
    }
    public class FileDownloader
    {
        private readonly string _fileUrl;
        private readonly string _destinationFile;
        private readonly bool _append;
        private readonly int _partSize;

        /// <summary>
        /// partSize is the read buffer size in bytes, so it is also the most bytes written between
        /// two progress events.
        /// </summary>
        public FileDownloader(string fileUrl, string destinationFile, bool append = true, int partSize = 1024)
        {
            if (fileUrl == null) throw new ArgumentNullException("fileUrl");
            if (destinationFile == null) throw new ArgumentNullException("destinationFile");

            _fileUrl = fileUrl;
            _destinationFile = destinationFile;
            _append = append;
            _partSize = partSize;
        }

        public event EventHandler OnDownloadComplete;
        public event EventHandler<OnProgressChangedEventArgs> OnProgressChanged;

        public void Download()
        {
            // Without append, or when the file is missing, the file is created or truncated, so
            // the download starts from byte zero.
            FileMode workMode = _append && File.Exists(_destinationFile) ? FileMode.Append : FileMode.Create;
            using (var file = new FileStream(_destinationFile, workMode, FileAccess.Write, FileShare.None))
            {
                // Append mode opens the stream at the end, so Position equals the existing length.
                long position = file.Position;

                var request = (HttpWebRequest) WebRequest.Create(_fileUrl);
                if( position > 0 )
                    request.AddRange( (int)position );
                WebResponse rangedResponse = GetResponseUnlessSatisfied(request);
                if (rangedResponse == null)
                {
                    OnDownloadComplete?.Invoke( this, EventArgs.Empty );
                    return;
                }
                using (var response = rangedResponse)
                {
                    using (var stream = response.GetResponseStream())
                    {
                        // ContentLength is the remaining range size, or the full size when the range is ignored,
                        // so this gives the full size; it is -1 when the server omits it.
                        long skip = position > 0 && (response as HttpWebResponse)?.StatusCode == HttpStatusCode.OK ? position : 0;
                        long totalSize = position - skip + response.ContentLength;

                        // A known total already reached means nothing is left to write, so only
                        // the completion event fires.
                        if (response.ContentLength >= 0 && position >= totalSize )
                        {
                            OnDownloadComplete?.Invoke( this, EventArgs.Empty );
                            return;
                        }

                        int readCount;
                        var buffer = new byte[_partSize];

                        // The server sent the whole body, so the bytes already in the file are read past.
                        while ( skip > 0 && ( readCount = stream.Read(buffer, 0, (int)Math.Min(skip, _partSize))) > 0 )
                            skip -= readCount;

                        while ( ( readCount = stream.Read(buffer, 0, _partSize)) > 0 )
                        {
                            file.Write(buffer, 0, readCount);
                            position += readCount;
                            // Downloaded is the file length after this write. For example,
                            // resuming at 1000 and reading 1024 reports 2024.
                            OnProgressChanged?.Invoke( this, new OnProgressChangedEventArgs { Downloaded = position, Total = totalSize } );
                        }

                        OnDownloadComplete?.Invoke( this, EventArgs.Empty );
                    }
                }
            }
        }

        /// <summary>
        /// Returns null only for a 416 reply, after closing that reply's response. Any other
        /// failure propagates to the caller.
        /// </summary>
        private static WebResponse GetResponseUnlessSatisfied(HttpWebRequest request)
        {
            try
            {
                return request.GetResponse();
            }
            catch (WebException e) when ((e.Response as HttpWebResponse)?.StatusCode == HttpStatusCode.RequestedRangeNotSatisfiable)
            {
                e.Response.Close();
                return null;
            }
        }
    }
}
