/*
 * Runs the client end of the Photon connection as a Unity component. GetPhotonClient makes one
 * persistent instance, Update pumps the peer with Service, and the peer's listener callbacks move
 * m_state from NotConnected through Connected and VersionChecked to LoggedIn. SendRequest either
 * sends at once or queues, and every completed response flushes the queue. Incoming parts are
 * reassembled per code, rebuilt by the creator registered for that code, and passed to the
 * callbacks stored under the rebuilt object's exact type.
 */
using System;
using System.Collections.Generic;
using Dorvimex.Core.Photon;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Core.Utilities;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using Dorvimex.PhotonClient.Operations;
using ExitGames.Client.Photon;
using UnityEngine;

namespace Dorvimex.PhotonClient
{
	/// <summary>
	/// The game's connection to its server through a Photon peer. Each request travels as its
	/// Serialize() text under its Code, cut into parts of at most OperationMaxLength characters
	/// (PhotonDataPartCollectorKey: 200 operation id, 201 text, 202 part index, 203 last part).
	/// Answers come back the same way and are rebuilt by Code into the response or event type whose
	/// callbacks are registered. Requests wait in a queue until the version check has passed.
	/// </summary>
	public class DorvimexPhotonClient : MonoBehaviour, IPhotonPeerListener
	{
		/// <summary>
		/// Signature of RequestFailedEvents, which fires on a failed connect, on a send tried while
		/// in FailToConnect, and on a FailSequenceResponse.
		/// </summary>
		public delegate void RequestFailedDelegate();

		/// <summary>
		/// One registered callback and whether unregisterAllCallback leaves it in place.
		/// </summary>
		public class CallbackEntry
		{
			public Delegate callback;
			public bool cannotDestroy;

			public CallbackEntry(Delegate callback, bool cannotDestroy)
			{
				this.callback = callback;
				this.cannotDestroy = cannotDestroy;
			}
		}

		public static readonly string ApplicationName = "Dorvimex";
		public static readonly string DefaultPort = "5055";

		private static DorvimexPhotonClient _instance;

		public static DorvimexPhotonClient Instance
		{
			get { return _instance; }
			set { _instance = value; }
		}

		public string ServerAddress = string.Empty;

		public DorvimexDeviceType DeviceType;

		public RequestFailedDelegate RequestFailedEvents;

		/// <summary>
		/// Keyed by the callback's type parameter. Dispatch looks up the rebuilt object's exact
		/// runtime type, so a callback registered for a base type is never reached.
		/// </summary>
		public Dictionary<Type, List<CallbackEntry>> callbackTable = new Dictionary<Type, List<CallbackEntry>>();

		/// <summary>
		/// SendRequest, sendQueuedRequests and OnStatusChanged compare states with &lt; and &gt;=,
		/// so they rely on the declared order of PhotonClientState.
		/// </summary>
		private PhotonClientState m_state = PhotonClientState.NotConnected;

		private PhotonPeer m_peer;

		private Queue<RequestBase> m_requestQueue = new Queue<RequestBase>();

		private Dictionary<byte, CreateResponseFromString> m_responseCreators = new Dictionary<byte, CreateResponseFromString>();
		private Dictionary<byte, CreateEventFromString> m_eventCreators = new Dictionary<byte, CreateEventFromString>();

		/// <summary>
		/// A collector exists only while a message of that code is partly received. It is removed
		/// when the message is complete, and Initialize drops all of them.
		/// </summary>
		private Dictionary<byte, DataPartCollector> m_responseCollectors = new Dictionary<byte, DataPartCollector>();
		private Dictionary<byte, DataPartCollector> m_eventCollectors = new Dictionary<byte, DataPartCollector>();

		private int m_operationId = 0;

