/*
 * Accepts TCP connections on the loopback address at Port and reads each one until the text
 * received so far ends with "<EOF>". It then decodes all the collected bytes with ProtocolDecoder
 * and raises OnReceivedData with the delimiter removed. Finally it encodes the decoded string,
 * delimiter included, sends it back on the same socket and closes the socket. StartListening
 * blocks its thread in a loop that allows one pending accept at a time, using AllDone to wait for
 * AcceptCallback. Each connection gets its own StateObject, which carries the buffer and the
 * accumulated bytes through successive ReadCallback calls. Port must be set before StartListening.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

using torneTec.Common.Help.HelpAbsLayerHelper.Logging;

namespace torneTec.Common.Help.HelpAbsLayerHelper.Communication
{
	public class AsyncSocketListener
	{
		#region Ctor

		public AsyncSocketListener(ILogger logger)
		{
			Logger = logger;
			ProtocolEncoder = new ProtocolEncoder(Logger);
			ProtocolDecoder = new ProtocolDecoder(Logger);
			// Starts unsignaled, so the first WaitOne in StartListening blocks until the first
			// accept completes.
			AllDone = new ManualResetEvent(false);
		}

		#endregion Ctor

		#region Logger

		private ILogger Logger { get; }

		#endregion Logger

		#region Properties

		public int Port { get; set; }

		private ProtocolEncoder ProtocolEncoder { get; }

		private ProtocolDecoder ProtocolDecoder { get; }

		protected string ListeningMessage { get; set; }

		#endregion Properties

		#region Events

		public event EventHandler OnReceiveReady;

		public event EventHandler<ReceivedDataEventArgs> OnReceivedData;

		#endregion Events

		#region Methods

		public void StartListening()
		{
			try
			{
				// The IPv4 loopback address is bound on a dual-mode IPv6 socket, so only local
				// clients can connect.
				var localEndPoint = new IPEndPoint(IPAddress.Loopback, Port);
				var listener = new Socket(AddressFamily.InterNetworkV6, SocketType.Stream, ProtocolType.Tcp)
				{ DualMode = true };
				listener.Bind(localEndPoint);
				// Up to 100 connections may wait in the backlog while the single pending accept is
				// served.
				listener.Listen(100);
				// Raised only after Listen, so a subscriber that connects in response finds the
				// socket already accepting; the event args are null.
				OnReceiveReady?.Invoke(this, null);
				while (true)
				{
					// Cleared before each accept so that the Set from the previous AcceptCallback
					// cannot let WaitOne return at once.
					AllDone.Reset();
					// The flag keeps ListeningMessage from being logged more than once per
					// instance.
					if (!listening)
					{
						Logger.Log(ListeningMessage, MessageType.Info);
						listening = true;
					}
					listener.BeginAccept(AcceptCallback, listener);
					// The loop has no exit; only an exception ends it, and that exception is
					// logged before StartListening returns.
					AllDone.WaitOne();
				}
			}
			catch (Exception exception)
			{
				Logger.Log(exception, MessageType.Error);
			}
		}

		private ManualResetEvent AllDone { get; }

		public string MessageEndDelimiter { get; } = "<EOF>";

		private bool listening;

		public void AcceptCallback(IAsyncResult ar)
		{
			try
			{
				// Set first, so the listening loop posts the next accept even if EndAccept or
				// BeginReceive below throws.
				AllDone.Set();
				var listener = (Socket)ar.AsyncState;
				var handler = listener.EndAccept(ar);
				var state = new StateObject
				{
					WorkSocket = handler
				};
				handler.BeginReceive(state.Buffer, 0, StateObject.BufferSize, 0, ReadCallback, state);
			}
			catch (Exception exception)
			{
				Logger.Log(exception, MessageType.Error);
			}
		}

		public void ReadCallback(IAsyncResult ar)
		{
			try
			{
				var state = (StateObject)ar.AsyncState;
				var handler = state.WorkSocket;
				var bytesRead = handler.EndReceive(ar);
				// Zero bytes means the peer closed its side; the connection is then left without a
				// reply.
				if (bytesRead < 1)
				{
					Logger.Log("received no data", MessageType.Warning);
					return;
				}
				state.DataStringBuilder.Append(CommunicationSettings.CommonEncoding.GetString(state.Buffer, 0, bytesRead));
				state.ReceivedBytes.Write(state.Buffer, 0, bytesRead);
				// The check runs on all text received so far, so a delimiter split across reads
				// (for example "<EO" then "F>") is still found.
				if (state.DataStringBuilder.ToString().EndsWith(MessageEndDelimiter))
				{
					// The decoder reads all received bytes, so a frame longer than one 4096-byte
					// read is decoded in full.
					ProtocolDecoder.ProtocolBytes = state.ReceivedBytes.ToArray();
					if (!ProtocolDecoder.TryDecode(out var receivedString))
					{
						Logger.Log("unable to decode received data", MessageType.Warning);
						return;
					}
					// Every "<EOF>" in the string is removed, not only the trailing one.
					var decodedString = receivedString.Replace("<EOF>", string.Empty);
					OnReceivedData?.Invoke(this, new ReceivedDataEventArgs(decodedString));
					// The reply carries the string with its delimiter, encoded again as a fresh
					// frame.
					Send(handler, receivedString);
				}
				else
				{
					// No delimiter yet, so another read is posted with the same state, which keeps
					// accumulating.
					handler.BeginReceive(state.Buffer, 0, StateObject.BufferSize, 0, ReadCallback, state);
				}
			}
			catch (Exception exception)
			{
				Logger.Log(exception, MessageType.Error);
			}
		}

		private void Send(Socket handler, string data)
		{
			try
			{
				if (!ProtocolEncoder.TryEncode(data, out var encodedBytes))
				{
					Logger.Log("unable encode data", MessageType.Warning);
					return;
				}
				handler.BeginSend(encodedBytes, 0, encodedBytes.Length, 0, SendCallback, handler);
			}
			catch (Exception exception)
			{
				Logger.Log(exception, MessageType.Error);
			}
		}

		private void SendCallback(IAsyncResult ar)
		{
			try
			{
				var handler = (Socket)ar.AsyncState;
				// Once the reply is sent, the connection is ended in both directions and the
				// socket is released.
				handler.Shutdown(SocketShutdown.Both);
				handler.Close();
			}
			catch (Exception exception)
			{
				Logger.Log(exception, MessageType.Error);
			}
		}

		#endregion Methods
	}
}
