// Stand-in for the Unity engine: UnityEngine.WWW (a real HTTP GET made at once; the setting GAME_SERVER, default http://127.0.0.1:8900, replaces scheme, host and port).
using System;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
    public class WWW
    {
        private static readonly HttpClient s_Client = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };

        private readonly string m_Url;
        private byte[] m_Bytes = new byte[0];
        private string m_Error;

        public WWW(string _url)
        {
            m_Url = _url;
            // never the address named in the code: the game server stand-in (default port 8900)
            string server = Environment.GetEnvironmentVariable("GAME_SERVER");
            if (string.IsNullOrEmpty(server))
            {
                server = "http://127.0.0.1:8900";
            }
            try
            {
                string target = server.TrimEnd('/') + new Uri(_url).PathAndQuery;
                using (HttpResponseMessage response = s_Client.GetAsync(target).GetAwaiter().GetResult())
                {
                    m_Bytes = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
                    if (!response.IsSuccessStatusCode)
                    {
                        m_Error = (int)response.StatusCode + " " + response.ReasonPhrase;
                    }
                }
            }
            catch (Exception e)
            {
                m_Error = e.Message;
            }
        }

        public bool isDone
        {
            // Always true, as the constructor blocks until the request ends; Unity's download runs
            // in the background.
            get { return true; }
        }

        public string error
        {
            get { return m_Error; }
        }

        public string text
        {
            get { return Encoding.UTF8.GetString(m_Bytes); }
        }

        public Texture2D texture
        {
            get
            {
                // Ignores the downloaded bytes, unlike Unity, which decodes them into an image.
                Texture2D tex = new Texture2D();
                tex.name = m_Url;
                return tex;
            }
        }
    }
}