		// After a connection that was logged in drops, connect again and log in with the last
		// login request, unless clearAutoConnect was called.
		private bool m_autoConnect = true;
		/// <summary>
		/// True from an automatic reconnect until a login succeeds. A drop in that window counts as
		/// a failed connect, not as a new retry.
		/// </summary>
		private bool m_reconnecting = false;
		private LogInRequest m_lastLogInRequest;

		public PhotonClientState State
		{
			get { return m_state; }
		}

		/// <summary>
		/// Builds the instance only once, on a GameObject kept across scene loads with the delegate
		/// handler beside it. It registers creators for the fail-sequence, version check and login
		/// responses so OnOperationResponse can update state before any callback exists.
		/// </summary>
		public static DorvimexPhotonClient GetPhotonClient(DorvimexDeviceType deviceType)
		{
			if (_instance == null)
			{
				GameObject clientObject = new GameObject("DorvimexPhotonClient");
				UnityEngine.Object.DontDestroyOnLoad(clientObject);
				clientObject.AddComponent<DorvimexPhotonClientDelegateHandler>();
				_instance = clientObject.AddComponent<DorvimexPhotonClient>();
				_instance.DeviceType = deviceType;
				_instance.registerResponseCreator(new FailSequenceResponse(0));
				// The true argument lets Activator use a non-public parameterless constructor. The
				// prototype is kept only for its Code and CreateInstanceFromString.
				_instance.registerResponseCreator((ResponseBase)Activator.CreateInstance(typeof(VersionCheckResponse), true));
				_instance.registerResponseCreator((ResponseBase)Activator.CreateInstance(typeof(LogInResponse), true));
			}
			return _instance;
		}

		#region Connection

		/// <summary>
		/// Opens a new peer to ServerAddress ("host" or "host:port"); the version check follows as
		/// soon as the peer reports Connect.
		/// </summary>
		public void Initialize()
		{
			if (m_peer != null)
			{
				PhotonPeer oldPeer = m_peer;
				m_peer = null;
				oldPeer.Disconnect();
			}

			m_responseCollectors.Clear();
			m_eventCollectors.Clear();
			// Every Initialize turns auto reconnect back on, including the one started by an
			// automatic reconnect.
			m_autoConnect = true;

			string address = ServerAddress;
			if (!address.Contains(":"))
			{
				address = address + ":" + DefaultPort;
			}

			m_peer = new PhotonPeer(this, ConnectionProtocol.Tcp);
			m_state = PhotonClientState.TryToConnect;
			// If Connect returns false, this is handled at once as a failed connect; if it returns
			// true, the client waits for OnStatusChanged.
			if (m_peer.Connect(address, ApplicationName))
			{
				m_state = PhotonClientState.Connecting;
			}
			else
			{
				connectFailed();
			}
		}

		public void Disconnect()
		{
			// Drops pending requests and any reconnect in progress; m_autoConnect is left as it
			// is.
			m_reconnecting = false;
			m_requestQueue.Clear();
			m_state = PhotonClientState.NotConnected;
			if (m_peer != null)
			{
				PhotonPeer peer = m_peer;
				m_peer = null;
				peer.Disconnect();
			}
		}

		public void clearAutoConnect()
		{
			m_autoConnect = false;
		}

		private void Update()
		{
			if (m_peer != null)
			{
				m_peer.Service();
			}
		}

		private void OnDestroy()
		{
			if (_instance == this)
			{
				_instance = null;
			}
			Disconnect();
		}

		private void connectFailed()
		{
			m_state = PhotonClientState.FailToConnect;
			m_reconnecting = false;
			m_requestQueue.Clear();
			if (RequestFailedEvents != null)
			{
				RequestFailedEvents();
			}
		}

		#endregion Connection

		#region Send

