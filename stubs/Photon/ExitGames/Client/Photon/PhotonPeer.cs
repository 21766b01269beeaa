// Stand-in for ExitGames.Client.Photon.PhotonPeer (Photon3Unity3D): a TCP client that speaks
// LoopbackProtocol to the game-server stand-in. Connect and the receiving run on background threads;
// what they bring is queued, and Service() hands it to the listener on the caller's thread, as Photon does.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Threading;

namespace ExitGames.Client.Photon
{
	public class PhotonPeer
	{
		private readonly object m_lock = new object();
		private readonly Queue<object> m_incoming = new Queue<object>();
		private TcpClient m_client;
		private NetworkStream m_stream;

		public PhotonPeer(ConnectionProtocol protocolType)
		{
			TransportProtocol = protocolType;
			DebugOut = DebugLevel.ERROR;
			PeerState = PeerStateValue.Disconnected;
		}

		public PhotonPeer(IPhotonPeerListener listener, ConnectionProtocol protocolType) : this(protocolType)
		{
			Listener = listener;
		}

		public IPhotonPeerListener Listener { get; set; }

		/// <summary>
		/// The protocol is only stored: the peer always connects over TCP, whereas Photon uses UDP
		/// when ConnectionProtocol.Udp is chosen.
		/// </summary>
		public ConnectionProtocol TransportProtocol { get; set; }

		public DebugLevel DebugOut { get; set; }

		public PeerStateValue PeerState { get; private set; }

		public string ServerAddress { get; private set; }

		/// <summary>Kept by the peer only: the loopback server serves one application.</summary>
		public string AppId { get; private set; }

		/// <summary>Starts connecting to "host:port"; the outcome arrives as a status change in Service().</summary>
		public virtual bool Connect(string serverAddress, string applicationName)
		{
			if (PeerState != PeerStateValue.Disconnected)
			{
				Report(DebugLevel.WARNING, "Connect() called while not disconnected: " + PeerState);
				return false;
			}
			int colon = serverAddress.LastIndexOf(':');
			if (colon <= 0)
			{
				Report(DebugLevel.ERROR, "Connect() needs an address as host:port, got " + serverAddress);
				return false;
			}
			string host = serverAddress.Substring(0, colon);
			int port = int.Parse(serverAddress.Substring(colon + 1));
			ServerAddress = serverAddress;
			AppId = applicationName;
			PeerState = PeerStateValue.Connecting;

			TcpClient client = new TcpClient();
			client.NoDelay = true;
			m_client = client;
			Thread thread = new Thread(() => ConnectAndReceive(client, host, port));
			thread.IsBackground = true;
			thread.Name = "PhotonPeer " + serverAddress;
			thread.Start();
			return true;
		}

		private void ConnectAndReceive(TcpClient client, string host, int port)
		{
			NetworkStream stream;
			try
			{
				client.Connect(host, port);
				stream = client.GetStream();
			}
			catch (Exception e)
			{
				lock (m_lock)
				{
					if (m_client != client)
					{
						return;
					}
				}
				Enqueue(new DebugMessage(DebugLevel.ERROR, "Connect to " + host + ":" + port + " failed: " + e.Message));
				Enqueue(StatusCode.ExceptionOnConnect);
				Enqueue(StatusCode.Disconnect);
				return;
			}
			lock (m_lock)
			{
				if (m_client != client)
				{
					client.Close();
					return;
				}
				m_stream = stream;
			}
			Enqueue(StatusCode.Connect);

			// Nothing here pings the server or counts a timeout, so, unlike Photon, a silent
			// server never brings StatusCode.TimeoutDisconnect; only a closed stream or a read
			// error ends this loop.
			try
			{
				while (true)
				{
					object message = LoopbackProtocol.Read(stream);
					if (message == null)
					{
						break;
					}
					Enqueue(message);
				}
			}
			catch (Exception e)
			{
				lock (m_lock)
				{
					if (m_client != client)
					{
						return;
					}
				}
				Enqueue(new DebugMessage(DebugLevel.ERROR, "Receive failed: " + e.Message));
			}

			lock (m_lock)
			{
				if (m_client != client)
				{
					// Disconnect() was called: it reports the disconnect itself.
					return;
				}
			}
			Enqueue(StatusCode.DisconnectByServer);
			Enqueue(StatusCode.Disconnect);
		}

