// Stand-in for the macOS host (Xamarin.Mac): notifications, timers and the run loop facade, all
// delivered on the host's main loop or synchronously as AppKit does.
using System;
using System.Collections.Generic;
using System.Linq;
using ObjCRuntime;
using MacHost;

namespace Foundation
{
	[Register ("NSNotification", true)]
	public class NSNotification : NSObject
	{
		public NSNotification (NSString name, NSObject obj, NSDictionary userInfo = null)
		{
			Name = name;
			Object = obj;
			UserInfo = userInfo;
		}

		public static NSNotification FromName (string name, NSObject obj = null, NSDictionary userInfo = null) => new NSNotification (new NSString (name), obj, userInfo);

		public string Name { get; }
		public NSObject Object { get; }
		public NSDictionary UserInfo { get; }
		public override string Description => Name;
	}

	public class NSNotificationEventArgs : EventArgs
	{
		public NSNotificationEventArgs (NSNotification notification) { Notification = notification; }
		public NSNotification Notification { get; }
	}

	[Register ("NSNotificationCenter", true)]
	public class NSNotificationCenter : NSObject
	{
		sealed class Observer : NSObject
		{
			public object Target;
			public string Selector;
			public Action<NSNotification> Handler;
			public string Name;
			public NSObject Sender;
		}

		static readonly NSNotificationCenter center = new NSNotificationCenter ();
		readonly List<Observer> observers = new List<Observer> ();

		public static NSNotificationCenter DefaultCenter => center;

		public NSObject AddObserver (NSString aName, Action<NSNotification> notify, NSObject fromObject = null)
		{
			var o = new Observer { Handler = notify, Name = aName, Sender = fromObject };
			lock (observers)
				observers.Add (o);
			return o;
		}

		public NSObject AddObserver (NSString aName, Action<NSNotification> notify) => AddObserver (aName, notify, null);

		public void AddObserver (NSObject observer, Selector aSelector, NSString aName, NSObject anObject)
		{
			lock (observers)
				observers.Add (new Observer { Target = observer, Selector = aSelector.Name, Name = aName, Sender = anObject });
		}

		public void RemoveObserver (NSObject observer)
		{
			lock (observers)
				observers.RemoveAll (o => ReferenceEquals (o, observer) || ReferenceEquals (o.Target, observer));
		}

		public void RemoveObserver (NSObject observer, string aName, NSObject anObject = null)
		{
			lock (observers)
				observers.RemoveAll (o => (ReferenceEquals (o, observer) || ReferenceEquals (o.Target, observer)) && (aName == null || o.Name == aName) && (anObject == null || ReferenceEquals (o.Sender, anObject)));
		}

		public void RemoveObservers (IEnumerable<NSObject> keys)
		{
			foreach (var k in keys)
				RemoveObserver (k);
		}

		public void PostNotificationName (string aName, NSObject anObject) => PostNotification (new NSNotification (new NSString (aName), anObject));

		public void PostNotificationName (string aName, NSObject anObject, NSDictionary aUserInfo) => PostNotification (new NSNotification (new NSString (aName), anObject, aUserInfo));

		/// <summary>Delivers the notification synchronously on the posting thread, as Foundation does.</summary>
		public void PostNotification (NSNotification notification)
		{
			Observer [] targets;
			lock (observers)
				targets = observers.Where (o => (o.Name == null || o.Name == notification.Name) && (o.Sender == null || ReferenceEquals (o.Sender, notification.Object))).ToArray ();
			foreach (var o in targets) {
				if (o.Handler != null)
					o.Handler (notification);
				else if (!Dispatch.TrySend (o.Target, o.Selector, out _, notification))
					HostConsole.Warn ("-[{0} {1}]: unrecognized selector sent to notification observer", o.Target?.GetType ().Name, o.Selector);
			}
		}
	}

	[Register ("NSTimer", true)]
	public class NSTimer : NSObject
	{
		object entry;
		readonly Action<NSTimer> action;