		/// <summary>
		/// passQueue lets a request go out as soon as the peer is Connected, instead of waiting for
		/// VersionChecked.
		/// </summary>
		public void SendRequest(RequestBase request, bool passQueue = false)
		{
			if (request == null)
			{
				return;
			}

			// While in FailToConnect, requests are neither sent nor queued; only Initialize or
			// Disconnect leaves that state.
			if (m_state == PhotonClientState.FailToConnect)
			{
				if (RequestFailedEvents != null)
				{
					RequestFailedEvents();
				}
				return;
			}

			// For example, in Connected a request with passQueue false is queued, while in
			// VersionChecked or later it goes out at once.
			bool canSend = (passQueue && m_state >= PhotonClientState.Connected) || m_state >= PhotonClientState.VersionChecked;
			if (canSend)
			{
				sendNow(request);
			}
			else
			{
				m_requestQueue.Enqueue(request);
			}
		}

		private void sendNow(RequestBase request)
		{
			if (m_peer == null)
			{
				return;
			}

			// The login is remembered for automatic reconnects, and the state stays Logging until
			// its LogInResponse arrives.
			if (request is LogInRequest)
			{
				m_lastLogInRequest = (LogInRequest)request;
				m_state = PhotonClientState.Logging;
			}

			request.operationId = ++m_operationId;
			string text = request.Serialize();
			if (text == null)
			{
				text = string.Empty;
			}

			// Cuts the text into parts of at most maxLength characters. With a limit of 100 and
			// 250 characters, parts 0, 1 and 2 carry 100, 100 and 50 characters, and only part 2
			// has IsLastPart true. Because of the do-while, empty text still sends one empty part
			// marked last.
			int maxLength = OperationBase.OperationMaxLength;
			int part = 0;
			int start = 0;
			do
			{
				int length = Math.Min(maxLength, text.Length - start);
				Dictionary<byte, object> parameters = new Dictionary<byte, object>();
				parameters[(byte)PhotonDataPartCollectorKey.ID] = request.operationId;
				parameters[(byte)PhotonDataPartCollectorKey.Data] = text.Substring(start, length);
				parameters[(byte)PhotonDataPartCollectorKey.Part] = part;
				parameters[(byte)PhotonDataPartCollectorKey.IsLastPart] = start + length >= text.Length;
				m_peer.OpCustom(request.Code, parameters, true);
				start += length;
				part++;
			}
			while (start < text.Length);
		}

		private void sendQueuedRequests()
		{
			while (m_requestQueue.Count > 0 && m_state >= PhotonClientState.VersionChecked && m_state != PhotonClientState.FailToConnect)
			{
				sendNow(m_requestQueue.Dequeue());
			}
		}

		private void sendVersionCheck()
		{
			m_state = PhotonClientState.VersionChecking;
			sendNow(new VersionCheckRequest(getClientVersion(), DeviceType));
		}

		/// <summary>
		/// The game version in the local version file (as the patcher reads it): the hundreds are
		/// the major part, the rest the minor part.
		/// </summary>
		private Version getClientVersion()
		{
			int versionNumber;
			// A missing resource leaves versionText null. The resulting NullReferenceException,
			// like a parse failure, is caught and gives version 0.
			TextAsset versionText = Resources.Load<TextAsset>("Param/" + Config.DataServerPlatformText + "/" + Config.GameVersionFileNameWithoutTxt);
			try
			{
				versionNumber = int.Parse(versionText.text);
			}
			catch (Exception)
			{
				versionNumber = 0;
			}
			// For example, 1203 gives Version(12, 3) and 0 gives 0.0.
			return new Version(versionNumber / 100, versionNumber % 100);
		}

		#endregion Send

		#region Callbacks

