using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using Stopwatch = System.Diagnostics.Stopwatch;
using System.IO;
using System.Linq;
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
    /// loaded, each panel shown, each pop-up's texts and each text alert. Each line typed on
    /// standard input is a tap:
    ///   ObjectName          a tap on the active object of that name, as a touch reaches it (its
    ///                       Button's onClick, a row's IPointerClickHandler ...); ObjectName#n the
    ///                       n-th active object of that name (a list's n-th row);
    ///   Component.handler   a call of that public handler (no arguments) on the active component,
    ///                       as the scene's button would make it; Component#n.handler on the n-th;
    ///                       Component.handler(x) with the one int, float, bool or string argument
    ///                       that a button gives it (a tab's index, a left or right arrow);
    ///   ObjectName=text     typing: the active InputField of that name (ObjectName#n=text the n-th)
    ///                       takes the text as typed (focus, onValueChanged, onEndEdit);
    ///                       a panel or pop-up not shown yet is reached by its own Instance
    ///                       (UI_TestingPopup.Show); a handler's optional arguments take their defaults;
    ///   quit                ends the program (so does the end of the input).
    /// On the start screen: OfflineButton takes the offline path, OnlineButton the online one.
    /// A scene name given as the argument is loaded instead of StartingSceneNew, as the editor
    /// opens a scene (the developer scenes: Temp_FakeData, SkillTest ...).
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
                LoadFirstScene(args.Length > 0 ? args[0] : SceneName.StartingSceneNew.ToString());
                Run();
            }
            return 0;
        }

        /// <summary>
        /// Everything before the first scene (a test calls it too): the folders, the data server
        /// stand-in on its port serving baseDir/www with Config pointed at it, the game server
        /// stand-in on its port, the table bundle built into the data server's folder with the
        /// server rows pointed at the game server and handed to it, the scenes and prefabs
        /// registered. Disposing the result stops both servers.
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
            gameServer.Gate = Host.FrameLock;

            Scenes.Register();
            UnityEngine.SceneManagement.SceneManager.sceneLoaded += (scene, mode) => Console.WriteLine("[Player] scene " + scene.name);
            return new Servers(server, gameServer);
        }

        /// <summary>
        /// Loads the first scene (a test calls it too). Another scene than the start is opened as the
        /// editor opens it, with the project's tables at hand: the game reads a table through
        /// DorvimexAssetBundleReader.LoadAsset, whose editor path (Assets/GameData/CSVData/) the
        /// editor reads from the project and a build from the CSVData bundle that the start scene's
        /// patcher opens; these scripts hold only the bundle's way. So the Player opens the table
        /// bundle of the installed app (the reader's own LoadAssetBundleNew), and the game's loader
        /// of the developer scenes' tables, SkillEditorExcelHandler (a scene component that no code
        /// calls), fills the table managers and the language before the scene starts. The offline
        /// player record is made too, as the start's developer buttons (onOfflineIngameClick) make it
        /// before the loading scene, which reads it, as do the scenes' own buttons before a fight.
        /// </summary>
        public static void LoadFirstScene(string scene)
        {
            if (scene != SceneName.StartingSceneNew.ToString())
            {
                DontDestroy.createIfNotExist();
                System.Collections.IEnumerator open = DorvimexAssetBundleReader.LoadAssetBundleNew(GameExcelManagerLoader.CSV_BUNDLE_NAME, 1, 0, true);
                while (open.MoveNext())
                {
                }
                SkillEditorExcelHandler tables = new GameObject("SkillEditorExcelHandler").AddComponent<SkillEditorExcelHandler>();
                Host.RunUntil(() => tables.isExcelLoaded == "Done", 10000);
                DataManager.Instance.fakeDataInitialize();
            }
            // The login page's tutorial button (SUI_MainLoginPanel.onClick_GoToTutorialStartingScene)
            // asks the scene for its intro fight before it opens it.
            if (scene == SceneName.TutorialStartingScene.ToString())
                TutorialStartingSceneController.staticForceTutorial = true;
            Host.LoadScene(scene);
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
        static readonly Dictionary<MultiUIPanelBase, string> shownTexts = new Dictionary<MultiUIPanelBase, string>();
        static readonly Dictionary<TextAlertObject, string> shownAlerts = new Dictionary<TextAlertObject, string>();
        static string shownTutorialText = string.Empty;

        /// <summary>
        /// Prints what the game has shown the player since the last call: each panel or pop-up shown,
        /// the texts of each pop-up (a confirm's or message's title and content, the chat's messages,
        /// when they change), each text alert (TextAlertSystem) opened, and the battle tutorial's
        /// text as a step shows it.
        /// </summary>
        public static void PrintPanels()
        {
            shownPanels.RemoveWhere(panel => panel == null || !panel.m_isShow);
            foreach (MultiUIPanelBase panel in UnityEngine.Object.FindObjectsOfType<MultiUIPanelBase>())
            {
                if (panel.m_isShow && shownPanels.Add(panel))
                    Console.WriteLine("[Player] panel " + panel.GetType().Name);
            }
            foreach (MultiUIPanelBase panel in shownPanels)
            {
                if (!(panel is MultiUIPopUpPanel || panel is UI_ChatSystemPopUp))
                    continue;
                string texts = string.Join(" | ", panel.GetComponentsInChildren<UnityEngine.UI.Text>()
                    .Select(text => text.text).Where(text => !string.IsNullOrEmpty(text)));
                string shown;
                if (texts.Length > 0 && (!shownTexts.TryGetValue(panel, out shown) || shown != texts))
                    Console.WriteLine("[Player] text " + panel.GetType().Name + ": " + texts);
                shownTexts[panel] = texts;
            }

            foreach (TextAlertObject alert in UnityEngine.Object.FindObjectsOfType<TextAlertObject>())
            {
                string shown;
                if (!alert.isOpen)
                    shownAlerts.Remove(alert);
                else if (!shownAlerts.TryGetValue(alert, out shown) || shown != alert.message)
                {
                    Console.WriteLine("[Player] " + alert.name + ": " + alert.message);
                    shownAlerts[alert] = alert.message;
                }
            }

            // The fight's battle tutorial: the text of each step as it shows.
            string tutorialText = NewBattleTutorialController.Instance == null ? string.Empty : NewBattleTutorialController.Instance.text.text;
            if (tutorialText != shownTutorialText && !string.IsNullOrEmpty(tutorialText))
                Console.WriteLine("[Player] tutorial: " + tutorialText);
            shownTutorialText = tutorialText;
        }

        /// <summary>
        /// One tap: "Name" (an active object of that name) or "Name#n" (the n-th of them, in the
        /// order of the hierarchy: a list's rows in their order); "Name=text" typing into the
        /// (n-th) active input field of that name; "Component.handler" or
        /// "Component#n.handler" for a public handler without arguments of the (n-th) active
        /// component of that type, called as the scene's button would call it, or
        /// "Component.handler(x)" with the button's one argument.
        /// </summary>
        public static void Tap(string line)
        {
            int eq = line.IndexOf('=');
            if (eq > 0)
            {
                int at;
                string fieldName = Place(line.Substring(0, eq), out at);
                List<UnityEngine.UI.InputField> fields = ActiveObjects().Where(g => g.name == fieldName)
                    .Select(g => g.GetComponent<UnityEngine.UI.InputField>()).Where(f => f != null).ToList();
                if (fields.Count < at)
                {
                    Console.WriteLine("[Player] no active input field named " + line.Substring(0, eq));
                    return;
                }
                Console.WriteLine("[Player] type " + line);
                fields[at - 1].ActivateInputField();
                fields[at - 1].text = line.Substring(eq + 1);
                fields[at - 1].DeactivateInputField();
                return;
            }
            string argument = null;
            int open = line.IndexOf('(');
            if (open > 0 && line.EndsWith(")"))
            {
                argument = line.Substring(open + 1, line.Length - open - 2);
                line = line.Substring(0, open);
            }
            int dot = line.LastIndexOf('.');
            if (dot > 0)
            {
                string handler = line.Substring(dot + 1);
                int place;
                string typeName = Place(line.Substring(0, dot), out place);
                List<MonoBehaviour> found = ActiveObjects().SelectMany(g => g.GetComponents<MonoBehaviour>())
                    .Where(b => b != null && (b.GetType().Name == typeName || b.GetType().FullName == typeName)).ToList();
                if (found.Count == 0 && place == 1)
                {
                    // A panel or pop-up not shown yet: its own Instance, as the game's callers reach it.
                    MonoBehaviour instance = PanelInstance(typeName);
                    if (instance != null)
                        found.Add(instance);
                }
                MethodInfo method = found.Count < place ? null : found[place - 1].GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
                    .Where(m => m.Name == handler && (argument == null ? m.GetParameters().All(p => p.IsOptional)
                        : m.GetParameters().Length == 1 && new[] { typeof(int), typeof(float), typeof(bool), typeof(string) }.Contains(m.GetParameters()[0].ParameterType)))
                    .OrderBy(m => m.GetParameters().Length).FirstOrDefault();
                if (method == null)
                {
                    Console.WriteLine("[Player] no active " + line.Substring(0, dot) + " with a public " + handler + "()");
                    return;
                }
                Console.WriteLine("[Player] " + line + (argument == null ? "" : "(" + argument + ")"));
                try
                {
                    method.Invoke(found[place - 1], argument == null ? method.GetParameters().Select(p => p.DefaultValue).ToArray()
                        : new[] { Convert.ChangeType(argument, method.GetParameters()[0].ParameterType, System.Globalization.CultureInfo.InvariantCulture) });
                }
                catch (TargetInvocationException e)
                {
                    // As Unity does for an event handler: the exception is logged, the game goes on.
                    Debug.LogException(e.InnerException);
                }
                return;
            }

            int n;
            string name = Place(line, out n);
            List<GameObject> named = ActiveObjects().Where(g => g.name == name).ToList();
            if (named.Count < n)
            {
                Console.WriteLine("[Player] no active object named " + line);
                return;
            }
            Console.WriteLine("[Player] tap " + line);
            Host.Click(Touched(named[n - 1]));
        }

        /// <summary>
        /// The static Instance of the game's panel or pop-up of that name (MultiUIPanelBase), which
        /// loads it through the hall's UI manager when it is not there yet; null for other names.
        /// </summary>
        static MonoBehaviour PanelInstance(string typeName)
        {
            Type type = typeof(MultiUIPanelBase).Assembly.GetTypes().FirstOrDefault(t => t.Name == typeName || t.FullName == typeName);
            if (type == null || !type.IsSubclassOf(typeof(MultiUIPanelBase)) || UI_MainUIManager.Instance == null)
                return null;
            PropertyInfo instance = type.GetProperty("Instance", BindingFlags.Public | BindingFlags.Static);
            return instance == null ? null : instance.GetValue(null) as MonoBehaviour;
        }

        /// <summary>"Name#n" gives Name and n; a name without a place is the first (n = 1).</summary>
        static string Place(string target, out int place)
        {
            int hash = target.LastIndexOf('#');
            if (hash > 0 && int.TryParse(target.Substring(hash + 1), out place) && place > 0)
                return target.Substring(0, hash);
            place = 1;
            return target;
        }

        /// <summary>The active objects, each root's tree in turn, children in their order.</summary>
        static IEnumerable<GameObject> ActiveObjects()
        {
            Stack<Transform> stack = new Stack<Transform>();
            foreach (GameObject root in UnityEngine.Object.FindObjectsOfType<GameObject>().Where(g => g.transform.parent == null).Reverse())
                stack.Push(root.transform);
            while (stack.Count > 0)
            {
                Transform t = stack.Pop();
                if (!t.gameObject.activeInHierarchy)
                    continue;
                yield return t.gameObject;
                for (int i = t.childCount - 1; i >= 0; i--)
                    stack.Push(t.GetChild(i));
            }
        }

        /// <summary>
        /// What a touch on that object reaches: the object itself when it takes touches (a Button, a
        /// row's IPointerClickHandler, a panel's IPointerDownHandler), else the first active Button inside it (a row's button), else
        /// the nearest parent that takes clicks, as the event system passes a click up.
        /// </summary>
        static GameObject Touched(GameObject target)
        {
            if (target.GetComponent<UnityEngine.EventSystems.IPointerClickHandler>() != null
                || target.GetComponent<UnityEngine.EventSystems.IPointerDownHandler>() != null)
                return target;
            UnityEngine.UI.Button button = target.GetComponentInChildren<UnityEngine.UI.Button>();
            if (button != null)
                return button.gameObject;
            for (Transform t = target.transform.parent; t != null; t = t.parent)
            {
                if (t.GetComponent<UnityEngine.EventSystems.IPointerClickHandler>() != null)
                    return t.gameObject;
            }
            return target;
        }
    }
}
