using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using Stopwatch = System.Diagnostics.Stopwatch;
using System.IO;
using System.Reflection;
using System.Threading;
using DataServer;
using GameServer;
using Dorvimex.Game.Utilities;
using UnityEngine;
using UnityEngine.StandIn;

namespace Player
{
    /// <summary>
    /// The start. Plays Unity's part and no more: sets the folders the game reads, starts the data
    /// server and game server stand-ins and points Config's data-server address and the server rows
    /// at them, registers the scenes, loads StartingSceneNew and runs frames, printing each scene
    /// loaded and each panel shown. Each line typed on standard input is a tap:
    ///   ObjectName          a tap on the active object of that name (its Button's onClick ...);
    ///   Component.handler   a call of that public handler (no arguments) on the active component,
    ///                       as the scene's button would make it;
    ///   quit                ends the program (so does the end of the input).
    /// On the start screen: OfflineButton takes the offline path, OnlineButton the online one.
    /// Settings (environment): DATASERVER_PORT (the data server's port, 8181 when unset),
    /// GAMESERVER_PORT (the game server's port, 5055 when unset: the server rows point at it),
    /// PLAYER_PERSISTENT_PATH (the game's saved files; the stand-in's folder when unset).
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            using (IDisposable servers = Setup(AppContext.BaseDirectory))
            {
                Host.LoadScene(SceneName.StartingSceneNew.ToString());
                Run();
            }
            return 0;
        }

        /// <summary>
        /// Everything before the first scene (a test calls it too): the folders, the data server
        /// stand-in on its port serving baseDir/www with Config pointed at it, the game server
        /// stand-in on its port, the table bundle built into the data server's folder with the
        /// server rows pointed at the game server, the scenes and prefabs registered. Disposing the
        /// result stops both servers.
        /// </summary>
        public static IDisposable Setup(string baseDir)
        {
            Host.ResourcesRoot = Path.Combine(baseDir, "Resources");
            string persistent = Environment.GetEnvironmentVariable("PLAYER_PERSISTENT_PATH");
            if (!string.IsNullOrEmpty(persistent))
            {
                Directory.CreateDirectory(persistent);
                Host.PersistentDataPath = persistent;
            }

            DataFolderServer server = new DataFolderServer(Path.Combine(baseDir, "www"), DataServer.Program.PortSetting());
            server.Start();
            LoopbackGameServer gameServer = new LoopbackGameServer(GameServer.Program.PortSetting());
            gameServer.Start();
            Config.DataServerAddressFormat = server.BaseAddress + "Version_{0}/{1}/";

            // The table bundle goes where the patcher asks for it: the data server's folder for this
            // game version and platform.
            string bundleFolder = Path.Combine(baseDir, "www", new Uri(Config.DataServerAddress).AbsolutePath.Trim('/'));
            string csvFolder = DataBundle.PointServerRows(Path.Combine(Host.ResourcesRoot, "CSVData"), gameServer.Address);
            DataBundle.Build(csvFolder, Path.Combine(bundleFolder, DataBundle.BundleName));
            Directory.Delete(csvFolder, true);

            // What the installed app holds: its bundles (the tables and the art) where the game loads them from, the list of
            // them for the offline start, and the same list announced by the game server's version check.
            string versionFile = Path.Combine(bundleFolder, "_Version_AssetBundle.dat");
            Directory.CreateDirectory(Config.StreamAddressForABLoad);
            File.Copy(Path.Combine(bundleFolder, DataBundle.BundleName), Path.Combine(Config.StreamAddressForABLoad, DataBundle.BundleName), true);
            ArtBundles.Write(Config.StreamAddressForABLoad, Path.Combine(Host.ResourcesRoot, "CSVData"));
            File.Copy(versionFile, Path.Combine(Application.persistentDataPath, "OfflineAssetBundleVersion.dat"), true);
            using (Stream stream = File.OpenRead(versionFile))
                gameServer.AssetBundleVersion = TotalAssetBundleVersion.loadStringFile(stream);
            gameServer.TableBundle = Path.Combine(bundleFolder, DataBundle.BundleName);

            Scenes.Register();
            UnityEngine.SceneManagement.SceneManager.sceneLoaded += (scene, mode) => Console.WriteLine("[Player] scene " + scene.name);
            return new Servers(server, gameServer);
        }

        sealed class Servers : IDisposable
        {
            readonly DataFolderServer dataServer;
            readonly LoopbackGameServer gameServer;

            public Servers(DataFolderServer dataServer, LoopbackGameServer gameServer)
            {
                this.dataServer = dataServer;
                this.gameServer = gameServer;
            }

            public void Dispose()
            {
                gameServer.Dispose();
                dataServer.Dispose();
            }
        }

        /// <summary>Runs frames in real time; taps read from standard input apply between frames.</summary>
        static void Run()
        {
            BlockingCollection<string> lines = new BlockingCollection<string>();
            Thread reader = new Thread(() =>
            {
                string line;
                while ((line = Console.ReadLine()) != null)
                    lines.Add(line.Trim());
                lines.CompleteAdding();
            }) { IsBackground = true };
            reader.Start();

            Stopwatch clock = Stopwatch.StartNew();
            long frames = 0;
            while (true)
            {
                string line;
                while (lines.TryTake(out line))
                {
                    if (line == "quit")
                        return;
                    if (line.Length > 0)
                        Tap(line);
                }
                if (lines.IsCompleted)
                    return;

                Host.RunFrame();
                PrintPanels();
                frames++;
                long wait = (long)(frames * Host.FrameStep * 1000) - clock.ElapsedMilliseconds;
                if (wait > 0)
                    Thread.Sleep((int)wait);
            }
        }

        /// <summary>
        /// Runs frames in real time (a test calls it) until the condition holds or that many seconds
        /// have passed; true if it held. Downloads and the servers answer on other threads meanwhile.
        /// </summary>
        public static bool RunUntil(Func<bool> condition, double seconds)
        {
            Stopwatch clock = Stopwatch.StartNew();
            while (!condition())
            {
                if (clock.Elapsed.TotalSeconds > seconds)
                    return false;
                Host.RunFrame();
                PrintPanels();
                Thread.Sleep(1);
            }
            return true;
        }

        static readonly HashSet<MultiUIPanelBase> shownPanels = new HashSet<MultiUIPanelBase>();

        /// <summary>Prints each panel or pop-up that has been shown since the last call.</summary>
        public static void PrintPanels()
        {
            shownPanels.RemoveWhere(panel => panel == null || !panel.m_isShow);
            foreach (MultiUIPanelBase panel in UnityEngine.Object.FindObjectsOfType<MultiUIPanelBase>())
            {
                if (panel.m_isShow && shownPanels.Add(panel))
                    Console.WriteLine("[Player] panel " + panel.GetType().Name);
            }
        }

        /// <summary>One tap: "ObjectName", or "Component.handler" for a public handler without arguments.</summary>
        public static void Tap(string line)
        {
            int dot = line.LastIndexOf('.');
            if (dot > 0)
            {
                string typeName = line.Substring(0, dot);
                string handler = line.Substring(dot + 1);
                foreach (MonoBehaviour behaviour in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>())
                {
                    Type type = behaviour.GetType();
                    if (type.Name != typeName && type.FullName != typeName)
                        continue;
                    MethodInfo method = type.GetMethod(handler, BindingFlags.Public | BindingFlags.Instance, null, Type.EmptyTypes, null);
                    if (method == null)
                        break;
                    Console.WriteLine("[Player] " + line);
                    try
                    {
                        method.Invoke(behaviour, null);
                    }
                    catch (TargetInvocationException e)
                    {
                        // As Unity does for an event handler: the exception is logged, the game goes on.
                        Debug.LogException(e.InnerException);
                    }
                    return;
                }
                Console.WriteLine("[Player] no active " + typeName + " with a public " + handler + "()");
                return;
            }

            GameObject target = GameObject.Find(line);
            if (target == null)
            {
                Console.WriteLine("[Player] no active object named " + line);
                return;
            }
            Console.WriteLine("[Player] tap " + line);
            Host.Click(target);
        }
    }
}
