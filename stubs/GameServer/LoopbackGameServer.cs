// Stand-in for the game's server (not rebuilt): a plain server on 127.0.0.1 that speaks stubs/Photon's
// LoopbackProtocol and answers the requests of the start with the game's own response classes.
// A request arrives as DorvimexPhotonClient sends it: parameters 200 operation id, 201 a part of the
// request's text (Base64 protobuf), 202 part index, 203 last part. Once whole it is rebuilt by its
// code into the game's request class; the answer goes back under the same operation code, its text
// cut into parts the same way (201, 202, 203).
//   VersionCheck (1): Succeed, with the version that the client sent as the server's version and the
//                     asset-bundle versions that the server was given (AssetBundleVersion).
//   LogIn (2):        Success, with the member that the client sent, given a member key (the same
//                     key for the same account while the server runs).
//   GetAllData (11):  the player record of the logged-in member (a fresh one at its first request),
//                     with the ignored data types that the request listed; before a login, a
//                     FailSequenceResponse.
// Other requests get no answer.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Dorvimex.Core.Photon;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.XData;
using ExitGames.Client.Photon;

namespace GameServer
{
    public class LoopbackGameServer : IDisposable
    {
        /// <summary>What one connection has told the server.</summary>
        class Session
        {
            public MemberDBEntity member;
            public int serverId;
        }

        readonly TcpListener listener;
        readonly object m_lock = new object();
        readonly Dictionary<string, MemberDBEntity> membersByAccount = new Dictionary<string, MemberDBEntity>();
        readonly Dictionary<int, PlayerData> playersByMember = new Dictionary<int, PlayerData>();

        public int Port { get; private set; }

        /// <summary>The asset bundles that a version check announces (none unless set).</summary>
        public TotalAssetBundleVersion AssetBundleVersion = new TotalAssetBundleVersion();

        /// <summary>"127.0.0.1:port": what a server row's address holds.</summary>
        public string Address { get { return "127.0.0.1:" + Port; } }

        /// <summary>Port 0 takes a free port (Port tells which, after Start).</summary>
        public LoopbackGameServer(int port)
        {
            listener = new TcpListener(IPAddress.Loopback, port);
            Port = port;
        }

        public void Start()
        {
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            new Thread(Accept) { IsBackground = true, Name = "GameServer" }.Start();
        }

