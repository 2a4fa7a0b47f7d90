// Stand-in for Unity's UnityEngine.Networking web requests (not Unity's code): real HTTP through HttpClient. A request
// takes its response headers inside SendWebRequest; the body then goes to the download handler one full buffer a
// frame, so runs repeat frame for frame and a script sees the download's progress.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        public const string kHttpVerbGET = "GET";
        public const string kHttpVerbHEAD = "HEAD";

        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

        readonly Dictionary<string, string> requestHeaders = new Dictionary<string, string>();
        readonly Dictionary<string, string> responseHeaders = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        readonly string url;
        readonly string method;

        public DownloadHandler downloadHandler { get; set; }
        public bool disposeDownloadHandlerOnDispose { get; set; } = true;
        public bool isDone { get; private set; }

        HttpResponseMessage response;
        Stream body;
        long length;
        long received;
        UnityWebRequestAsyncOperation operation;

        /// <summary>The part of the response body received so far; 1 once the request is done.</summary>
        public float downloadProgress => isDone ? 1 : length > 0 ? (float)received / length : 0;

        public UnityWebRequest(string url, string method)
        {
            this.url = url;
            this.method = method;
        }

        public void SetRequestHeader(string name, string value) => requestHeaders[name] = value;

        /// <summary>A header of the response, or null before the response or without the header.</summary>
        public string GetResponseHeader(string name) => responseHeaders.TryGetValue(name, out string v) ? v : null;

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            operation = new UnityWebRequestAsyncOperation();
            try
            {
                var message = new HttpRequestMessage(new HttpMethod(method), url);
                foreach (KeyValuePair<string, string> h in requestHeaders)
                {
                    message.Headers.TryAddWithoutValidation(h.Key, h.Value);
                }
                response = client.Send(message, HttpCompletionOption.ResponseHeadersRead);
                foreach (var h in response.Headers) responseHeaders[h.Key] = string.Join(", ", h.Value);
                foreach (var h in response.Content.Headers) responseHeaders[h.Key] = string.Join(", ", h.Value);
                if (downloadHandler != null)
                {
                    length = response.Content.Headers.ContentLength ?? 0;
                    body = response.Content.ReadAsStream();
                    Host.Schedule(Time.time, ReceiveBuffer);
                    return operation;
                }
            }
            catch (Exception ex) when (ex is HttpRequestException || ex is IOException || ex is OperationCanceledException)
            {
                // A failed request ends without headers or body, as when the server can't be reached.
            }
            Finish();
            return operation;
        }

        /// <summary>Hands the next buffer of the body to the download handler; a part buffer is the body's end.</summary>
        void ReceiveBuffer()
        {
            try
            {
                byte[] buffer = downloadHandler.Buffer;
                int n = body.ReadAtLeast(buffer, buffer.Length, false);
                if (n > 0) downloadHandler.Receive(buffer, n);
                received += n;
                if (n == buffer.Length)
                {
                    Host.Schedule(Time.time, ReceiveBuffer);
                    return;
                }
                downloadHandler.Complete();
            }
            catch (Exception ex) when (ex is IOException || ex is OperationCanceledException)
            {
                // A broken body ends the request with what came.
            }
            Finish();
        }

        void Finish()
        {
            body?.Dispose();
            response?.Dispose();
            isDone = true;
            operation.Complete();
        }

        public void Dispose()
        {
            if (disposeDownloadHandlerOnDispose) downloadHandler?.Dispose();
        }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
    }

    /// <summary>Takes the body of a response; the script handlers get it through ReceiveData.</summary>
    public class DownloadHandler : IDisposable
    {
        internal byte[] Buffer = new byte[16384];

        protected virtual bool ReceiveData(byte[] data, int dataLength) => true;
        protected virtual void CompleteContent() { }
        public virtual void Dispose() { }

        internal void Receive(byte[] data, int length) => ReceiveData(data, length);
        internal void Complete() => CompleteContent();
    }

    public class DownloadHandlerScript : DownloadHandler
    {
        /// <summary>The body comes to ReceiveData in chunks of this buffer.</summary>
        public DownloadHandlerScript(byte[] preallocatedBuffer)
        {
            Buffer = preallocatedBuffer;
        }
    }
}
