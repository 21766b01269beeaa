/*
 * Defines the protobuf messages for chat: broadcasting an invite with a level limit, joining and
 * leaving the chat rooms, sending a message, and the event that carries a message. Request and
 * response pairs return the same byte Code, and each request names a SubSystemType member through
 * levelConstraintName. Each class serializes through OperationBase. CreateInstanceFromString
 * creates an empty instance with the private constructor and lets Deserialize copy fields from a
 * decoded copy. SendChatMessageEvent derives from EventBase rather than the request and response
 * bases, but follows the same rebuild pattern.
 */
using System.Collections.Generic;
using ProtoBuf;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Photon.Operations
{
    /// <summary>
    /// Request under code 132 carrying playerLevelLimit, which is passed on exactly as the caller
    /// gives it.
    /// </summary>
    [ProtoContract]
    public class InviteBroadcastRequest : Core.Photon.Operations.RequestBase
    {
        public override byte Code
        {
            get { return 132; }
        }

        [ProtoMember(10)]
        public int playerLevelLimit;

        /// <summary>
        /// Returns "NoConstraint", while the other chat requests here return "ChatPage"; nameof
        /// fixes the string at compile time.
        /// </summary>
        public override string levelConstraintName
        {
            get { return nameof(Game.Utilities.SubSystemType.NoConstraint); }
        }

        private InviteBroadcastRequest()
        {
        }

        public InviteBroadcastRequest(int playerLevelLimit)
        {
            this.playerLevelLimit = playerLevelLimit;
        }


        /// <summary>
        /// Uses the private constructor, so playerLevelLimit is 0 if decoding yields null.
        /// </summary>
        public override Core.Photon.Operations.RequestBase CreateInstanceFromString(string str)
        {
            var request = new InviteBroadcastRequest();
            request.Deserialize(str);
            return request;
        }

        public override string Serialize()
        {
            return Core.Photon.Operations.OperationBase.Serialize(this);
        }

        public override void Deserialize(string str)
        {
            InviteBroadcastRequest request = Core.Photon.Operations.OperationBase.Deserialize<InviteBroadcastRequest>(str);
            if (null != request)
            {

                this.playerLevelLimit = request.playerLevelLimit;
            }
        }
    }




    /// <summary>
    /// Reply to the invite broadcast under code 132, holding only the result code.
    /// </summary>
    [ProtoContract]
    public class InviteBroadcastResponse : Core.Photon.Operations.ResponseBase
    {
        public override byte Code
        {
            get { return 132; }
        }

        [ProtoMember(10)]
        public GameOPResultCode result;

        private InviteBroadcastResponse()
        {
        }

        public InviteBroadcastResponse(GameOPResultCode result)
        {
            this.result = result;
        }

        public override Core.Photon.Operations.ResponseBase CreateInstanceFromString(string str)
        {
            var response = new InviteBroadcastResponse();
            response.Deserialize(str);
            return response;
        }

        public override string Serialize()
        {
            return Core.Photon.Operations.OperationBase.Serialize(this);
        }

        public override void Deserialize(string str)
        {
            InviteBroadcastResponse response = Core.Photon.Operations.OperationBase.Deserialize<InviteBroadcastResponse>(str);
            if (null != response)
            {
                this.result = response.result;
            }
        }
    }




    /// <summary>
    /// Request under code 29 to join the chat rooms. It has no data members, so only its type and
    /// Code tell it apart.
    /// </summary>
    [ProtoContract]
    public class JoinChatRoomsRequest : Core.Photon.Operations.RequestBase
    {
        public override byte Code
        {
            get { return 29; }
        }

        
        public override string levelConstraintName
        {
            get { return nameof(Game.Utilities.SubSystemType.ChatPage); }
        }

        private JoinChatRoomsRequest()
        {
        }

        /// <summary>
        /// The int argument is ignored. This constructor gives outside code a way to create an
        /// instance, because the parameterless one is private.
        /// </summary>
        public JoinChatRoomsRequest(int redundantInt)
        {
        }


        public override Core.Photon.Operations.RequestBase CreateInstanceFromString(string str)
        {
            var request = new JoinChatRoomsRequest();
            request.Deserialize(str);
            return request;
        }

        public override string Serialize()
        {
            return Core.Photon.Operations.OperationBase.Serialize(this);
        }

        /// <summary>
        /// There are no fields to copy, so the null check leaves nothing to do beyond decoding the
        /// string.
        /// </summary>
        public override void Deserialize(string str)
        {
            JoinChatRoomsRequest request = Core.Photon.Operations.OperationBase.Deserialize<JoinChatRoomsRequest>(str);
            if (null != request)
            {
            }
        }
    }




    /// <summary>
    /// Reply to joining under code 29: the result code and a QueueOfChatMessage for each
    /// ChatMessageType.
    /// </summary>
    [ProtoContract]
    public class JoinChatRoomsResponse : Core.Photon.Operations.ResponseBase
    {
        public override byte Code
        {
            get { return 29; }
        }

        /// <summary>
        /// Tag 5 sits below chatMessages' 10; tags only need to be unique, and decoding matches
        /// them by number.
        /// </summary>
        [ProtoMember(5)]
        public GameOPResultCode result;

        /// <summary>
        /// protobuf-net writes a dictionary as repeated key and value entries. Deserialize then
        /// replaces this dictionary with the decoded one rather than merging into it.
        /// </summary>
        [ProtoMember(10)]
        public Dictionary<ChatMessageType, QueueOfChatMessage> chatMessages = new Dictionary<ChatMessageType, QueueOfChatMessage>();

        private JoinChatRoomsResponse()
        {
        }

        /// <summary>
        /// Stores the caller's dictionary by reference; entries added to it before Serialize are
        /// sent with the message.
        /// </summary>
        public JoinChatRoomsResponse(GameOPResultCode result, Dictionary<ChatMessageType, QueueOfChatMessage> chatMessages)
        {
            this.result = result;
            this.chatMessages = chatMessages;
        }

        public override Core.Photon.Operations.ResponseBase CreateInstanceFromString(string str)
        {
            var response = new JoinChatRoomsResponse();
            response.Deserialize(str);
            return response;
        }

        public override string Serialize()
        {
            return Core.Photon.Operations.OperationBase.Serialize(this);
        }

        public override void Deserialize(string str)
        {
            JoinChatRoomsResponse response = Core.Photon.Operations.OperationBase.Deserialize<JoinChatRoomsResponse>(str);
            if (null != response)
            {
                this.result = response.result;
                this.chatMessages = response.chatMessages;
            }
        }
    }




    /// <summary>
    /// Request under code 30 to leave the chat rooms; like the join request, it has no data
    /// members.
    /// </summary>
    [ProtoContract]
    public class LeaveChatRoomsRequest : Core.Photon.Operations.RequestBase
    {
        public override byte Code
        {
            get { return 30; }
        }

        
        public override string levelConstraintName
        {
            get { return nameof(Game.Utilities.SubSystemType.ChatPage); }
        }

        private LeaveChatRoomsRequest()
        {
        }

        /// <summary>
        /// The argument is ignored, as in JoinChatRoomsRequest; it only makes a public constructor
        /// available.
        /// </summary>
        public LeaveChatRoomsRequest(int redundantInt)
        {
        }


        public override Core.Photon.Operations.RequestBase CreateInstanceFromString(string str)
        {
            var request = new LeaveChatRoomsRequest();
            request.Deserialize(str);
            return request;
        }

        public override string Serialize()
        {
            return Core.Photon.Operations.OperationBase.Serialize(this);
        }

        public override void Deserialize(string str)
        {
            LeaveChatRoomsRequest request = Core.Photon.Operations.OperationBase.Deserialize<LeaveChatRoomsRequest>(str);
            if (null != request)
            {
            }
        }
    }




    /// <summary>
    /// Reply to leaving under code 30, holding only the result code.
    /// </summary>
    [ProtoContract]
    public class LeaveChatRoomsResponse : Core.Photon.Operations.ResponseBase
    {
        public override byte Code
        {
            get { return 30; }
        }

        [ProtoMember(10)]
        public GameOPResultCode result;

        private LeaveChatRoomsResponse()
        {
        }

        public LeaveChatRoomsResponse(GameOPResultCode result)
        {
            this.result = result;
        }

        public override Core.Photon.Operations.ResponseBase CreateInstanceFromString(string str)
        {
            var response = new LeaveChatRoomsResponse();
            response.Deserialize(str);
            return response;
        }

        public override string Serialize()
        {
            return Core.Photon.Operations.OperationBase.Serialize(this);
        }

        public override void Deserialize(string str)
        {
            LeaveChatRoomsResponse response = Core.Photon.Operations.OperationBase.Deserialize<LeaveChatRoomsResponse>(str);
            if (null != response)
            {
                this.result = response.result;
            }
        }
    }




    /// <summary>
    /// Request under code 31 that carries one ChatMessage to be sent.
    /// </summary>
    [ProtoContract]
    public class SendChatMessageRequest : Core.Photon.Operations.RequestBase
    {
        public override byte Code
        {
            get { return 31; }
        }

        /// <summary>
        /// The initializer gives a non-null message to instances built by CreateInstanceFromString.
        /// The public constructor replaces it with the caller's object, so passing null there
        /// leaves it null.
        /// </summary>
        [ProtoMember(10)]
        public ChatMessage chatMessage = new ChatMessage();

        
        public override string levelConstraintName
        {
            get { return nameof(Game.Utilities.SubSystemType.ChatPage); }
        }

        private SendChatMessageRequest()
        {
        }

        public SendChatMessageRequest(ChatMessage chatMessage)
        {
            this.chatMessage = chatMessage;
        }


        public override Core.Photon.Operations.RequestBase CreateInstanceFromString(string str)
        {
            var request = new SendChatMessageRequest();
            request.Deserialize(str);
            return request;
        }

        public override string Serialize()
        {
            return Core.Photon.Operations.OperationBase.Serialize(this);
        }

        public override void Deserialize(string str)
        {
            SendChatMessageRequest request = Core.Photon.Operations.OperationBase.Deserialize<SendChatMessageRequest>(str);
            if (null != request)
            {
                this.chatMessage = request.chatMessage;
            }
        }
    }




    /// <summary>
    /// Reply to sending under code 31: the result, the costItem record, and afterServerWideCount as
    /// reported by the sender of the reply.
    /// </summary>
    [ProtoContract]
    public class SendChatMessageResponse : Core.Photon.Operations.ResponseBase
    {
        public override byte Code
        {
            get { return 31; }
        }

        [ProtoMember(10)]
        public GameOPResultCode result;

        /// <summary>
        /// Starts as a new ItemDBEntity rather than null, so a decoded reply without this member
        /// still holds an object.
        /// </summary>
        [ProtoMember(20)]
        public ItemDBEntity costItem = new ItemDBEntity();

        /// <summary>
        /// new int() is simply 0, the same as leaving the field unset.
        /// </summary>
        [ProtoMember(30)]
        public int afterServerWideCount = new int();

        private SendChatMessageResponse()
        {
        }

        public SendChatMessageResponse(GameOPResultCode result, ItemDBEntity costItem, int afterServerWideCount)
        {
            this.result = result;
            this.costItem = costItem;
            this.afterServerWideCount = afterServerWideCount;
        }

        public override Core.Photon.Operations.ResponseBase CreateInstanceFromString(string str)
        {
            var response = new SendChatMessageResponse();
            response.Deserialize(str);
            return response;
        }

        public override string Serialize()
        {
            return Core.Photon.Operations.OperationBase.Serialize(this);
        }

        public override void Deserialize(string str)
        {
            SendChatMessageResponse response = Core.Photon.Operations.OperationBase.Deserialize<SendChatMessageResponse>(str);
            if (null != response)
            {
                this.result = response.result;
                this.costItem = response.costItem;
                this.afterServerWideCount = response.afterServerWideCount;
            }
        }
    }




    /// <summary>
    /// Event under code 1 that wraps one ChatMessage. It derives from EventBase, so its Code is the
    /// event's code rather than an operation code shared with a request.
    /// </summary>
    [ProtoContract]
    public class SendChatMessageEvent : Core.Photon.Operations.EventBase
    {
        public override byte Code
        {
            get { return 1; }
        }

        [ProtoMember(10)]
        public ChatMessage chatMessage = new ChatMessage();

        private SendChatMessageEvent()
        {
        }

        public SendChatMessageEvent(ChatMessage chatMessage)
        {
            this.chatMessage = chatMessage;
        }

        /// <summary>
        /// Same two-step rebuild as the operations. If decoding yields null, the event keeps the
        /// empty ChatMessage from the initializer.
        /// </summary>
        public override Core.Photon.Operations.EventBase CreateInstanceFromString(string str)
        {
            var eventObject = new SendChatMessageEvent();
            eventObject.Deserialize(str);
            return eventObject;
        }

        public override string Serialize()
        {
            return Core.Photon.Operations.OperationBase.Serialize(this);
        }

        public override void Deserialize(string str)
        {
            SendChatMessageEvent eventObject = Core.Photon.Operations.OperationBase.Deserialize<SendChatMessageEvent>(str);
            if (null != eventObject)
            {
                this.chatMessage = eventObject.chatMessage;
            }
        }
    }
}
