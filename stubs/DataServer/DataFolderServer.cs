// Stand-in for the game's data server: the web folder that the patcher reads with WWW (server list,
// game version, announcement, asset-bundle version, bundles). Serves the files of one folder over
// HTTP on 127.0.0.1; a missing file answers 404, which WWW reports as an error.
using System;
using System.IO;
using System.Net;
using System.Threading;

namespace DataServer
{
    public class DataFolderServer : IDisposable
    {
        readonly string root;
        readonly HttpListener listener = new HttpListener();
        Thread thread;

        public int Port { get; private set; }

        /// <summary>The address of the served folder, ending with '/'.</summary>
        public string BaseAddress { get { return "http://127.0.0.1:" + Port + "/"; } }

        public DataFolderServer(string folder, int port)
        {
            root = Path.GetFullPath(folder);
            Port = port;
            listener.Prefixes.Add(BaseAddress);
        }

        public void Start()
        {
            listener.Start();
            thread = new Thread(Serve) { IsBackground = true, Name = "DataServer" };
            thread.Start();
        }

        void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (HttpListenerException)
                {
                    return;
                }
                catch (ObjectDisposedException)
                {
                    return;
                }
                Answer(context);
            }
        }

        void Answer(HttpListenerContext context)
        {
            HttpListenerResponse response = context.Response;
            string relative = Uri.UnescapeDataString(context.Request.Url.AbsolutePath).TrimStart('/');
            string path = Path.GetFullPath(Path.Combine(root, relative));
            // Only files inside the served folder are answered.
            if (path.StartsWith(root + Path.DirectorySeparatorChar) && File.Exists(path))
            {
                byte[] bytes = File.ReadAllBytes(path);
                response.StatusCode = 200;
                response.ContentType = "application/octet-stream";
                response.ContentLength64 = bytes.Length;
                response.OutputStream.Write(bytes, 0, bytes.Length);
            }
            else
            {
                response.StatusCode = 404;
            }
            Console.WriteLine("[DataServer] " + response.StatusCode + " " + context.Request.Url.AbsolutePath);
            response.Close();
        }

        public void Stop()
        {
            if (listener.IsListening)
                listener.Stop();
            listener.Close();
        }

        public void Dispose()
        {
            Stop();
        }
    }
}
