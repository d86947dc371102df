// Stand-in for the macOS host (Xamarin.Mac): the main thread's run loop. Work posted from any
// thread (InvokeOnMainThread, BeginInvokeOnMainThread, the SynchronizationContext, timers,
// delayed selectors) runs here, one item at a time, and so do the typed user actions.
// Modal sessions (alerts, open panels, RunModalForWindow) run nested loops that keep taking
// posted work and user actions until they end.
using System;
using System.Collections.Generic;
using System.Threading;

namespace MacHost
{
	internal static class MainLoop
	{
		sealed class TimerEntry
		{
			public DateTime Due;
			public Action Action;
			public object Target;
			public string Selector;
			public object Argument;
			public double Repeat;
			public object Owner;
		}

		static readonly object gate = new object ();
		static readonly Queue<Action> work = new Queue<Action> ();
		static readonly List<TimerEntry> timers = new List<TimerEntry> ();
		static Thread mainThread;
		static HostSynchronizationContext context;
		static int running;

		public static Thread MainThread => mainThread;

		public static bool IsMainThread => mainThread == null || Thread.CurrentThread == mainThread;

		public static SynchronizationContext Context => context;

		/// <summary>Makes the calling thread the main thread and installs its SynchronizationContext.</summary>
		public static void Install ()
		{
			if (mainThread == null) {
				mainThread = Thread.CurrentThread;
				context = new HostSynchronizationContext ();
			}
			if (Thread.CurrentThread == mainThread)
				SynchronizationContext.SetSynchronizationContext (context);
		}

		public static void Post (Action action)
		{
			if (action == null)
				return;
			lock (gate) {
				work.Enqueue (action);
				Monitor.PulseAll (gate);
			}
		}

		/// <summary>Runs the action on the main thread and waits for it.</summary>
		public static void Send (Action action)
		{
			if (IsMainThread) {
				action ();
				return;
			}
			Exception error = null;
			using (var done = new ManualResetEventSlim ()) {
				Post (() => {
					try { action (); } catch (Exception e) { error = e; } finally { done.Set (); }
				});
				done.Wait ();
			}
			if (error != null)
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture (error).Throw ();
		}

		public static object AddTimer (double seconds, Action action, object target = null, string selector = null, object argument = null, double repeat = 0, object owner = null)
		{
			var t = new TimerEntry {
				Due = DateTime.UtcNow.AddSeconds (Math.Max (0, seconds)), Action = action, Target = target,
				Selector = selector, Argument = argument, Repeat = repeat, Owner = owner
			};
			lock (gate) {
				timers.Add (t);
				Monitor.PulseAll (gate);
			}
			return t;
		}

		public static void RemoveTimer (object timer)
		{
			lock (gate)
				timers.Remove (timer as TimerEntry);
		}

		public static void CancelTimers (object target, string selector, object argument, bool matchArgs)
		{
			lock (gate) {
				timers.RemoveAll (t => t.Target != null && ReferenceEquals (t.Target, target) && t.Selector != null &&
					(!matchArgs || (t.Selector == selector && Equals (t.Argument, argument))));
			}
		}

		static Action Next (bool wait, int maxWaitMs)
		{
			lock (gate) {
				var deadline = DateTime.UtcNow.AddMilliseconds (maxWaitMs);
				while (true) {
					if (work.Count > 0)
						return work.Dequeue ();
					var now = DateTime.UtcNow;
					TimerEntry first = null;
					foreach (var t in timers)
						if (first == null || t.Due < first.Due)
							first = t;
					if (first != null && first.Due <= now) {
						if (first.Repeat > 0)
							first.Due = now.AddSeconds (first.Repeat);
						else
							timers.Remove (first);
						return first.Action;
					}
					if (!wait || now >= deadline)
						return null;
					var until = first != null && first.Due < deadline ? first.Due : deadline;
					var ms = (int)Math.Max (1, Math.Min (int.MaxValue, (until - now).TotalMilliseconds));
					Monitor.Wait (gate, ms);
				}
			}
		}

		static void RunItem (Action item)
		{
			try {
				item ();
			} catch (Exception e) {
				HostConsole.Error ("unhandled exception on the main thread: {0}", e);
			}
		}

		/// <summary>
		/// Runs the loop until done() is true. With acceptCommands the loop also takes the next
		/// typed user action whenever no posted work is waiting.
		/// </summary>
		public static void RunUntil (Func<bool> done, bool acceptCommands)
		{
			Interlocked.Increment (ref running);
			try {
				while (!done ()) {
					var item = Next (false, 0);
					if (item != null) {
						RunItem (item);
						continue;
					}
					if (acceptCommands && Script.TryTake (out var command)) {
						Script.Execute (command);
						continue;
					}
					item = Next (true, 50);
					if (item != null)
						RunItem (item);
				}
			} finally {
				Interlocked.Decrement (ref running);
			}
		}

		/// <summary>Runs all work that is due now.</summary>
		public static void Drain ()
		{
			Action item;
			while ((item = Next (false, 0)) != null)
				RunItem (item);
		}

		/// <summary>True when no work is waiting and no thread-pool thread is busy.</summary>
		public static bool IsIdle ()
		{
			lock (gate) {
				if (work.Count > 0)
					return false;
				var now = DateTime.UtcNow;
				foreach (var t in timers)
					if (t.Repeat <= 0 && t.Due <= now.AddMilliseconds (100))
						return false;
			}
			ThreadPool.GetMaxThreads (out var maxWorkers, out var maxIo);
			ThreadPool.GetAvailableThreads (out var freeWorkers, out var freeIo);
			return maxWorkers - freeWorkers <= 0 && maxIo - freeIo <= 0;
		}

		/// <summary>Runs posted work until the program has been idle for a short while, or the time is up.</summary>
		public static bool WaitIdle (double maxSeconds)
		{
			var end = DateTime.UtcNow.AddSeconds (maxSeconds);
			DateTime? quietSince = null;
			bool idle = false;
			RunUntil (() => {
				if (DateTime.UtcNow >= end)
					return true;
				if (IsIdle ()) {
					quietSince = quietSince ?? DateTime.UtcNow;
					if ((DateTime.UtcNow - quietSince.Value).TotalMilliseconds >= 300)
						return idle = true;
				} else {
					quietSince = null;
				}
				return false;
			}, false);
			return idle;
		}

		public static void Sleep (double seconds)
		{
			var end = DateTime.UtcNow.AddSeconds (seconds);
			RunUntil (() => DateTime.UtcNow >= end, false);
		}
	}

	/// <summary>The main thread's SynchronizationContext: Post and Send go to the main loop.</summary>
	internal sealed class HostSynchronizationContext : SynchronizationContext
	{
		public override void Post (SendOrPostCallback d, object state) => MainLoop.Post (() => d (state));

		public override void Send (SendOrPostCallback d, object state) => MainLoop.Send (() => d (state));

		public override SynchronizationContext CreateCopy () => this;
	}
}
