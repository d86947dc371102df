using System;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Mono.Unix;
using Operations.Logger;

namespace VALSAFEN.Client.Mac.Communication
{
	/// <summary>
	/// The running instance's end: listens on the port in the working folder and raises
	/// OnMessageReceived, on a background thread, for each message another instance sends (a
	/// message id and a text).
	/// </summary>
	public static class Receiver
	{
		public class MessageReceivedArgs : EventArgs
		{
			public MessageReceivedArgs (int messageId, string data)
			{
				MessageId = messageId;
				Data = data;
			}

			public int MessageId { get; private set; }

			public string Data { get; private set; }
		}

		static readonly ILog log = System.Context.I.LogManager.GetLog ("Communication.Receiver");
		static Socket listener;

		public static event EventHandler<MessageReceivedArgs> OnMessageReceived;

		/// <summary>
		/// Starts listening. Only the instance that holds the single-instance lock calls this, so a
		/// socket file left by an instance that died is removed first.
		/// </summary>
		public static void OpenPort ()
		{
			if (listener != null)
				return;

			var path = Port.Path;
			if (File.Exists (path))
				File.Delete (path);

			var socket = new Socket (AddressFamily.Unix, SocketType.Stream, ProtocolType.IP);
			socket.Bind (new UnixEndPoint (path));
			socket.Listen (5);
			listener = socket;
			log.Info ("Listening for messages at {0}", path);

			var thread = new Thread (Listen) { IsBackground = true, Name = "Communication.Receiver" };
			thread.Start (socket);
		}

		static void Listen (object state)
		{
			var socket = (Socket)state;
			while (true) {
				Socket client;
				try {
					client = socket.Accept ();
				} catch (Exception e) {
					log.Warn (e, "The message port was closed");
					return;
				}

				MessageReceivedArgs message;
				try {
					// Read whole, then closed, so the sender goes on before the handlers run.
					using (var stream = new NetworkStream (client, true))
					using (var reader = new BinaryReader (stream, Encoding.UTF8)) {
						int messageId = reader.ReadInt32 ();
						string data = reader.ReadBoolean () ? reader.ReadString () : null;
						message = new MessageReceivedArgs (messageId, data);
					}
				} catch (Exception e) {
					log.Error (e, "Cannot read a message");
					continue;
				}

				log.Info ("Message {0} received, data=[{1}]", message.MessageId, message.Data);
				try {
					OnMessageReceived?.Invoke (null, message);
				} catch (Exception e) {
					log.Error (e, "A message handler failed");
				}
			}
		}
	}
}
