using System;
using System.IO;
using System.Net.Sockets;
using System.Text;
using Mono.Unix;
using Operations.Logger;

namespace VALSAFEN.Client.Mac.Communication
{
	/// <summary>
	/// A second instance's end: connects to the running instance's port and sends it messages.
	/// Throws when no instance listens.
	/// </summary>
	public static class Sender
	{
		static readonly ILog log = System.Context.I.LogManager.GetLog ("Communication.Sender");
		static string path;

		public static void OpenPort ()
		{
			path = Port.Path;
			if (!File.Exists (path))
				throw new IOException (string.Format ("No running instance listens at {0}", path));
		}

		/// <summary>
		/// Sends one message and waits until the running instance has taken it.
		/// </summary>
		public static void SendMessage (int messageId, string data)
		{
			if (path == null)
				throw new InvalidOperationException ("OpenPort first");

			using (var socket = new Socket (AddressFamily.Unix, SocketType.Stream, ProtocolType.IP)) {
				socket.Connect (new UnixEndPoint (path));
				using (var stream = new NetworkStream (socket, false))
				using (var writer = new BinaryWriter (stream, Encoding.UTF8)) {
					writer.Write (messageId);
					writer.Write (data != null);
					if (data != null)
						writer.Write (data);
					writer.Flush ();
				}
				socket.Shutdown (SocketShutdown.Send);
				// The receiver closes its end once it has read the message.
				socket.Receive (new byte [1]);
			}
			log.Info ("Message {0} sent, data=[{1}]", messageId, data);
		}
	}
}