		NSTimer (double seconds, bool repeats, Action<NSTimer> action)
		{
			this.action = action;
			TimeInterval = seconds;
			Repeats = repeats;
			FireDate = NSDate.FromTimeIntervalSinceNow (seconds);
		}

		public double TimeInterval { get; }
		public bool Repeats { get; }
		public NSDate FireDate { get; set; }
		public bool IsValid => entry != null;
		public double Tolerance { get; set; }
		public NSObject UserInfo { get; set; }

		void Schedule ()
		{
			entry = MainLoop.AddTimer (TimeInterval, Fire, null, null, null, Repeats ? Math.Max (0.001, TimeInterval) : 0, this);
		}

		public void Fire ()
		{
			if (!Repeats)
				entry = null;
			action?.Invoke (this);
		}

		public void Invalidate ()
		{
			if (entry != null)
				MainLoop.RemoveTimer (entry);
			entry = null;
		}

		public static NSTimer CreateScheduledTimer (double seconds, bool repeats, Action<NSTimer> block)
		{
			var t = new NSTimer (seconds, repeats, block);
			t.Schedule ();
			return t;
		}

		public static NSTimer CreateScheduledTimer (double seconds, Action<NSTimer> block) => CreateScheduledTimer (seconds, false, block);
		public static NSTimer CreateRepeatingScheduledTimer (double seconds, Action<NSTimer> block) => CreateScheduledTimer (seconds, true, block);
		public static NSTimer CreateTimer (double seconds, bool repeats, Action<NSTimer> block) => new NSTimer (seconds, repeats, block);
		public static NSTimer CreateTimer (double seconds, Action<NSTimer> block) => new NSTimer (seconds, false, block);
		public static NSTimer CreateRepeatingTimer (double seconds, Action<NSTimer> block) => new NSTimer (seconds, true, block);

		public static NSTimer CreateScheduledTimer (double seconds, NSObject target, Selector selector, NSObject userInfo, bool repeats)
		{
			var t = new NSTimer (seconds, repeats, tm => Dispatch.Send (target, selector.Name, tm)) { UserInfo = userInfo };
			t.Schedule ();
			return t;
		}

		internal void AddedToRunLoop () { if (entry == null) Schedule (); }
	}

	public enum NSRunLoopMode { Default, Common, ConnectionReply, ModalPanel, EventTracking }

	[Register ("NSRunLoop", true)]
	public class NSRunLoop : NSObject
	{
		public static readonly NSString NSDefaultRunLoopMode = new NSString ("kCFRunLoopDefaultMode");
		public static readonly NSString NSRunLoopCommonModes = new NSString ("kCFRunLoopCommonModes");
		public static readonly NSString NSRunLoopModalPanelMode = new NSString ("NSModalPanelRunLoopMode");
		public static readonly NSString NSRunLoopEventTracking = new NSString ("NSEventTrackingRunLoopMode");

		static readonly NSRunLoop main = new NSRunLoop ();
		public static NSRunLoop Main => main;
		public static NSRunLoop Current => main;

		public void AddTimer (NSTimer timer, NSString forMode) => timer.AddedToRunLoop ();
		public void AddTimer (NSTimer timer, NSRunLoopMode forMode) => timer.AddedToRunLoop ();

		/// <summary>Runs the main loop until the date (on the main thread only).</summary>
		public void RunUntil (NSDate date)
		{
			if (MainLoop.IsMainThread)
				MainLoop.Sleep (Math.Max (0, date.SecondsSinceNow));
			else
				System.Threading.Thread.Sleep (TimeSpan.FromSeconds (Math.Max (0, date.SecondsSinceNow)));
		}

		public bool RunUntil (NSRunLoopMode mode, NSDate date) { RunUntil (date); return true; }
		public void Run () => MainLoop.RunUntil (() => false, true);
	}

	[Register ("NSFormatter", true)]
	public abstract class NSFormatter : NSObject
	{
		protected NSFormatter () { }
		protected NSFormatter (NSCoder coder) : base (coder) { }
		protected NSFormatter (IntPtr handle) : base (handle) { }

