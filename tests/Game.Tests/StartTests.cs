/*
 * Starts the game's start scene and drives it into the game hall, offline by tapping the offline
 * button and online through HallStart.ToHall, then checks the player data and the main page. Ports
 * come from the OS, except the data-server port, which reuses the port of an earlier loopback
 * address when one is already set. The xUnit collection keeps these tests from running in parallel
 * with other tests that share the game's singletons.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
    [Collection("GameSingletons")]
    public class StartTests
    {
        internal static string FreePort()
        {
            // Port 0 makes the OS pick a free loopback port, and the listener is stopped right
            // after reading it, so only the number is returned.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port.ToString();
        }

        /// <summary>
        /// The game reads its data-server address once per process (Config.DataServerAddress): after
        /// an earlier start in this process the data server must come back on that start's port.
        /// </summary>
        internal static string DataServerPort()
        {
            Uri earlier;
            if (Uri.TryCreate(Config.DataServerAddressFormat, UriKind.Absolute, out earlier) && earlier.IsLoopback)
                return earlier.Port.ToString();
            return FreePort();
        }

        [Fact]
        public void StartingSceneNew_ReachesGameHallOffline()
        {
            Host.Reset();
            Environment.SetEnvironmentVariable("DATASERVER_PORT", DataServerPort());
            Environment.SetEnvironmentVariable("GAMESERVER_PORT", FreePort());
            // A new GUID folder under the temp path keeps each run's persistent player files apart
            // from earlier runs.
            Environment.SetEnvironmentVariable("PLAYER_PERSISTENT_PATH", Path.Combine(Path.GetTempPath(), "start-test-" + Guid.NewGuid().ToString("N")));
            using (Player.Program.Setup(AppContext.BaseDirectory))
            {
                Host.LoadScene("StartingSceneNew");
                // The last argument of each RunUntil bounds its wait, and the offline button is
                // tapped only after the controller reports startingDone.
                Assert.True(Player.Program.RunUntil(() => StartingSceneController.Instance.state == StartingSceneControllerState.startingDone, 30));
                Player.Program.Tap("OfflineButton");
                Assert.True(Player.Program.RunUntil(() => SceneManager.GetActiveScene().name == "GameHall", 60));
                // The player data and the shown main page are each waited for separately after the
                // scene change.
                Assert.True(Player.Program.RunUntil(() => DataManager.Instance.GetPlayerData != null, 10));
                Assert.True(Player.Program.RunUntil(() => UnityEngine.Object.FindObjectOfType<UI_MainPagePanel>() != null
                    && UnityEngine.Object.FindObjectOfType<UI_MainPagePanel>().m_isShow, 10));
            }
        }

        [Fact]
        public void StartingSceneNew_ReachesGameHallOnlineWithThePlayerThatTheServerHolds()
        {
            using (HallStart.ToHall(online: true))
            {
                Assert.True(UnityEngine.Object.FindObjectOfType<UI_MainPagePanel>().m_isShow);
                // The new player's record: the game's own, with the heroes and items of NewPlayer.csv.
                Dorvimex.Game.Entity.PlayerData player = DataManager.Instance.GetPlayerData;
                Assert.True(player.heroDictionary.ContainsKey(1));
                Assert.Equal(30, player.getItemQuantity(1001));
                Assert.Equal(100000, player.getGoldValue());
            }
        }
    }
}
