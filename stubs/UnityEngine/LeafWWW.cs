// Stand-in for UnityEngine.WWW as the project uses it: local files only (a plain path, "file:" or "file://"
// URL). The file is read at once; `yield return www` resumes on the next frame. A failed read sets error.
using System;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        readonly byte[] data;
        public string error { get; }
        public byte[] bytes => data ?? new byte[0];
        public string text => data == null ? "" : Encoding.UTF8.GetString(data);
        public override bool keepWaiting => false;

        public WWW(string url)
        {
            string path = url;
            if (path.StartsWith("file:", StringComparison.OrdinalIgnoreCase))
            {
                path = Uri.UnescapeDataString(path.Substring(5));
                if (path.StartsWith("///")) path = path.Substring(2);
                else if (path.StartsWith("//")) path = path.Substring(2);
            }
            else if (path.Contains("://")) { error = "Unsupported URL: " + url; return; }
            try { data = File.ReadAllBytes(path); }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is ArgumentException || e is NotSupportedException)
            { error = "Couldn't open file " + path; }
        }

        public void Dispose() { }
    }
}
