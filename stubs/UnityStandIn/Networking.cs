// Stand-in for Unity's UnityEngine.Networking web requests (not Unity's code): real HTTP through HttpClient. A request
// runs to its end inside SendWebRequest, so its operation is done when the call returns and runs repeat frame for
// frame; the body goes to the download handler in chunks of its buffer.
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

        /// <summary>0 before the request is sent, 1 once it is done.</summary>
        public float downloadProgress => isDone ? 1 : 0;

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
            var op = new UnityWebRequestAsyncOperation();
            try
            {
                var message = new HttpRequestMessage(new HttpMethod(method), url);
                foreach (KeyValuePair<string, string> h in requestHeaders)
                {
                    message.Headers.TryAddWithoutValidation(h.Key, h.Value);
                }
                using (HttpResponseMessage response = client.Send(message, HttpCompletionOption.ResponseHeadersRead))
                {
                    foreach (var h in response.Headers) responseHeaders[h.Key] = string.Join(", ", h.Value);
                    foreach (var h in response.Content.Headers) responseHeaders[h.Key] = string.Join(", ", h.Value);
                    if (downloadHandler != null)
                    {
                        using (Stream body = response.Content.ReadAsStream())
                        {
                            byte[] buffer = downloadHandler.Buffer;
                            int n;
                            while ((n = body.Read(buffer, 0, buffer.Length)) > 0)
                            {
                                downloadHandler.Receive(buffer, n);
                            }
                        }
                        downloadHandler.Complete();
                    }
                }
            }
            catch (Exception ex) when (ex is HttpRequestException || ex is IOException || ex is OperationCanceledException)
            {
                // A failed request ends without headers or body, as when the server can't be reached.
            }
            isDone = true;
            op.Complete();
            return op;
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
