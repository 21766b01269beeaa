using System.Collections.Generic;
using ProtoBuf;

namespace Dorvimex.Game.Entity
{
    /// <summary>
    /// The latest messages of one chat room, oldest first.
    /// </summary>
    [ProtoContract]
    public class QueueOfChatMessage
    {
        public Queue<ChatMessage> queue = new Queue<ChatMessage>();

        /// <summary>
        /// The queue as protobuf carries it (protobuf has no queue of its own): a list in queue
        /// order, filled just before writing and read back into the queue just after reading.
        /// </summary>
        [ProtoMember(10)]
        private List<ChatMessage> queueList = new List<ChatMessage>();

        [ProtoBeforeSerialization]
        private void beforeSerialization()
        {
            queueList = new List<ChatMessage>(queue);
        }

        [ProtoAfterDeserialization]
        private void afterDeserialization()
        {
            queue = new Queue<ChatMessage>(queueList);
        }
    }
}