		/// <summary>
		/// Besides storing the callback, this registers a creator for T's Code when T is a response
		/// or event type, so messages with that code get rebuilt. T needs a parameterless
		/// constructor, public or not, for Activator.
		/// </summary>
		public void registerCallback<T>(Action<T> callback, bool cannotDestroy = false)
		{
			if (callback == null)
			{
				return;
			}

			object prototype = Activator.CreateInstance(typeof(T), true);
			if (prototype is ResponseBase)
			{
				registerResponseCreator((ResponseBase)prototype);
			}
			else if (prototype is EventBase)
			{
				EventBase eventPrototype = (EventBase)prototype;
				m_eventCreators[eventPrototype.Code] = new CreateEventFromString(eventPrototype.CreateInstanceFromString);
			}

			List<CallbackEntry> entries;
			if (!callbackTable.TryGetValue(typeof(T), out entries))
			{
				entries = new List<CallbackEntry>();
				callbackTable[typeof(T)] = entries;
			}
			foreach (CallbackEntry entry in entries)
			{
				// Registering the same delegate again keeps a single entry, and cannotDestroy can
				// only turn on, never off.
				if (entry.callback.Equals(callback))
				{
					entry.cannotDestroy = entry.cannotDestroy || cannotDestroy;
					return;
				}
			}
			entries.Add(new CallbackEntry(callback, cannotDestroy));
		}

		public void unregisterCallback<T>()
		{
			// Removes every callback for T, including cannotDestroy ones; the creator for T's Code
			// stays registered.
			callbackTable.Remove(typeof(T));
		}

		public void unregisterCallback<T>(Action<T> callback)
		{
			List<CallbackEntry> entries;
			if (callbackTable.TryGetValue(typeof(T), out entries))
			{
				entries.RemoveAll(entry => entry.callback.Equals(callback));
				if (entries.Count == 0)
				{
					callbackTable.Remove(typeof(T));
				}
			}
		}

		/// <summary>
		/// Drops every callback except those registered with cannotDestroy.
		/// </summary>
		public void unregisterAllCallback()
		{
			List<Type> emptyTypes = new List<Type>();
			foreach (KeyValuePair<Type, List<CallbackEntry>> pair in callbackTable)
			{
				pair.Value.RemoveAll(entry => !entry.cannotDestroy);
				if (pair.Value.Count == 0)
				{
					emptyTypes.Add(pair.Key);
				}
			}
			foreach (Type type in emptyTypes)
			{
				callbackTable.Remove(type);
			}
		}

		private void registerResponseCreator(ResponseBase prototype)
		{
			m_responseCreators[prototype.Code] = new CreateResponseFromString(prototype.CreateInstanceFromString);
		}

		private void dispatchResponse(ResponseBase response)
		{
			List<CallbackEntry> entries;
			if (!callbackTable.TryGetValue(response.GetType(), out entries))
			{
				return;
			}
			// A snapshot of the list is walked, so callbacks that register or unregister during
			// dispatch do not break the loop.
			foreach (CallbackEntry entry in entries.ToArray())
			{
				// Responses go through the delegate handler's queue when the handler exists and
				// run directly otherwise; events below always run directly.
				if (DorvimexPhotonClientDelegateHandler.Instance != null)
				{
					DorvimexPhotonClientDelegateHandler.Instance.enqueueResponseDelegate(entry.callback, response);
				}
				else
				{
					entry.callback.DynamicInvoke(new object[] { response });
				}
			}
		}

		private void dispatchEvent(EventBase serverEvent)
		{
			List<CallbackEntry> entries;
			if (!callbackTable.TryGetValue(serverEvent.GetType(), out entries))
			{
				return;
			}
			foreach (CallbackEntry entry in entries.ToArray())
			{
				entry.callback.DynamicInvoke(new object[] { serverEvent });
			}
		}

		#endregion Callbacks

		#region Receive

