// Stands in for Unity's WWW and WWWForm: HTTP through HttpClient, every http(s) URL sent to HUB_HTTP_BASE.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient client = new HttpClient();
        readonly Task task;

        public byte[] bytes { get; private set; } = new byte[0];
        public string error { get; private set; }
        public bool isDone => task.IsCompleted;
        public int size => bytes.Length;
        public override bool keepWaiting => !isDone;

        public Texture2D texture
        {
            get
            {
                Texture2D t = new Texture2D(2, 2);
                t.LoadImage(bytes);
                return t;
            }
        }

        public WWW(string url) : this(url, (byte[])null)
        {
        }

        public WWW(string url, byte[] postData)
        {
            task = Fetch(url, postData);
            EngineHost.requests.Add(this);
        }

        async Task Fetch(string address, byte[] postData)
        {
            try
            {
                Uri uri = new Uri(address);
                if (uri.IsFile)
                {
                    bytes = File.ReadAllBytes(uri.LocalPath);
                    return;
                }
                Uri hub = new Uri(EngineHost.Setting("HUB_HTTP_BASE", "http://127.0.0.1:8080"));
                Uri target = new UriBuilder(uri) { Scheme = hub.Scheme, Host = hub.Host, Port = hub.Port }.Uri;
                HttpResponseMessage response;
                if (postData == null)
                    response = await client.GetAsync(target);
                else
                {
                    ByteArrayContent content = new ByteArrayContent(postData);
                    content.Headers.ContentType = new MediaTypeHeaderValue("application/x-www-form-urlencoded");
                    response = await client.PostAsync(target, content);
                }
                bytes = await response.Content.ReadAsByteArrayAsync();
                if (!response.IsSuccessStatusCode)
                    error = (int)response.StatusCode + " " + response.ReasonPhrase;
            }
            catch (Exception e)
            {
                error = e.Message;
            }
        }

        internal void Wait()
        {
            task.Wait();
        }

        // releases the downloaded bytes
        public void Dispose()
        {
            // This does not stop the request, so a fetch still running can set bytes again;
            // Unity's Dispose aborts it.
            bytes = new byte[0];
        }
    }

    public class WWWForm
    {
        readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value)
        {
            fields.Add(new KeyValuePair<string, string>(fieldName, value));
        }

        public byte[] data => Encoding.UTF8.GetBytes(string.Join("&", fields.Select(f => Uri.EscapeDataString(f.Key) + "=" + Uri.EscapeDataString(f.Value))));
    }
}