		public virtual void Disconnect()
		{
			TcpClient client;
			lock (m_lock)
			{
				client = m_client;
				m_client = null;
				m_stream = null;
			}
			if (client == null)
			{
				return;
			}
			PeerState = PeerStateValue.Disconnecting;
			client.Close();
			Enqueue(StatusCode.Disconnect);
		}

		/// <summary>Hands every queued status change, response and event to the listener, in arrival order.</summary>
		public virtual void Service()
		{
			// Only incoming items are dispatched; Photon's Service also sends the queued outgoing
			// commands, which this stub has no queue for.
			while (DispatchIncomingCommands())
			{
			}
		}

		/// <summary>Dispatches one queued item; false when none was queued.</summary>
		public virtual bool DispatchIncomingCommands()
		{
			object item;
			lock (m_lock)
			{
				if (m_incoming.Count == 0)
				{
					return false;
				}
				item = m_incoming.Dequeue();
			}

			if (item is StatusCode)
			{
				StatusCode status = (StatusCode)item;
				if (status == StatusCode.Connect)
				{
					PeerState = PeerStateValue.Connected;
				}
				else if (status == StatusCode.Disconnect)
				{
					lock (m_lock)
					{
						if (m_client != null)
						{
							m_client.Close();
							m_client = null;
							m_stream = null;
						}
					}
					PeerState = PeerStateValue.Disconnected;
				}
				Listener.OnStatusChanged(status);
			}
			else if (item is OperationResponse)
			{
				Listener.OnOperationResponse((OperationResponse)item);
			}
			else if (item is EventData)
			{
				Listener.OnEvent((EventData)item);
			}
			else if (item is DebugMessage)
			{
				DebugMessage debug = (DebugMessage)item;
				Report(debug.Level, debug.Text);
			}
			return true;
		}

		/// <summary>Sends are written at once; nothing waits for a send queue.</summary>
		public virtual bool SendOutgoingCommands()
		{
			return false;
		}

		public virtual bool OpCustom(byte customOpCode, Dictionary<byte, object> customOpParameters, bool sendReliable)
		{
			return OpCustom(customOpCode, customOpParameters, sendReliable, 0);
		}

		public virtual bool OpCustom(byte customOpCode, Dictionary<byte, object> customOpParameters, bool sendReliable, byte channelId)
		{
			OperationRequest request = new OperationRequest();
			request.OperationCode = customOpCode;
			request.Parameters = customOpParameters;
			return OpCustom(request, sendReliable, channelId, false);
		}

		public virtual bool OpCustom(byte customOpCode, Dictionary<byte, object> customOpParameters, bool sendReliable, byte channelId, bool encrypt)
		{
			OperationRequest request = new OperationRequest();
			request.OperationCode = customOpCode;
			request.Parameters = customOpParameters;
			return OpCustom(request, sendReliable, channelId, encrypt);
		}

		/// <summary>Writes the request to the server; false when not connected or the write fails.</summary>
		public virtual bool OpCustom(OperationRequest operationRequest, bool sendReliable, byte channelId, bool encrypt)
		{
			// sendReliable, channelId and encrypt are ignored here: every request goes as is over
			// the one TCP stream, whereas Photon honours the channel and reliability and encrypts
			// on request.
			byte[] frame = LoopbackProtocol.Encode(operationRequest);
			lock (m_lock)
			{
				if (m_stream == null || PeerState != PeerStateValue.Connected)
				{
					Report(DebugLevel.ERROR, "Cannot send operation " + operationRequest.OperationCode + ": not connected.");
					return false;
				}
				try
				{
					m_stream.Write(frame, 0, frame.Length);
					m_stream.Flush();
				}
				catch (IOException e)
				{
					m_incoming.Enqueue(new DebugMessage(DebugLevel.ERROR, "Send failed: " + e.Message));
					m_incoming.Enqueue(StatusCode.SendError);
					return false;
				}
			}
			return true;
		}

		public virtual bool SendOperation(byte operationCode, Dictionary<byte, object> operationParameters, bool sendReliable)
		{
			return OpCustom(operationCode, operationParameters, sendReliable, 0);
		}

		private void Enqueue(object item)
		{
			lock (m_lock)
			{
				m_incoming.Enqueue(item);
			}
		}

		private void Report(DebugLevel level, string message)
		{
			if (Listener != null && level <= DebugOut)
			{
				Listener.DebugReturn(level, message);
			}
		}

		private class DebugMessage
		{
			public readonly DebugLevel Level;
			public readonly string Text;

			public DebugMessage(DebugLevel level, string text)
			{
				Level = level;
				Text = text;
			}
		}
	}
}
