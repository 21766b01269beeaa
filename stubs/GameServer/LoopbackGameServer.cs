// Stand-in for the game's server (not rebuilt): a plain server on 127.0.0.1 that speaks stubs/Photon's
// LoopbackProtocol and answers every request class of the game with the response class of the same
// code (found by reflection over the game's assembly). It applies no game rule and invents no content.
// A request arrives as DorvimexPhotonClient sends it: parameters 200 operation id, 201 a part of the
// request's text (Base64 protobuf), 202 part index, 203 last part. Once whole it is rebuilt by its
// code into the game's request class; the answer goes back under the same operation code, its text
// cut into parts the same way (201, 202, 203). Each request prints
// "[GameServer] <request class> -> <response class>".
//   VersionCheck (1): Succeed, with the version that the client sent as the server's version and the
//                     asset-bundle versions that the server was given (AssetBundleVersion).
//   LogIn (2):        Success, with the member that the client sent, given a member key (the same
//                     key for the same account while the server runs).
//   Any other request before a login: a FailSequenceResponse.
//   GetAllData (11):  the player record of the logged-in member, with the ignored data types that the
//                     request listed. At its first request a new player's record, made as the game
//                     makes one (PlayerData.init, ImportTutorialDataGOP), plus what
//                     NewPlayer.csv beside the server holds, naming rows of the sample tables: the
//                     heroes and items (by GainHeroGOP and GainItemGOP, from the tables of
//                     TableBundle), the player's guardian chests, and what the operators set: the
//                     stock on each merchant's shelf and the mails they sent (an item each), the
//                     far quest's map ("farquest" rows: each place's opponents and chest). The
//                     record does not change afterwards. Its XData: the running events that the
//                     operators set, NewPlayer.csv's "event" rows (a daily, an exchange, a gift,
//                     the tutorial missions 20000 with its days), each open at all times, with its
//                     extension rows.
//   GetXData:         that same XData.
//   Every other request (Fill): success (GameOPResultCode.Success, Succeed, Success = true), the
//                     fields that it shares by name with the request copied from it, objects that the
//                     request fills made from it (a created guild with its name, a gacha's record with
//                     its gacha id and xop id), and the parts of the player's record that it carries,
//                     as the record holds them: its PlayerDBEntity, an entry of a record's table that
//                     the request names by the entry's own key (the HeroDBEntity of its heroId, the
//                     MerchantDBEntity of its merchantId), a collection of the type of a record's
//                     member (the merchants, the mails, the guardian chests ...), limited to the keys
//                     that the request lists where it lists some. Left empty: every other list,
//                     dictionary and set, and every other value at its default. Then what the action
//                     yields, by a Yield method of the other files of this folder: draws and exchanges
//                     (Draws.cs), a chest's, gift's or sweep's items, a name, a code (Yields.cs), the
//                     world's other players (Players.cs), guilds and raid bosses (Guilds.cs).
//   Events: a SendChatMessageRequest also sends its message back to the same connection as a
//                     SendChatMessageEvent (code 1), as the room's broadcast. No other event; no timer.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using Dorvimex.Core.Data;
using Dorvimex.Core.DataStructures;
using Dorvimex.Core.Photon;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.XData;
using Dorvimex.Game.XOperation;
using ExitGames.Client.Photon;
using ProtoBuf;

namespace GameServer
{
    public partial class LoopbackGameServer : IDisposable
    {
        /// <summary>What one connection has told the server.</summary>
        class Session
        {
            public MemberDBEntity member;
            public int serverId;
        }

        /// <summary>Each request class of the game (a prototype) by its code.</summary>
        static readonly Dictionary<byte, RequestBase> RequestPrototypes = new Dictionary<byte, RequestBase>();

        /// <summary>The response class that the client registers for each code.</summary>
        static readonly Dictionary<byte, Type> ResponseTypes = new Dictionary<byte, Type>();

        static LoopbackGameServer()
        {
            foreach (Type type in typeof(ResponseBase).Assembly.GetTypes())
            {
                if (type.IsAbstract)
                {
                    continue;
                }
                if (typeof(RequestBase).IsAssignableFrom(type))
                {
                    RequestBase prototype = (RequestBase)Activator.CreateInstance(type, true);
                    RequestPrototypes[prototype.Code] = prototype;
                }
                else if (typeof(ResponseBase).IsAssignableFrom(type))
                {
                    ResponseTypes[((ResponseBase)Activator.CreateInstance(type, true)).Code] = type;
                }
            }
        }

