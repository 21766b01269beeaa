// Stand-in for the game's server, run on its own: `GameServer [port [table bundle]]`.
// The port defaults to GAMESERVER_PORT or 5055 (the port the game's client adds to a bare host); the
// table bundle (CSVData.unity3d) gives a new player's record the heroes and items of NewPlayer.csv.
using System;
using System.Threading;

namespace GameServer
{
    public static class Program
    {
        public const int DefaultPort = 5055;

        /// <summary>GAMESERVER_PORT when set, otherwise DefaultPort.</summary>
        public static int PortSetting()
        {
            string value = Environment.GetEnvironmentVariable("GAMESERVER_PORT");
            return string.IsNullOrEmpty(value) ? DefaultPort : int.Parse(value);
        }

        public static int Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : PortSetting();
            using (LoopbackGameServer server = new LoopbackGameServer(port))
            {
                server.TableBundle = args.Length > 1 ? args[1] : null;
                server.Start();
                Console.WriteLine("Game server on " + server.Address);
                Thread.Sleep(Timeout.Infinite);
            }
            return 0;
        }
    }
}
