using System;
using System.Linq;
using System.Net.NetworkInformation;
using System.Threading;
using Operations.Logger;

namespace VALSAFEN.Client.Mac.Native
{
	/// <summary>
	/// Watches whether the computer has a network: some interface other than the loopback one is
	/// up. Checked every two seconds once Run has been called; NetworkStatusChanged is raised on a
	/// background thread with the new state.
	/// </summary>
	public static class NetworkStatusMonitor
	{
		static readonly ILog log = System.Context.I.LogManager.GetLog ("NetworkStatusMonitor");
		static readonly object sync = new object ();
		static Timer timer;
		static volatile bool isConnected = true;

		public static event Action<bool> NetworkStatusChanged;

		/// <summary>True until the first check says otherwise.</summary>
		public static bool IsConnected => isConnected;

		public static void Run ()
		{
			lock (sync) {
				if (timer != null)
					return;
				isConnected = Check ();
				log.Info ("Network is {0}", isConnected ? "available" : "not available");
				timer = new Timer (o => Update (), null, 2000, 2000);
			}
		}

		static void Update ()
		{
			bool connected = Check ();
			if (connected == isConnected)
				return;

			isConnected = connected;
			log.Info ("Network status changed: {0}", connected ? "available" : "not available");
			NetworkStatusChanged?.Invoke (connected);
		}

		static bool Check ()
		{
			try {
				return NetworkInterface.GetAllNetworkInterfaces ().Any (n =>
					n.OperationalStatus == OperationalStatus.Up &&
					n.NetworkInterfaceType != NetworkInterfaceType.Loopback);
			} catch (Exception e) {
				log.Warn (e, "Cannot read the network interfaces");
				return isConnected;
			}
		}
	}
}
