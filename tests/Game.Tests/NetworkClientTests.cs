/*
 * Runs the game's Photon client and loading system against an in-process loopback game server,
 * checking request and callback round trips, a refused connection and the loading page. Each test
 * gets a fresh client from Client, which resets the frame host and clears the client singleton.
 * RunUntil then pumps frames until the awaited callback or state appears or ten seconds pass. Each
 * test ends with Host.Reset so the shared host starts clean for the next one.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Dorvimex.Core.Utilities;
using Dorvimex.Game.Client.LoadingSystem;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using Dorvimex.PhotonClient;
using GameServer;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// xUnit runs tests in one collection one at a time, which these tests need because they share
    /// Host and static singletons.
    /// </summary>
    [Collection("GameSingletons")]
    public class NetworkClientTests
    {
        /// <summary>The game's client, made as the start makes it, pointed at that address.</summary>
        static DorvimexPhotonClient Client(string address)
        {
            Host.Reset();
            // The static instance is cleared before GetPhotonClient, so each test starts from no
            // client rather than one an earlier test configured.
            DorvimexPhotonClient.Instance = null;
            DorvimexPhotonClient client = DorvimexPhotonClient.GetPhotonClient(DorvimexDeviceType.Android);
            client.ServerAddress = address;
            return client;
        }

        /// <summary>Frames until the condition holds; the server answers on its own threads meanwhile.</summary>
        static bool RunUntil(Func<bool> condition)
        {
            Stopwatch clock = Stopwatch.StartNew();
            // The deadline bounds a hung test at ten seconds. The condition is checked once more
            // on return, so a timeout yields false and the caller's Assert.True fails.
            while (!condition() && clock.Elapsed.TotalSeconds < 10)
            {
                Host.RunFrame();
                // The short sleep leaves time for the server's threads to answer between frames.
                Thread.Sleep(1);
            }
            return condition();
        }

        [Fact]
        public void LogIn_IsSentAfterTheVersionCheckAndAnsweredThroughItsCallback()
        {
            // The server is built with port 0 and the client is pointed at server.Address, so no
            // fixed port is needed.
            using (LoopbackGameServer server = new LoopbackGameServer(0))
            {
                server.Start();
                DorvimexPhotonClient client = Client(server.Address);
                LogInResponse answer = null;
                client.registerCallback<LogInResponse>(response => answer = response);
                client.Initialize();
                // Longer than two parts (OperationMaxLength characters each) both ways.
                string legacyCode = new string('x', 70000);
                client.SendRequest(new LogInRequest(new MemberDBEntity { account = "tester", fromType = "Guest" }, 4, false, legacyCode));
                // Right after SendRequest the client is still Connecting, so the request has not
                // gone out yet; it waits for the connection and the version check.
                Assert.Equal(PhotonClientState.Connecting, client.State);

                Assert.True(RunUntil(() => answer != null));
                Assert.Equal(GameOPResultCode.Success, answer.Result);
                Assert.Equal("tester", answer.memberDbEntity.account);
                // Member key 1 is expected because "tester" is the first member on a fresh server.
                Assert.Equal(1, answer.memberDbEntity.memberKey);
                Assert.Equal(legacyCode, answer.legacyCode);
                Assert.Equal(PhotonClientState.LoggedIn, client.State);
                // Reset runs inside the using block, before the server is disposed.
                Host.Reset();
            }
        }

        /// <summary>The game's client logged in to the server as "tester".</summary>
        static DorvimexPhotonClient LoggedIn(LoopbackGameServer server)
        {
            DorvimexPhotonClient client = Client(server.Address);
            client.Initialize();
            client.SendRequest(new LogInRequest(new MemberDBEntity { account = "tester", fromType = "Guest" }, 4, false));
            Assert.True(RunUntil(() => client.State == PhotonClientState.LoggedIn));
            return client;
        }

        [Fact]
        public void CreateGuild_IsAnsweredWithSuccessAndTheGuildItAskedForWithThisPlayerAsMaster()
        {
            using (LoopbackGameServer server = new LoopbackGameServer(0))
            {
                server.Start();
                DorvimexPhotonClient client = LoggedIn(server);
                CreateGuildResponse answer = null;
                client.registerCallback<CreateGuildResponse>(response => answer = response);
                client.SendRequest(new CreateGuildRequest("Lions", "Pic_Lion", GuildJoinType.AgreementRequire, 7));

                Assert.True(RunUntil(() => answer != null));
                Assert.True(answer.resultCode.IsGeneralSuccsess());
                Assert.Equal("Lions", answer.guildContainer.guildData.guildName);
                Assert.Equal(7, answer.guildContainer.guildData.minimumLevel);
                // Player key 1 is the player logged in by the LoggedIn helper, who becomes the
                // guild master.
                Assert.Equal(1, answer.guildContainer.guildMaster.playerKey);
                Assert.Contains(GuildDataType.guildData, answer.guildContainer.dataTypeSet);
                Host.Reset();
            }
        }

        [Fact]
        public void SendChatMessage_ComesBackToItsRoomAsTheChatEvent()
        {
            using (LoopbackGameServer server = new LoopbackGameServer(0))
            {
                server.Start();
                DorvimexPhotonClient client = LoggedIn(server);
                SendChatMessageResponse answer = null;
                SendChatMessageEvent broadcast = null;
                client.registerCallback<SendChatMessageResponse>(response => answer = response);
                client.registerCallback<SendChatMessageEvent>(serverEvent => broadcast = serverEvent);
                client.SendRequest(new SendChatMessageRequest(new ChatMessage { chatMessageType = ChatMessageType.ServerWide, messageContent = "hello" }));

                // The response and the broadcast event arrive separately, so the wait lasts until
                // both callbacks have fired.
                Assert.True(RunUntil(() => answer != null && broadcast != null));
                Assert.Equal(GameOPResultCode.Success, answer.result);
                Assert.Equal("hello", broadcast.chatMessage.messageContent);
                Host.Reset();
            }
        }

        [Fact]
        public void Connection_ToAClosedPortFailsAndLaterRequestsReportFailure()
        {
            // Binding to port 0 and stopping at once yields a port that nothing listens on, so the
            // client's connection attempt is refused.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            DorvimexPhotonClient client = Client("127.0.0.1:" + port);
            int failures = 0;
            client.RequestFailedEvents += () => failures++;
            client.Initialize();

            Assert.True(RunUntil(() => client.State == PhotonClientState.FailToConnect));
            // The failed connect reports exactly one failure.
            Assert.Equal(1, failures);
            client.SendRequest(new LogInRequest(null, 4, false));
            // No frame runs between the send and this check, so once the client is in
            // FailToConnect, SendRequest raises the failure event at once. The count goes from 1
            // to 2.
            Assert.Equal(2, failures);
            Host.Reset();
        }

        [Fact]
        public void LoadingPage_OpensWithTheFirstShownUnitClosesWithTheLastAndErrsAfterTimeout()
        {
            Host.Reset();
            List<string> calls = new List<string>();
            ClientLoadingSystem loading = ClientLoadingSystem.Instance;
            loading.init(() => calls.Add("open"), () => calls.Add("close"), () => calls.Add("error"));

            // Passing false starts a unit that is not shown on the page, so only "Login" opens it.
            loading.startUnitLoading_Specific(false, "Quiet");
            loading.startUnitLoading_Specific(true, "Login");
            int code = loading.startUnitLoading_Request(true, null, new List<Action> { () => calls.Add("answered") });
            loading.endUnitLoading("Login");
            // Ending "Login" does not close the page, because the shown request unit is still
            // open.
            Assert.Equal(new[] { "open" }, calls);
            loading.endUnitLoading(code);
            // The request's answered actions run after the page closes.
            Assert.Equal(new[] { "open", "close", "answered" }, calls);

            // "Quiet" is still under way: past the timeout the error action runs, once.
            Host.RunFrame();
            float step = Host.FrameStep;
            // A single frame whose step exceeds TimeOutSeconds pushes the still-open "Quiet" unit
            // past its timeout. The later frame at the normal step checks that the error action
            // does not run again.
            Host.FrameStep = ClientLoadingSystem.TimeOutSeconds + 1;
            Host.RunFrame();
            Host.FrameStep = step;
            Host.RunFrame();
            Assert.Equal(new[] { "open", "close", "answered", "error" }, calls);
            Host.Reset();
        }
    }
}
