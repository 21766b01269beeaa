/*
 * A protobuf chat message carrying its type, sender and receiver keys, time, text and the other
 * player's partial data, with a copy method and a readable text form.
 */
using System;
using ProtoBuf;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.EntityData;

namespace Dorvimex.Game.Entity
{
	[global::ProtoBuf.ProtoContract]
    public class ChatMessage : ICloneable
	{
		/// <summary>
		/// MemberwiseClone is shallow, so the copy shares the same targetPlayerData object.
		/// </summary>
		public object Clone()
		{
			return base.MemberwiseClone();
		}

		/// <summary>
		/// Uses SYSTEM as the name when targetPlayerData is null, giving for example "[type]
		/// SYSTEM: hello".
		/// </summary>
		public override string ToString()
		{
			var name = targetPlayerData != null ? targetPlayerData.nickName : "SYSTEM";
			return $"[{chatMessageType.ToString()}] {name}: {messageContent}";
		}

		[ProtoMember(10)]
		public ChatMessageType chatMessageType;

		[ProtoMember(20)]
		public int senderKey;

		[ProtoMember(30)]
		public int recieverkey;

		[ProtoMember(40)]
		public DateTime messageTime = default(DateTime);

		[ProtoMember(50)]
		public string messageContent = string.Empty;

		[ProtoMember(60)]
		public PlayerPartialData targetPlayerData = new PlayerPartialData();
    }
}
