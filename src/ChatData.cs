/*
 * Keeps a bounded chat history per message type and hands every new message to one optional
 * listener. Messages come in through the Photon callback hooked up by initialize, or through
 * onRecieveCoopMessage, and both go through HandleSendChatMessageEventEvent. That handler trims
 * the type's queue to the game-wide cap, enqueues the message, then fires recieveChatCallback. The
 * dictionary is shared with callers, since getMessageByType and setChatMessageQueue hand over or
 * store live queue references rather than copies.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Photon.Operations;

public class ChatData
{
    /// <summary>
    /// Invoked after the message is already queued, so a listener reading the history sees the new
    /// message included.
    /// </summary>
    public Action<SendChatMessageEvent> recieveChatCallback;
    /// <summary>
    /// Each queue holds arrivals oldest first, so the tail is the most recently received message of
    /// that type.
    /// </summary>
    public Dictionary<ChatMessageType, Queue<ChatMessage>> chatMessageDictionary = new Dictionary<ChatMessageType, Queue<ChatMessage>>();

    /// <summary>
    /// 初始化 聊天設定
    /// </summary>
    public void initialize()
    {
        // Unregistering first means calling initialize more than once still leaves a single
        // registration, so each event is stored and forwarded once.
        DorvimexPhotonClientWrapper.Instance.unregisterCallback<SendChatMessageEvent>(HandleSendChatMessageEventEvent);
        DorvimexPhotonClientWrapper.Instance.registerCallback<SendChatMessageEvent>(HandleSendChatMessageEventEvent,false);
    }

    /// <summary>
    /// 設定聊天訊息佇列
    /// </summary>
    /// <param name="queue">聊天訊息列表</param>
    /// <param name="messageType">聊天類型</param>
    public void setChatMessageQueue(Queue<ChatMessage> queue, ChatMessageType messageType)
    {
        // A null argument becomes an empty queue, so later handlers and lookups never see a null
        // entry.
        if(queue == null)
        {
            queue = new Queue<ChatMessage>();
        }
        if(!chatMessageDictionary.ContainsKey(messageType))
        {
            // The caller's queue object itself is stored, so later arrivals are enqueued into it
            // and the caller sees them too.
            chatMessageDictionary.Add(messageType, queue);
        }
        else
        {
            chatMessageDictionary[messageType] = queue;
        }
    }

    /// <summary>
    /// 取得該聊天類型的所有聊天訊息
    /// </summary>
    /// <param name="messageType">聊天類型</param>
    /// <returns>所有聊天訊息</returns>
    public Queue<ChatMessage> getMessageByType(ChatMessageType messageType)
    {
        // An unknown type gets an empty queue created on demand, so the result is never null and
        // the entry persists afterwards.
        if (!chatMessageDictionary.ContainsKey(messageType))
        {
            chatMessageDictionary.Add(messageType, new Queue<ChatMessage>());
        }
        // This is the live queue, so dequeuing or clearing it changes the stored history.
        return chatMessageDictionary[messageType];
    }
    
    /// <summary>
    /// 收到聊天訊息callback
    /// </summary>
    /// <param name="eventInstance">聊天訊息</param>
    public void HandleSendChatMessageEventEvent(SendChatMessageEvent eventInstance)
    {
        // The queue is created on the first message of a type, so the handler never depends on
        // setChatMessageQueue having run.
        if (!chatMessageDictionary.ContainsKey(eventInstance.chatMessage.chatMessageType))
        {
            chatMessageDictionary.Add(eventInstance.chatMessage.chatMessageType, new Queue<ChatMessage>());
        }

        // 移除最舊了訊息
        if (chatMessageDictionary[eventInstance.chatMessage.chatMessageType].Count >= GameDefinitions.Instance.MAXIMUM_CHAT_MESSAGE_IN_ONE_ROOM)
        {
            // Dropping one message per arrival holds a full queue at its size. With a cap of 50, a
            // queue of 50 goes to 49, then back to 50 after the enqueue.
            chatMessageDictionary[eventInstance.chatMessage.chatMessageType].Dequeue();
        }

        // 加入新訊息
        chatMessageDictionary[eventInstance.chatMessage.chatMessageType].Enqueue(eventInstance.chatMessage);

        if (recieveChatCallback != null)
        {
            recieveChatCallback(eventInstance);
        }
    }

    /// <summary>
    /// 取得時間最晚的聊天訊息
    /// </summary>
    /// <param name="ignoreTypes">要忽略的聊天類型</param>
    /// <returns>時間最晚的聊天訊息</returns>
    public ChatMessage getLastChatMessage(HashSet<ChatMessageType> ignoreTypes = null)
    {
        ChatMessage result = null;
        // Each type contributes its tail as a candidate, and the candidate with the greatest
        // messageTime wins.
        foreach (KeyValuePair<ChatMessageType, Queue<ChatMessage>> keyPairValue in chatMessageDictionary)
        {
            // A null ignore set means every type is considered.
            if (ignoreTypes != null && ignoreTypes.Contains(keyPairValue.Key))
            {
                continue;
            }
            ChatMessage temp = null;
            if (keyPairValue.Value.Count > 0)
            {
                // Last() walks the whole queue to reach the tail.
                temp = keyPairValue.Value.Last();
                // The strict comparison keeps the first candidate found when two messageTime
                // values are equal. An empty dictionary, or one where every queue is empty or
                // ignored, returns null.
                if (result == null || result.messageTime < temp.messageTime)
                {
                    result = temp;
                }
            }
        }
        return result;
    }

    /// <summary>
    /// 收到副本 聊天訊息callback
    /// </summary>
    /// <param name="chatMessage">聊天訊息</param>
    public void onRecieveCoopMessage(ChatMessage chatMessage)
    {
        // Wrapping the message lets coop chat pass through the same cap and listener path as
        // network events.
        HandleSendChatMessageEventEvent(new SendChatMessageEvent(chatMessage));
    }

}
