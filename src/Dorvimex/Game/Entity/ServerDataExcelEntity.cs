/*
 * Describes one server row keyed by serverId, with an address and separate TCP and UDP ports.
 * serverIP joins the address with a port chosen by the configured connection type. getName falls
 * back to a plain label when localization isn't ready. Neither carries a tag, so only serverId,
 * serverAddress and the two ports are serialized.
 */
using Dorvimex.Core.Data;
using UnityEngine;
using Dorvimex.Core.Libraries.CSV;
using Dorvimex.SevenSouls.Utilities.Localization;
using Dorvimex.Game.Utilities;
using ProtoBuf;

namespace Dorvimex.Game.Entity
{
    [ProtoContract]
    public class ServerDataExcelEntity : DataWithID<int>
    {

        private static string s_ServerNameCategory = "ServerNameCategory";
		public ServerDataExcelEntity()
        {
        }

        public override int ID
        {
            get { return serverId; }
        }
        [ProtoMember(10)]
        [CSVData("serverId", Translator = "StringToInt")]
        public int serverId { get; set; }
        public string getName
        {
            get
            {
                if (Localizer.IsInitialized )
                    return Localizer.GetLocalization(s_ServerNameCategory, serverId.ToString(), true);
                else
                    return "Server No." + serverId;
            }
        }

        /// <summary>
        /// The UDP port is used for any CONNECTION_TYPE other than exactly TCP, and also when
        /// GameDefinitions.Instance is null.
        /// </summary>
        public string serverIP 
        { 
            get
            {
                if ( GameDefinitions.Instance!=null &&  GameDefinitions.Instance.CONNECTION_TYPE == "TCP")
                    return serverAddress + ":" + TcpPort;
                return serverAddress + ":" + UdpPort;
            }
            set
            {
                // Uses only the first two colon-separated parts, and both ports take the same
                // number. Text without a colon throws.
                string[] ss = value.Split(':');
                serverAddress = ss[0];
                TcpPort = int.Parse(ss[1]);
                UdpPort = int.Parse(ss[1]);
            }
        }

        [ProtoMember(20)]
        [CSVData("serverAddress")]
        public string serverAddress { get; set; }
        [ProtoMember(30)]
        [CSVData("TcpPort", Translator = "StringToInt")]
        public int TcpPort { get; set; }
        [ProtoMember(40)]
        [CSVData("UdpPort", Translator = "StringToInt")]
        public int UdpPort { get; set; }
        

        /// <summary>
        /// Produces (serverId)name:  address:port.
        /// </summary>
        public override string ToString()
        {
            return string.Format("({0}){1}:  {2}", serverId, getName, serverIP); 
        }
    }


    public class ServerDataExcelManager : DataWithIDManager<ServerDataExcelEntity, int>
    {

    }

}
