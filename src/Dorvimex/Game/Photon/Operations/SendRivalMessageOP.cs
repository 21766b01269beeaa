/*
 * Defines the wire pair for operation code 135: the request carries one message string, and the
 * response returns a result code with a RivalMessage. Each side is rebuilt from a string by
 * CreateInstanceFromString. That method makes a blank instance with the private constructor and
 * then lets Deserialize copy every field from the object OperationBase parses.
 */
using ProtoBuf;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Photon.Operations {
	/// <summary>
	/// Request packet for SendRivalMessage.
	/// </summary>
	[ProtoContract]
	public class SendRivalMessageRequest : RequestBase {
		/// <summary>
		/// Starts as an empty string, so an instance from the private constructor whose parse
		/// returns null still holds an empty message. The public constructor stores its argument
		/// unchanged, including null.
		/// </summary>
		[ProtoMember(10)]
		public string messageContent = string.Empty;	
		
		public override byte Code
		{
			get
			{
				return 135;
			}
		}
		
		public override string levelConstraintName
		{
			get
			{
				return SubSystemType.GuildPage.ToString();
			}
		}

		private SendRivalMessageRequest()
		{
		}
		
		public SendRivalMessageRequest(string messageContent)
		{
			this.messageContent = messageContent;
		}
		
		public override RequestBase CreateInstanceFromString(string str)
		{
			SendRivalMessageRequest req = new SendRivalMessageRequest();
			req.Deserialize(str);
			return req;
		}
		
		public override string Serialize()
        { 
            return OperationBase.Serialize(this);
        }
		
		public override void Deserialize(string str)
		{
			SendRivalMessageRequest newReq = OperationBase.Deserialize<SendRivalMessageRequest>(str);

			if(newReq != null)
			{
				this.messageContent = newReq.messageContent;
			}
			
		}
	}
	
	/// <summary>
	/// Response packet for SendRivalMessage.
	/// </summary>
	[ProtoContract]
	public class SendRivalMessageResponse : ResponseBase {
		[ProtoMember(10)]
		public GameOPResultCode resultCode;
	
		[ProtoMember(20)]
		public RivalMessage messageData;
		
		public override byte Code
		{
			get
			{
				return 135;
			}
		}
		
		private SendRivalMessageResponse()
		{
		}
		
		public SendRivalMessageResponse(GameOPResultCode resultCode, RivalMessage messageData)
		{
			this.resultCode = resultCode;
			this.messageData = messageData;
		}
		
		public override ResponseBase CreateInstanceFromString(string str)
		{
			SendRivalMessageResponse res = new SendRivalMessageResponse();
			res.Deserialize(str);
			return res;
		}
		
		public override string Serialize()
        { 
            return OperationBase.Serialize(this);
        }
		
		public override void Deserialize(string str)
		{
			SendRivalMessageResponse newRes = OperationBase.Deserialize<SendRivalMessageResponse>(str);
			
			// On a null parse, resultCode keeps its enum default and messageData stays null, so
			// readers should check messageData before use.
			if(newRes != null)
			{
				this.resultCode = newRes.resultCode;
				this.messageData = newRes.messageData;
			}
		}
	}
}