		public virtual string StringFor (NSObject value) => value?.ToString ();
		public virtual string EditingStringFor (NSObject value) => StringFor (value);
		public virtual NSAttributedString GetAttributedString (NSObject obj, NSDictionary defaultAttributes) => new NSAttributedString (StringFor (obj) ?? "");
		public virtual bool GetObjectValue (out NSObject obj, string str, out NSString error)
		{
			obj = new NSString (str);
			error = null;
			return true;
		}
		public virtual bool IsPartialStringValid (string partialString, out string newString, out NSString error)
		{
			newString = null;
			error = null;
			return true;
		}
		public virtual bool IsPartialStringValid (ref string partialString, out NSRange proposedSelRange, string origString, NSRange origSelRange, out string error)
		{
			proposedSelRange = new NSRange (partialString?.Length ?? 0, 0);
			error = null;
			return true;
		}
	}

	public enum NSNumberFormatterStyle : ulong { None = 0, Decimal = 1, Currency = 2, Percent = 3, Scientific = 4, SpellOut = 5 }

	public class NSNumberFormatter : NSFormatter
	{
		public NSNumberFormatter () { }
		public NSNumberFormatter (NSCoder coder) : base (coder) { }
		public NSNumberFormatterStyle NumberStyle { get; set; }
		public NSNumber Minimum { get; set; }
		public NSNumber Maximum { get; set; }
		public bool AllowsFloats { get; set; } = true;
		public nuint MaximumFractionDigits { get; set; } = 3;
		public string StringFromNumber (NSNumber number) => number == null ? null : NumberStyle == NSNumberFormatterStyle.None && !AllowsFloats ? number.Int64Value.ToString () : number.DoubleValue.ToString ("0.###");
		public NSNumber NumberFromString (string text) => double.TryParse (text, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.CurrentCulture, out var d) ? (AllowsFloats ? new NSNumber (d) : new NSNumber ((long)d)) : null;
		public override string StringFor (NSObject value) => value is NSNumber n ? StringFromNumber (n) : value?.ToString ();
		public override bool GetObjectValue (out NSObject obj, string str, out NSString error)
		{
			var n = NumberFromString (str);
			obj = n;
			error = n == null ? new NSString ("Invalid number") : null;
			if (n != null && ((Minimum != null && n.DoubleValue < Minimum.DoubleValue) || (Maximum != null && n.DoubleValue > Maximum.DoubleValue))) {
				error = new NSString ("Out of range");
				return false;
			}
			return n != null;
		}
	}

	public enum NSDateFormatterStyle : ulong { None, Short, Medium, Long, Full }

	public class NSDateFormatter : NSFormatter
	{
		public NSDateFormatter () { }
		public NSDateFormatter (NSCoder coder) : base (coder) { }
		public string DateFormat { get; set; }
		public NSDateFormatterStyle DateStyle { get; set; }
		public NSDateFormatterStyle TimeStyle { get; set; }
		public NSLocale Locale { get; set; }
		public string ToString (NSDate date)
		{
			if (date == null)
				return null;
			var local = ((DateTime)date).ToLocalTime ();
			if (!string.IsNullOrEmpty (DateFormat))
				return local.ToString (DateFormat.Replace ("a", "tt").Replace ("EEEE", "dddd").Replace ("EEE", "ddd"));
			var d = DateStyle == NSDateFormatterStyle.None ? "" : DateStyle == NSDateFormatterStyle.Short ? local.ToShortDateString () : local.ToLongDateString ();
			var t = TimeStyle == NSDateFormatterStyle.None ? "" : TimeStyle == NSDateFormatterStyle.Short ? local.ToShortTimeString () : local.ToLongTimeString ();
			return (d + " " + t).Trim ();
		}
		public NSDate Parse (string date) => DateTime.TryParse (date, out var dt) ? (NSDate)dt : null;
		public override string StringFor (NSObject value) => value is NSDate d ? ToString (d) : value?.ToString ();
	}
}
