// Stand-in for the game's data server, run on its own: `DataServer [folder] [port]`.
// The folder defaults to the www folder beside the program, the port to DATASERVER_PORT or 8181.
using System;
using System.IO;
using System.Threading;

namespace DataServer
{
    public static class Program
    {
        public const int DefaultPort = 8181;

        public static string DefaultFolder
        {
            get { return Path.Combine(AppContext.BaseDirectory, "www"); }
        }

        /// <summary>DATASERVER_PORT when set, otherwise DefaultPort.</summary>
        public static int PortSetting()
        {
            string value = Environment.GetEnvironmentVariable("DATASERVER_PORT");
            return string.IsNullOrEmpty(value) ? DefaultPort : int.Parse(value);
        }

        public static int Main(string[] args)
        {
            string folder = args.Length > 0 ? args[0] : DefaultFolder;
            int port = args.Length > 1 ? int.Parse(args[1]) : PortSetting();
            using (DataFolderServer server = new DataFolderServer(folder, port))
            {
                server.Start();
                Console.WriteLine("Data server: " + folder + " on " + server.BaseAddress);
                Thread.Sleep(Timeout.Infinite);
            }
            return 0;
        }
    }
}