        readonly TcpListener listener;
        readonly object m_lock = new object();
        readonly Dictionary<string, MemberDBEntity> membersByAccount = new Dictionary<string, MemberDBEntity>();
        readonly Dictionary<int, PlayerData> playersByMember = new Dictionary<int, PlayerData>();

        public int Port { get; private set; }

        /// <summary>The asset bundles that a version check announces (none unless set).</summary>
        public TotalAssetBundleVersion AssetBundleVersion = new TotalAssetBundleVersion();

        /// <summary>
        /// The table bundle (CSVData.unity3d, as DataBundle builds it) whose tables the server reads
        /// before it makes a new player's record; none unless set.
        /// </summary>
        public string TableBundle;

        /// <summary>
        /// Held while a request is answered. A host that runs the game in the same process hands in
        /// the lock that it holds over each frame, so that the server reads the tables that both
        /// share between frames, as a remote server's answer arrives between them.
        /// </summary>
        public object Gate = new object();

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

                        List<EventBase> events = new List<EventBase>();
                        ResponseBase response;
                        string responseText = null;
                        List<string> eventTexts = new List<string>();
                        lock (Gate)
                        {
                            response = Answer(request.OperationCode, operationId, collector.Data ?? string.Empty, session, events);
                            if (response != null)
                            {
                                response.operationId = operationId;
                                responseText = response.Serialize();
                            }
                            eventTexts.AddRange(events.ConvertAll(serverEvent => serverEvent.Serialize()));
                        }
                        if (response != null)
                        {
                            Send(stream, response.Code, responseText, false);
                        }
                        for (int i = 0; i < events.Count; i++)
                        {
                            Send(stream, events[i].Code, eventTexts[i], true);
                        }
                    }
                }
                catch (Exception e)
                {
                    Console.WriteLine("[GameServer] connection closed: " + e.Message);
                }
            }
        }

        /// <summary>
        /// The answer to one whole request: the special answers of the start, else the generic rule
        /// (Respond). Null when no request class of the game has that code.
        /// </summary>
        ResponseBase Answer(byte code, int operationId, string text, Session session, List<EventBase> events)
        {
            RequestBase prototype;
            Type responseType;
            if (!RequestPrototypes.TryGetValue(code, out prototype) || !ResponseTypes.TryGetValue(code, out responseType))
            {
                Console.WriteLine("[GameServer] no answer for operation " + code);
                return null;
            }
            RequestBase request = prototype.CreateInstanceFromString(text);
            ResponseBase response;
            string detail = string.Empty;
            if (request is VersionCheckRequest)
            {
                VersionCheckRequest versionCheck = (VersionCheckRequest)request;
                detail = " " + versionCheck.VersionText + " " + versionCheck.DeviceType;
                response = new VersionCheckResponse(VersionCheckResultCode.Succeed, versionCheck.Version, AssetBundleVersion, new Dictionary<string, byte[]>());
            }
            else if (request is LogInRequest)
            {
                LogInRequest logIn = (LogInRequest)request;
                MemberDBEntity member = logIn.member ?? new MemberDBEntity();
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
                session.serverId = logIn.serverId;
                detail = " " + member.fromType + " " + account + " server " + logIn.serverId + ": member " + member.memberKey;
                response = new LogInResponse(GameOPResultCode.Success, member, logIn.legacyCode ?? string.Empty);
            }
            else if (session.member == null)
            {
                detail = " before a login";
                response = new FailSequenceResponse(operationId);
            }
            else
            {
                lock (m_lock)
                {
                    PlayerData playerData = PlayerOf(session);
                    if (request is GetAllDataRequest)
                    {
                        detail = ": player " + playerData.playerDBEntity.playerKey;
                        response = new GetAllDataResponse(playerData, ((GetAllDataRequest)request).ignoreDataType, Events(), new Dictionary<PlayerPartialData, HeroDBEntity>());
                    }
                    else if (request is GetXDataRequest)
                    {
                        response = new GetXDataResponse(Events());
                    }
                    else
                    {
                        response = Respond(request, responseType, playerData);
                    }
                    // The player's own chat message comes back to its room, as the server's broadcast.
                    if (request is SendChatMessageRequest)
                    {
                        events.Add(new SendChatMessageEvent(((SendChatMessageRequest)request).chatMessage));
                    }
                }
            }
            Console.WriteLine("[GameServer] " + request.GetType().Name + " -> " + response.GetType().Name + detail);
            return response;
        }

        /// <summary>
        /// The rule for every request without a special answer: the response class of the request's
        /// code, filled by Fill from the request and the player's record. The mail list carries the
        /// mails that the player's record holds. Then what the action yields, where a Yield method of
        /// this server takes that request and response (the other files of this folder).
        /// </summary>
        ResponseBase Respond(RequestBase request, Type responseType, PlayerData playerData)
        {
            ResponseBase response = (ResponseBase)Activator.CreateInstance(responseType, true);
            Fill(response, request, playerData, 0);
            MethodInfo yield = GetType().GetMethod("Yield", BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { request.GetType(), responseType, typeof(PlayerData) }, null);
            if (yield != null)
            {
                yield.Invoke(this, new object[] { request, response, playerData });
            }
            return response;
        }

        /// <summary>
        /// Fills each member that goes over the wire (ProtoMember) of a response, or of an object that
        /// it carries (two levels down), by one rule:
        ///   a member that the request has by the same name and an assignable type: the request's value;
        ///   a result (an enum with a Success or Succeed value, a bool named Success or Succeed): success;
        ///   a PlayerDBEntity: the player's own; an entry of a record's table: the record's of the key
        ///     that the request carries under the entry's own name for it (heroId, merchantId);
        ///   a collection of a record member's type: the record's, limited to the keys the request lists;
        ///   a list, dictionary, set or array that is null: empty;
        ///   another object: filled by this rule; when it is null, one is made and kept if the request
        ///   filled a member of it or it holds lists (a container such as GuildContainer), and it
        ///   names no table row that the tables lack (no record of content the server does not have);
        ///   a set of an enum that names members of the object (GuildContainer's dataTypeSet): the
        ///   names of those members that hold something.
        /// Everything else keeps its default. True when the request filled a member.
        /// </summary>
        static bool Fill(object target, RequestBase request, PlayerData playerData, int depth)
        {
            bool fromRequest = false;
            List<MemberInfo> members = WireMembers(target.GetType());
            foreach (MemberInfo member in members)
            {
                Type type = TypeOf(member);
                if (member.Name == "operationId")
                {
                    continue;
                }
                MemberInfo source = WireMembers(request.GetType()).Find(m => m.Name == member.Name && type.IsAssignableFrom(TypeOf(m)));
                object value = Get(member, target);
                if (source != null)
                {
                    value = Get(source, request);
                    fromRequest = fromRequest || (value != null && !value.Equals(type.IsValueType ? Activator.CreateInstance(type) : null));
                }
                else if (type.IsEnum && (Enum.IsDefined(type, "Success") || Enum.IsDefined(type, "Succeed")))
                {
                    value = Enum.Parse(type, Enum.IsDefined(type, "Success") ? "Success" : "Succeed");
                }
                else if (type == typeof(bool) && (member.Name == "Success" || member.Name == "Succeed"))
                {
                    value = true;
                }
                else if (type == typeof(PlayerDBEntity))
                {
                    value = playerData.playerDBEntity;
                }
                else if (EntryOf(type, request, playerData) != null)
                {
                    value = EntryOf(type, request, playerData);
                }
                else if (IsCollection(type) && RecordPart(type, request, playerData) != null)
                {
                    value = RecordPart(type, request, playerData);
                }
                else if (type.IsArray)
                {
                    value = value ?? Array.CreateInstance(type.GetElementType(), 0);
                }
                else if (IsCollection(type))
                {
                    value = value ?? Activator.CreateInstance(type, true);
                }
                else if (type.IsClass && type != typeof(string) && depth < 2)
                {
                    if (value != null)
                    {
                        Fill(value, request, playerData, depth + 1);
                    }
                    else if (type.GetConstructor(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, Type.EmptyTypes, null) != null)
                    {
                        value = Activator.CreateInstance(type, true);
                        bool filled = Fill(value, request, playerData, depth + 1);
                        fromRequest = fromRequest || filled;
                        if (!(filled || WireMembers(type).Exists(m => IsCollection(TypeOf(m)))) || LacksTableRow(value))
                        {
                            value = null;
                        }
                    }
                }
                Set(member, target, value);
            }
            foreach (MemberInfo member in members)
            {
                Type type = TypeOf(member);
                if (!type.IsGenericType || type.GetGenericTypeDefinition() != typeof(HashSet<>) || !type.GetGenericArguments()[0].IsEnum)
                {
                    continue;
                }
                object set = Get(member, target);
                foreach (MemberInfo named in members)
                {
                    if (named != member && Enum.IsDefined(type.GetGenericArguments()[0], named.Name) && Get(named, target) != null)
                    {
                        type.GetMethod("Add").Invoke(set, new object[] { Enum.Parse(type.GetGenericArguments()[0], named.Name) });
                    }
                }
            }
            return fromRequest;
        }

        /// <summary>
        /// The player's own record entry of this type that the request names by the entry's own key
        /// member (a HeroDBEntity by the request's heroId, a MerchantDBEntity by its merchantId), if
        /// the record holds one.
        /// </summary>
        static object EntryOf(Type type, RequestBase request, PlayerData playerData)
        {
            foreach (FieldInfo field in WireMembers(typeof(PlayerData)).OfType<FieldInfo>())
            {
                Type[] arguments = field.FieldType.IsGenericType ? field.FieldType.GetGenericArguments() : Type.EmptyTypes;
                if (arguments.Length != 2 || arguments[1] != type || !typeof(IDictionary).IsAssignableFrom(field.FieldType))
                {
                    continue;
                }
                foreach (MemberInfo key in WireMembers(request.GetType()).Where(m => TypeOf(m) == arguments[0] && WireMembers(type).Exists(e => e.Name == m.Name)))
                {
                    IDictionary table = (IDictionary)field.GetValue(playerData);
                    object id = Get(key, request);
                    if (id != null && table.Contains(id))
                    {
                        return table[id];
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// A copy of the player's record member of this collection type (the merchants, the mails,
        /// the guardian chests ...), limited to the keys that the request lists where it lists some
        /// (GetMerchantDataRequest.merchantIdList); null when the record has no member of the type. The
        /// heroes go only by the request's heroId (a mercenary list is not all the heroes).
        /// </summary>
        static object RecordPart(Type type, RequestBase request, PlayerData playerData)
        {
            FieldInfo field = WireMembers(typeof(PlayerData)).OfType<FieldInfo>().FirstOrDefault(f => f.FieldType == type && f.Name != "heroDictionary");
            IDictionary table = field == null ? null : field.GetValue(playerData) as IDictionary;
            if (table == null)
            {
                return null;
            }
            Type keyType = type.GetGenericArguments()[0];
            MemberInfo keyList = WireMembers(request.GetType()).Find(m => typeof(IEnumerable<>).MakeGenericType(keyType).IsAssignableFrom(TypeOf(m)) && TypeOf(m) != typeof(string));
            List<object> keys = keyList == null || Get(keyList, request) == null ? new List<object>() : ((IEnumerable)Get(keyList, request)).Cast<object>().ToList();
            IDictionary part = (IDictionary)Activator.CreateInstance(type, true);
            foreach (DictionaryEntry entry in table)
            {
                if (keys.Count == 0 || keys.Contains(entry.Key))
                {
                    part.Add(entry.Key, entry.Value);
                }
            }
            return part;
        }

        static bool IsCollection(Type type)
        {
            return typeof(IEnumerable).IsAssignableFrom(type) && type != typeof(string);
        }

        /// <summary>True when a property of the record that looks up a table row (excelData ...) finds none.</summary>
        static bool LacksTableRow(object record)
        {
            foreach (PropertyInfo property in record.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (property.GetIndexParameters().Length == 0 && KeyOf(property.PropertyType) != null && !property.IsDefined(typeof(ProtoMemberAttribute), true))
                {
                    object row;
                    try
                    {
                        row = property.GetValue(record);
                    }
                    catch (TargetInvocationException)
                    {
                        row = null;
                    }
                    if (row == null)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        static readonly Dictionary<Type, List<MemberInfo>> wireMembers = new Dictionary<Type, List<MemberInfo>>();

        /// <summary>The public fields and properties of a type that protobuf carries.</summary>
        static List<MemberInfo> WireMembers(Type type)
        {
            lock (wireMembers)
            {
                List<MemberInfo> members;
                if (!wireMembers.TryGetValue(type, out members))
                {
                    members = new List<MemberInfo>();
                    foreach (MemberInfo member in type.GetMembers(BindingFlags.Public | BindingFlags.Instance))
                    {
                        PropertyInfo property = member as PropertyInfo;
                        bool usable = member is FieldInfo || (property != null && property.CanRead && property.CanWrite && property.GetIndexParameters().Length == 0);
                        if (usable && member.IsDefined(typeof(ProtoMemberAttribute), true))
                        {
                            members.Add(member);
                        }
                    }
                    wireMembers[type] = members;
                }
                return members;
            }
        }

        static Type TypeOf(MemberInfo member)
        {
            return member is FieldInfo ? ((FieldInfo)member).FieldType : ((PropertyInfo)member).PropertyType;
        }

        static object Get(MemberInfo member, object target)
        {
            return member is FieldInfo ? ((FieldInfo)member).GetValue(target) : ((PropertyInfo)member).GetValue(target);
        }

        static void Set(MemberInfo member, object target, object value)
        {
            if (member is FieldInfo)
            {
                ((FieldInfo)member).SetValue(target, value);
            }
            else
            {
                ((PropertyInfo)member).SetValue(target, value);
            }
        }

        /// <summary>
        /// The member's player record on this server. At its first request a new player's, made as the
        /// game makes one (PlayerData.init, then ImportTutorialDataGOP, as DataManager's fake data
        /// does), given the heroes and items of NewPlayer.csv by the game's own GainHeroGOP and
        /// GainItemGOP. Called under m_lock, once the client has loaded the tables (the server runs in
        /// the client's process).
        /// </summary>
        PlayerData PlayerOf(Session session)
        {
            PlayerData playerData;
            if (!playersByMember.TryGetValue(session.member.memberKey, out playerData))
            {
                LoadTables();
                playerData = new PlayerData();
                playerData.init();
                playerData.playerDBEntity.playerKey = session.member.memberKey;
                playerData.playerDBEntity.memberKey = session.member.memberKey;
                playerData.playerDBEntity.serverId = session.serverId;
                playerData.playerDBEntity.registerTime = DateTime.Now;
                new ImportTutorialDataGOP().execute(playerData);
                foreach (string[] row in NewPlayerRows())
                {
                    GameOPBase gop;
                    if (row[0] == "event")
                    {
                        continue;
                    }
                    if (row[0] == "stock")
                    {
                        AddStock(playerData, row[1], int.Parse(row[2]));
                        continue;
                    }
                    if (row[0] == "chest")
                    {
                        playerData.guardianChestTable[int.Parse(row[1])] = new GuardianChestDBEntity { chestGroupId = int.Parse(row[1]), currentCount = int.Parse(row[2]), previousChargeTime = DateTime.Now };
                        continue;
                    }
                    if (row[0] == "farquest")
                    {
                        AddFarQuestPlace(playerData, int.Parse(row[1]), int.Parse(row[2]), row[3]);
                        continue;
                    }
                    if (row[0] == "mail")
                    {
                        int mailKey = playerData.mailDictionary.Count + 1;
                        playerData.mailDictionary[mailKey] = new MailDBEntity { mailKey = mailKey, senderName = string.Empty, title = string.Empty, content = string.Empty,
                            giftItems = new List<ItemDBEntity> { new ItemDBEntity(int.Parse(row[1]), int.Parse(row[2])) }, mailTime = DateTime.Now, realSendingTime = DateTime.Now };
                        continue;
                    }
                    if (row[0] == "hero")
                    {
                        gop = new GainHeroGOP(int.Parse(row[1]));
                    }
                    else if (row[0] == "item")
                    {
                        gop = new GainItemGOP(int.Parse(row[1]), int.Parse(row[2]));
                    }
                    else
                    {
                        continue;
                    }
                    GameOPResultCode result = gop.execute(playerData);
                    if (!result.IsGeneralSuccsess())
                    {
                        Console.WriteLine("[GameServer] NewPlayer.csv " + string.Join(",", row) + ": " + result);
                    }
                }
                playersByMember[session.member.memberKey] = playerData;
            }
            playerData.memberDBEntity = session.member;
            playerData.serverTime = DateTime.Now;
            return playerData;
        }

        /// <summary>
        /// The running events that the operators set, from the "event" rows of NewPlayer.csv (event,
        /// key, XOpeartionType, what it holds): each an enabled XOperationBase of that key and type,
        /// for every server, open at all times (empty time strings), with its one extension of the
        /// same key: an ExtraDailyBonus the day-1 item ("itemId:quantity"), an ItemExchange the items
        /// paid and gained (the game's item lists, "itemId:quantity;..."), once; a BuyableGift the
        /// GiftExcelEntity id; a PackageMissionMain its sub-events, the keys of its days in order
        /// ("key:key", the last its final day), and a PackageMissionSub (a day) its missions
        /// (MissionExcelEntity ids "id:id"), each extension row keyed by the key or id it names; a
        /// LeaderBoard its XopLeaderboardExcelEntity id.
        /// Other types carry only their base.
        /// </summary>
        static XWholeDatas Events()
        {
            XWholeDatas xData = new XWholeDatas();
            foreach (string[] row in NewPlayerRows().Where(r => r[0] == "event"))
            {
                int key = int.Parse(row[1]);
                XOpeartionType type = (XOpeartionType)Enum.Parse(typeof(XOpeartionType), row[2]);
                xData.xOperationBaseList.Add(new XOperationBase { key = key, opeationType = type, isEnable = true, strName = string.Empty, strDesc = string.Empty,
                    strTime = string.Empty, pic = string.Empty, leftPic = string.Empty, strWorkingTimeJudger = string.Empty, strDisplayTimeJudger = string.Empty });
                if (type == XOpeartionType.ExtraDailyBonus)
                {
                    xData.xOperationDailyList.Add(new XOperation_Daily { key = key, xOp_key = key, dayCount = 1, stringNormalItem = row[3] });
                }
                else if (type == XOpeartionType.ItemExchange)
                {
                    xData.xOperationExchangeList.Add(new XOperation_Exchange { key = key, xOp_key = key, strName = string.Empty, strPayItems = row[3], strGainItems = row[4], allowTimes = 1 });
                }
                else if (type == XOpeartionType.BuyableGift)
                {
                    xData.xOperationGiftList.Add(new XOperation_Gift { key = key, xOp_key = key, giftId = int.Parse(row[3]) });
                }
                else if (type == XOpeartionType.PackageMissionMain)
                {
                    foreach (string sub in row[3].Split(':'))
                    {
                        xData.xOperationSubList.Add(new XOperation_Sub { key = int.Parse(sub), xOp_key = key, subXOPKey = int.Parse(sub) });
                    }
                }
                else if (type == XOpeartionType.LeaderBoard)
                {
                    xData.xOperationLeaderboardList.Add(new XOperation_LeaderBoard { key = key, xOp_key = key, leaderBoardId = int.Parse(row[3]) });
                }
                else if (type == XOpeartionType.PackageMissionSub)
                {
                    foreach (string mission in row[3].Split(':'))
                    {
                        xData.xOperationMissionList.Add(new XOperation_Mission { key = int.Parse(mission), xOp_key = key, missionId = int.Parse(mission) });
                    }
                }
            }
            return xData;
        }

        /// <summary>
        /// Puts on the merchant's shelf of the record what a row of MerchantItemTypeExcelEntity sells
        /// there at its price for that merchant, one slot each after the slots it holds. The stock
        /// has no update time: the client asks for it each time it opens the shop.
        /// </summary>
        static void AddStock(PlayerData playerData, string merchantId, int itemTypeId)
        {
            MerchantDBEntity merchant;
            if (!playerData.merchantDictionary.TryGetValue(merchantId, out merchant))
            {
                merchant = new MerchantDBEntity { merchantId = merchantId };
                playerData.merchantDictionary[merchantId] = merchant;
            }
            MerchantItemTypeExcelEntity itemType = DataWithIDManager<MerchantItemTypeExcelEntity, int>.Instance.GetDataByID(itemTypeId);
            foreach (DorvimexTuple<ItemDBEntity, ItemDBEntity, int> sold in itemType.getSellingItems(playerData, merchantId))
            {
                int pos = merchant.itemTable.Count;
                merchant.itemTable[pos] = new MerchantItemDBEntity { pos = pos, soldItemId = sold.item1.itemId, soldItemQuantity = sold.item1.quantity,
                    priceItemId = sold.item2.itemId, priceItemQuantity = sold.item2.quantity, itemTypeId = sold.item3 };
            }
        }

        /// <summary>
        /// Puts on the record's far-quest map, at a place (1 on), the opponents that the operators'
        /// row names (a FarQuestStageExcelEntity id: its waves and monsters, at the level of that
        /// place's FarQuestLevelExcelEntity row) and the chest after them ("itemId:quantity;..."),
        /// as the server's roll would leave them; the answers carry them as record parts.
        /// </summary>
        static void AddFarQuestPlace(PlayerData playerData, int place, int stageId, string chestItems)
        {
            playerData.farQuestEnemyTable[place] = new FarQuestEnemyDBEntity { enemyWaveCount = place, enemyId = stageId, createTime = DateTime.Now };
            playerData.farQuestChestTable[place] = new FarQuestChestDBEntity { waveCount = place, chestItemStr = chestItems };
        }

        /// <summary>
        /// Loads each table of TableBundle into the game's table managers as GameExcelManagerLoader
        /// does (the client, in the same process, loads its own tables only after the login; both
        /// read the same bundle, and the server does so between the client's frames, under Gate).
        /// </summary>
        void LoadTables()
        {
            if (TableBundle == null)
            {
                return;
            }
            using (ZipArchive bundle = ZipFile.OpenRead(TableBundle))
            {
                foreach (ZipArchiveEntry entry in bundle.Entries)
                {
                    string name = Path.GetFileNameWithoutExtension(entry.Name);
                    Type rowType = typeof(ResponseBase).Assembly.GetTypes().FirstOrDefault(t => t.Name == name && !t.IsAbstract && KeyOf(t) != null);
                    if (rowType == null)
                    {
                        continue;
                    }
                    Type managerType = typeof(DataWithIDManager<,>).MakeGenericType(rowType, KeyOf(rowType));
                    object manager = managerType.GetProperty("Instance").GetValue(null);
                    MemoryStream bytes = new MemoryStream();
                    using (Stream stream = entry.Open())
                    {
                        stream.CopyTo(bytes);
                    }
                    bytes.Position = 0;
                    managerType.GetProperty("DataStream").SetValue(manager, bytes);
                    managerType.GetMethod("Initialize").Invoke(manager, new object[] { true });
                }
            }
        }

        /// <summary>The key type K of a table row class (a DataWithID&lt;K&gt;), else null.</summary>
        static Type KeyOf(Type rowType)
        {
            for (Type t = rowType; t != null; t = t.BaseType)
            {
                if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(DataWithID<>))
                {
                    return t.GetGenericArguments()[0];
                }
            }
            return null;
        }

        /// <summary>
        /// The rows of NewPlayer.csv beside the server (kind, id, quantity), after its two header lines:
        /// "hero" rows name HeroExcelEntity ids, "item" rows ItemExcelEntity ids and their quantity,
        /// "stock" rows a MerchantExcelEntity id and the MerchantItemTypeExcelEntity id of what the
        /// operators put on that merchant's shelf, "mail" rows the ItemExcelEntity id and quantity
        /// that a mail from the operators carries (its texts empty), "chest" rows a
        /// GuardianChestGroupExcelEntity id and the charges that the player's chest of it holds,
        /// "farquest" rows a place on the far quest's map, its opponents' FarQuestStageExcelEntity
        /// id and the items of the chest after it.
        /// </summary>
        static List<string[]> NewPlayerRows()
        {
            List<string[]> rows = new List<string[]>();
            string[] lines = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "NewPlayer.csv"));
            for (int i = 2; i < lines.Length; i++)
            {
                if (lines[i].Trim().Length > 0)
                {
                    rows.Add(lines[i].Split(','));
                }
            }
            return rows;
        }

        /// <summary>Sends a response's or an event's text in parts of at most OperationMaxLength characters.</summary>
        static void Send(NetworkStream stream, byte code, string text, bool isEvent)
        {
            text = text ?? string.Empty;
            int start = 0;
            int part = 0;
            do
            {
                int length = Math.Min(OperationBase.OperationMaxLength, text.Length - start);
                Dictionary<byte, object> parameters = new Dictionary<byte, object>();
                parameters[(byte)PhotonDataPartCollectorKey.Data] = text.Substring(start, length);
                parameters[(byte)PhotonDataPartCollectorKey.Part] = part;
                parameters[(byte)PhotonDataPartCollectorKey.IsLastPart] = start + length >= text.Length;
                object message;
                if (isEvent)
                {
                    message = new EventData { Code = code, Parameters = parameters };
                }
                else
                {
                    message = new OperationResponse { OperationCode = code, Parameters = parameters };
                }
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
