// Stand-in for the Unity engine: UnityWebRequest over real HTTP. SendWebRequest finishes the request
// before it returns, so runs are repeatable; a coroutine that yields it resumes on the next frame.
using System;
using System.Net.Http;
using System.Text;

namespace UnityEngine.Networking
{
    public class UnityWebRequestAsyncOperation : AsyncOperation { }

    public class DownloadHandler
    {
        public byte[] data { get; internal set; }
        public string text { get { return data == null ? null : Encoding.UTF8.GetString(data); } }
        internal virtual void Received(byte[] bytes) { data = bytes; }
    }

    public class DownloadHandlerTexture : DownloadHandler
    {
        Texture2D texture;

        internal override void Received(byte[] bytes)
        {
            base.Received(bytes);
            texture = new Texture2D(2, 2);
            if (!texture.LoadImage(bytes)) texture = null;
        }

        public static Texture2D GetContent(UnityWebRequest www)
        {
            DownloadHandlerTexture handler = www.downloadHandler as DownloadHandlerTexture;
            return handler == null ? null : handler.texture;
        }
    }

    public class UnityWebRequest : IDisposable
    {
        /// <summary>
        /// Every request here times out after 10 seconds, whereas Unity's UnityWebRequest.timeout
        /// defaults to 0, meaning no timeout.
        /// </summary>
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

        public string url;
        public string method;
        public DownloadHandler downloadHandler = new DownloadHandler();
        string body;

        public bool isDone { get; private set; }
        public bool isNetworkError { get; private set; }
        public bool isHttpError { get { return responseCode >= 400; } }
        public long responseCode { get; private set; }
        public string error { get; private set; }

        public static UnityWebRequest Get(string uri) { return new UnityWebRequest { url = uri, method = "GET" }; }

        /// <summary>Sends postData as the form body (application/x-www-form-urlencoded).</summary>
        public static UnityWebRequest Post(string uri, string postData)
        {
            // postData is sent exactly as given, whereas Unity URL-escapes the string before
            // sending it.
            return new UnityWebRequest { url = uri, method = "POST", body = postData };
        }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            try
            {
                HttpRequestMessage request = new HttpRequestMessage(new HttpMethod(method), url);
                if (body != null) request.Content = new StringContent(body, Encoding.UTF8, "application/x-www-form-urlencoded");
                using (HttpResponseMessage response = client.Send(request))
                {
                    responseCode = (long)response.StatusCode;
                    downloadHandler.Received(response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult());
                    if (isHttpError) error = "HTTP/1.1 " + responseCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e) when (e is HttpRequestException || e is System.Threading.Tasks.TaskCanceledException || e is InvalidOperationException || e is UriFormatException)
            {
                isNetworkError = true;
                error = e.Message;
            }
            isDone = true;
            return new UnityWebRequestAsyncOperation { isDone = true };
        }

        public void Dispose() { }
    }

    public static class UnityWebRequestTexture
    {
        public static UnityWebRequest GetTexture(string uri)
        {
            UnityWebRequest www = UnityWebRequest.Get(uri);
            www.downloadHandler = new DownloadHandlerTexture();
            return www;
        }
    }
}