		/// <summary>
		/// Feeds one part into the collector of its code; gives the whole text once every part is
		/// in, else null.
		/// </summary>
		private string collectPart(Dictionary<byte, DataPartCollector> collectors, byte code, Dictionary<byte, object> parameters)
		{
			object data;
			object part;
			object isLastPart;
			// A message missing the text, the part index or the last-part flag is ignored; the
			// operation id is not read.
			if (parameters == null
				|| !parameters.TryGetValue((byte)PhotonDataPartCollectorKey.Data, out data)
				|| !parameters.TryGetValue((byte)PhotonDataPartCollectorKey.Part, out part)
				|| !parameters.TryGetValue((byte)PhotonDataPartCollectorKey.IsLastPart, out isLastPart))
			{
				return null;
			}

			DataPartCollector collector;
			if (!collectors.TryGetValue(code, out collector))
			{
				collector = new DataPartCollector();
				collectors[code] = collector;
			}
			collector.Insert(code, (string)data, Convert.ToInt32(part), (bool)isLastPart);
			if (!collector.IsFull)
			{
				return null;
			}

			collectors.Remove(code);
			return collector.Data ?? string.Empty;
		}

		public void OnOperationResponse(OperationResponse operationResponse)
		{
			byte code = operationResponse.OperationCode;
			string text = collectPart(m_responseCollectors, code, operationResponse.Parameters);
			if (text == null)
			{
				return;
			}

			ResponseBase response = null;
			CreateResponseFromString create;
			// A code with no creator leaves response null, so nothing is dispatched, but the queue
			// is still flushed below.
			if (m_responseCreators.TryGetValue(code, out create))
			{
				response = create(text);
			}

			if (response is VersionCheckResponse)
			{
				// A failed check leaves the state at VersionChecking, so queued requests keep
				// waiting.
				if (((VersionCheckResponse)response).Result == VersionCheckResultCode.Succeed)
				{
					m_state = PhotonClientState.VersionChecked;
				}
			}
			else if (response is LogInResponse)
			{
				// A failed login falls back to VersionChecked so requests can still go out.
				m_state = ((LogInResponse)response).Result.IsGeneralSuccsess() ? PhotonClientState.LoggedIn : PhotonClientState.VersionChecked;
			}

			if (response is FailSequenceResponse)
			{
				if (RequestFailedEvents != null)
				{
					RequestFailedEvents();
				}
			}

			if (response != null)
			{
				dispatchResponse(response);
			}

			if (m_reconnecting && m_state == PhotonClientState.LoggedIn)
			{
				m_reconnecting = false;
			}
			// Flushing after every completed response is what sends the queue once VersionChecked
			// is reached.
			sendQueuedRequests();
		}

		public void OnEvent(EventData eventData)
		{
			byte code = eventData.Code;
			string text = collectPart(m_eventCollectors, code, eventData.Parameters);
			if (text == null)
			{
				return;
			}

			CreateEventFromString create;
			if (m_eventCreators.TryGetValue(code, out create))
			{
				dispatchEvent(create(text));
			}
		}

		public void OnStatusChanged(StatusCode statusCode)
		{
			switch (statusCode)
			{
				case StatusCode.Connect:
					m_state = PhotonClientState.Connected;
					sendVersionCheck();
					break;
				case StatusCode.Disconnect:
					if (m_peer == null)
					{
						// Disconnect() was called: nothing more to do.
						break;
					}
					// A drop before Connected, or during an automatic reconnect, is treated as a
					// failed connect.
					if (m_state < PhotonClientState.Connected || m_reconnecting)
					{
						m_peer = null;
						connectFailed();
					}
					else if (m_autoConnect && m_lastLogInRequest != null)
					{
						m_peer = null;
						// Pending requests are replaced by the last login alone. Once the new peer
						// connects and passes the version check, the flush sends that login.
						m_requestQueue.Clear();
						m_requestQueue.Enqueue(m_lastLogInRequest);
						m_reconnecting = true;
						Initialize();
					}
					else
					{
						m_peer = null;
						m_state = PhotonClientState.NotConnected;
					}
					break;
			}
		}

		public void DebugReturn(DebugLevel level, string message)
		{
			if (level == DebugLevel.ERROR)
			{
				Debug.LogError(message);
			}
			else if (level == DebugLevel.WARNING)
			{
				Debug.LogWarning(message);
			}
		}

		#endregion Receive
	}
}
