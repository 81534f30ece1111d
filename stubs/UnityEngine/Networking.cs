// Stand-in for the Unity engine's web requests (UnityEngine.Networking and WWW). There is no
// network here: a request finishes at once with an error, and nothing is downloaded.
using System;

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        public byte[] data { get { return null; } }
        public string text { get { return null; } }
    }

    public class DownloadHandlerAudioClip : DownloadHandler
    {
        public AudioClip audioClip { get { return null; } }
    }

    public class UnityWebRequest : IDisposable
    {
        public DownloadHandler downloadHandler { get; protected set; } = new DownloadHandler();
        public bool isDone { get; private set; }
        public string error { get; private set; }

        public static UnityWebRequest Get(string uri) { return new UnityWebRequest(); }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            isDone = true;
            error = "Cannot connect to destination host";
            return new UnityWebRequestAsyncOperation { isDone = true };
        }

        public void Dispose() { }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation { }

    public static class UnityWebRequestMultimedia
    {
        public static UnityWebRequest GetAudioClip(string uri, AudioType audioType)
        {
            var request = new UnityWebRequest();
            typeof(UnityWebRequest).GetProperty("downloadHandler").SetValue(request, new DownloadHandlerAudioClip());
            return request;
        }
    }
}

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction
    {
        public WWW(string url) { }
        /// <summary>
        /// keepWaiting is false from the start, so a yield on this never waits, and the url is
        /// ignored; Unity's WWW keeps waiting until the request ends.
        /// </summary>
        public override bool keepWaiting { get { return false; } }
        public string error { get { return "Cannot connect to destination host"; } }
        public string text { get { return ""; } }
        public static string EscapeURL(string s) { return Uri.EscapeDataString(s); }
    }
}