        void Accept()
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = listener.AcceptTcpClient();
                }
                catch (SocketException)
                {
                    return;
                }
                catch (ObjectDisposedException)
                {
                    return;
                }
                new Thread(() => Serve(client)) { IsBackground = true, Name = "GameServer client" }.Start();
            }
        }

        void Serve(TcpClient client)
        {
            Session session = new Session();
            Dictionary<int, DataPartCollector> collectors = new Dictionary<int, DataPartCollector>();
            using (client)
            {
                NetworkStream stream = client.GetStream();
                try
                {
                    OperationRequest request;
                    while ((request = LoopbackProtocol.Read(stream) as OperationRequest) != null)
                    {
                        Dictionary<byte, object> parameters = request.Parameters;
                        int operationId = Convert.ToInt32(parameters[(byte)PhotonDataPartCollectorKey.ID]);
                        DataPartCollector collector;
                        if (!collectors.TryGetValue(operationId, out collector))
                        {
                            collector = new DataPartCollector();
                            collectors[operationId] = collector;
                        }
                        collector.Insert(request.OperationCode, (string)parameters[(byte)PhotonDataPartCollectorKey.Data],
                            Convert.ToInt32(parameters[(byte)PhotonDataPartCollectorKey.Part]), (bool)parameters[(byte)PhotonDataPartCollectorKey.IsLastPart]);
                        if (!collector.IsFull)
                        {
                            continue;
                        }
                        collectors.Remove(operationId);

                        ResponseBase response = Answer(request.OperationCode, operationId, collector.Data ?? string.Empty, session);
                        if (response != null)
                        {
                            response.operationId = operationId;
                            Send(stream, response);
                        }
                    }
                }
                catch (Exception e)
                {
                    Console.WriteLine("[GameServer] connection closed: " + e.Message);
                }
            }
        }

        ResponseBase Answer(byte code, int operationId, string text, Session session)
        {
            switch ((PhotonOperationCode)code)
            {
                case PhotonOperationCode.VersionCheckOperation:
                    {
                        VersionCheckRequest request = Read<VersionCheckRequest>(text);
                        Console.WriteLine("[GameServer] VersionCheckRequest " + request.VersionText + " " + request.DeviceType);
                        return new VersionCheckResponse(VersionCheckResultCode.Succeed, request.Version, AssetBundleVersion, new Dictionary<string, byte[]>());
                    }
                case PhotonOperationCode.LogInOperation:
                    {
                        LogInRequest request = Read<LogInRequest>(text);
                        MemberDBEntity member = request.member ?? new MemberDBEntity();
                        string account = member.account ?? string.Empty;
                        lock (m_lock)
                        {
                            MemberDBEntity known;
                            if (membersByAccount.TryGetValue(account, out known))
                            {
                                member.memberKey = known.memberKey;
                            }
                            else
                            {
                                member.memberKey = membersByAccount.Count + 1;
                            }
                            membersByAccount[account] = member;
                        }
                        session.member = member;
                        session.serverId = request.serverId;
                        Console.WriteLine("[GameServer] LogInRequest " + member.fromType + " " + account + " server " + request.serverId + ": member " + member.memberKey);
                        return new LogInResponse(GameOPResultCode.Success, member, request.legacyCode ?? string.Empty);
                    }
                case PhotonOperationCode.GetAllDataOperation:
                    {
                        GetAllDataRequest request = Read<GetAllDataRequest>(text);
                        if (session.member == null)
                        {
                            Console.WriteLine("[GameServer] GetAllDataRequest before a login");
                            return new FailSequenceResponse(operationId);
                        }
                        PlayerData playerData = PlayerOf(session);
                        Console.WriteLine("[GameServer] GetAllDataRequest: player " + playerData.playerDBEntity.playerKey);
                        return new GetAllDataResponse(playerData, request.ignoreDataType, new XWholeDatas(), new Dictionary<PlayerPartialData, HeroDBEntity>());
                    }
                default:
                    Console.WriteLine("[GameServer] no answer for operation " + code);
                    return null;
            }
        }

        /// <summary>The member's player record on this server; a fresh one at the first request.</summary>
        PlayerData PlayerOf(Session session)
        {
            lock (m_lock)
            {
                PlayerData playerData;
                if (!playersByMember.TryGetValue(session.member.memberKey, out playerData))
                {
                    playerData = new PlayerData();
                    playerData.playerDBEntity.playerKey = session.member.memberKey;
                    playerData.playerDBEntity.memberKey = session.member.memberKey;
                    playerData.playerDBEntity.serverId = session.serverId;
                    playerData.playerDBEntity.registerTime = DateTime.Now;
                    playersByMember[session.member.memberKey] = playerData;
                }
                playerData.memberDBEntity = session.member;
                playerData.serverTime = DateTime.Now;
                return playerData;
            }
        }

        /// <summary>The game's request of that type, rebuilt from its text as the game's own server would.</summary>
        static T Read<T>(string text) where T : RequestBase
        {
            T prototype = (T)Activator.CreateInstance(typeof(T), true);
            return (T)prototype.CreateInstanceFromString(text);
        }

        /// <summary>Sends the response's text in parts of at most OperationMaxLength characters.</summary>
        static void Send(NetworkStream stream, ResponseBase response)
        {
            string text = response.Serialize() ?? string.Empty;
            int start = 0;
            int part = 0;
            do
            {
                int length = Math.Min(OperationBase.OperationMaxLength, text.Length - start);
                OperationResponse message = new OperationResponse();
                message.OperationCode = response.Code;
                message.Parameters = new Dictionary<byte, object>();
                message.Parameters[(byte)PhotonDataPartCollectorKey.Data] = text.Substring(start, length);
                message.Parameters[(byte)PhotonDataPartCollectorKey.Part] = part;
                message.Parameters[(byte)PhotonDataPartCollectorKey.IsLastPart] = start + length >= text.Length;
                byte[] frame = LoopbackProtocol.Encode(message);
                stream.Write(frame, 0, frame.Length);
                start += length;
                part++;
            }
            while (start < text.Length);
            stream.Flush();
        }

        public void Dispose()
        {
            listener.Stop();
        }
    }
}
