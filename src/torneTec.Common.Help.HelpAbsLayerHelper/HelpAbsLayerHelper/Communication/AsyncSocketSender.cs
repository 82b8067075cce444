/*
 * Sends one message to a listener on the loopback address at Port. The message gets "<EOF>"
 * appended and is framed by ProtocolEncoder before the socket is shut down and closed.
 * SendToListener drives the steps one after another, waiting on ConnectDone and then SendDone,
 * each for up to SendTimeout (2000 ms). A timed-out wait is only logged, and the next step still
 * runs. Receive and ReceiveCallback collect a reply until the peer closes, decode it with
 * ProtocolDecoder, log it and set ReceiveDone. The three events are instance state, reset at the
 * start of each send.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

using torneTec.Common.Help.HelpAbsLayerHelper.Logging;

namespace torneTec.Common.Help.HelpAbsLayerHelper.Communication
{
	public class AsyncSocketSender
	{
		#region Ctor

		public AsyncSocketSender(ILogger logger)
		{
			Logger = logger;
			ProtocolEncoder = new ProtocolEncoder(Logger);
			ProtocolDecoder = new ProtocolDecoder(Logger);
			ConnectDone = new ManualResetEvent(false);
			SendDone = new ManualResetEvent(false);
			ReceiveDone = new ManualResetEvent(false);
			// Both waits in SendToListener are passed to WaitOne and are therefore counted in
			// milliseconds.
			SendTimeout = CommunicationSettings.TimeoutSend;
			MessageEndDelimiter = "<EOF>";
		}

		#endregion Ctor

		#region Logger

		private ILogger Logger { get; }

		#endregion Logger

		#region Properties

		public int Port { get; set; }

		private ProtocolEncoder ProtocolEncoder { get; }

		private ProtocolDecoder ProtocolDecoder { get; }

		private ManualResetEvent ConnectDone { get; }

		private ManualResetEvent SendDone { get; }

		private ManualResetEvent ReceiveDone { get; }

		private int SendTimeout { get; }

		private string MessageEndDelimiter { get; }

		#endregion Properties

		#region Methods

		public void SendToListener(string message)
		{
			try
			{
				// Zero or a negative Port stops the call before any socket is created; Port must
				// be set by the caller.
				if (Port <= 0)
				{
					Logger.Log("invalid port number, stopped sending", MessageType.Error);
					return;
				}
				// All events are cleared so that signals left from an earlier call cannot satisfy
				// this call's waits.
				ConnectDone.Reset();
				SendDone.Reset();
				ReceiveDone.Reset();
				var remoteEndPoint = new IPEndPoint(IPAddress.Loopback, Port);
				var client = new Socket(AddressFamily.InterNetworkV6, SocketType.Stream, ProtocolType.Tcp)
				{ DualMode = true };
				client.BeginConnect(remoteEndPoint, ConnectCallback, client);
				// Only a log entry on timeout; Send then sees an unconnected socket and returns
				// without sending.
				if (!ConnectDone.WaitOne(SendTimeout))
				{
					Logger.Log("connect attempt timed out", MessageType.Warning);
				}
				// The delimiter is added before encoding, and the payload is the last part of a
				// frame. The frame's bytes therefore end with "<EOF>", which is what the listener
				// looks for.
				Send(client, message + MessageEndDelimiter);
				if (!SendDone.WaitOne(SendTimeout))
				{
					Logger.Log("send attempt timed out", MessageType.Warning);
				}
				// Shutdown is attempted only on a connected socket. Its socket and disposal errors
				// are logged as warnings, so Close below still runs.
				try
				{
					if (client.Connected)
					{
						client.Shutdown(SocketShutdown.Both);
					}
				}
				catch (SocketException socketException)
				{
					Logger.Log("Unable to send: " + socketException.Message, MessageType.Warning);
				}
				catch (ObjectDisposedException objectDisposedException)
				{
					Logger.Log("Unable to send: " + objectDisposedException.Message, MessageType.Warning);
				}

				client.Close();
			}
			catch (Exception exception)
			{
				Logger.Log(exception, MessageType.Error);
			}
		}

		private void ConnectCallback(IAsyncResult ar)
		{
			try
			{
				var client = (Socket)ar.AsyncState;
				// Returning here skips ConnectDone.Set at the end, so SendToListener waits out its
				// full timeout. An exception from EndConnect is logged and still reaches the Set.
				if (!client.Connected)
				{
					Logger.Log("not connected", MessageType.Error);
					return;
				}
				client.EndConnect(ar);
			}
			catch (Exception exception)
			{
				Logger.Log(exception, MessageType.Error);
			}
			// Placed after the catch, so a failing EndConnect still releases the waiting
			// SendToListener.
			ConnectDone.Set();
		}

		private void Receive(Socket clientSocket)
		{
			try
			{
				var state = new StateObject
				{
					WorkSocket = clientSocket
				};
				if (!clientSocket.Connected)
				{
					Logger.Log("not connected", MessageType.Error);
					return;
				}
				// Reads go into the state's buffer, and ReceiveCallback chains further reads on
				// the same state.
				clientSocket.BeginReceive(state.Buffer, 0, StateObject.BufferSize, 0, ReceiveCallback, state);
			}
			catch (Exception exception)
			{
				Logger.Log(exception, MessageType.Error);
			}
		}

		private void ReceiveCallback(IAsyncResult ar)
		{
			try
			{
				var state = (StateObject)ar.AsyncState;
				var client = state.WorkSocket;
				if (!client.Connected)
				{
					Logger.Log("not connected", MessageType.Error);
					return;
				}
				var bytes = client.EndReceive(ar);
				// A positive count appends the data and posts another read. Zero means the peer
				// has finished, so the whole reply is decoded only then.
				if (bytes > 0)
				{
					state.DataStringBuilder.Append(CommunicationSettings.CommonEncoding.GetString(state.Buffer, 0, bytes));
					state.ReceivedBytes.Write(state.Buffer, 0, bytes);
					client.BeginReceive(state.Buffer, 0, StateObject.BufferSize, 0, ReceiveCallback, state);
				}
				else
				{
					// The decoder reads all received bytes, not only the last buffer.
					if (state.DataStringBuilder.Length > 1)
					{
						ProtocolDecoder.ProtocolBytes = state.ReceivedBytes.ToArray();
						if (!ProtocolDecoder.TryDecode(out var response))
						{
							Logger.Log("unable to decode received data", MessageType.Warning);
							// A failed decode returns before ReceiveDone is set.
							return;
						}
						Logger.Log("Listener response: " + Environment.NewLine + response, MessageType.Info);
					}
					// Set whenever the peer closes, including when one character or less arrived
					// and no decoding was attempted.
					ReceiveDone.Set();
				}
			}
			catch (Exception exception)
			{
				Logger.Log(exception, MessageType.Error);
			}
		}

		private void Send(Socket clientSocket, string data)
		{
			try
			{
				if (!ProtocolEncoder.TryEncode(data, out var encodedBytes))
				{
					Logger.Log("unable encode data", MessageType.Warning);
					return;
				}
				// Encoding is checked first, so an empty message is rejected even on a connected
				// socket.
				if (!clientSocket.Connected)
				{
					Logger.Log("not connected", MessageType.Error);
					return;
				}
				Logger.Log("send to Listener: " + Environment.NewLine + data, MessageType.Info);
				clientSocket.BeginSend(encodedBytes, 0, encodedBytes.Length, 0, SendCallback, clientSocket);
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
				// Signals the send completion that SendToListener waits for before shutting the
				// socket down.
				SendDone.Set();
			}
			catch (Exception exception)
			{
				Logger.Log(exception, MessageType.Error);
			}
		}

		#endregion Methods
	}
}
