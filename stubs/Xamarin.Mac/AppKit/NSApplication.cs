// Stand-in for the macOS host (Xamarin.Mac): the application. Init makes the calling thread the
// main thread (with its SynchronizationContext); Main loads the main nib (MainMenu, or
// NSMainNibFile of Info.plist), tells the delegate that launching finished and runs the main loop,
// driven by the typed user actions (see README.md). Terminate asks the delegate, tells it that the
// application will terminate and ends the process.
using System;
using System.Collections.Generic;
using System.Linq;
using Foundation;
using MacHost;
using ObjCRuntime;

namespace AppKit
{
	public interface INSApplicationDelegate { }

	[Model]
	public class NSApplicationDelegate : NSObject, INSApplicationDelegate
	{
		public NSApplicationDelegate () { }
		public NSApplicationDelegate (IntPtr handle) : base (handle) { }
		public NSApplicationDelegate (NSCoder coder) : base (coder) { }
		[Export ("applicationWillFinishLaunching:")] public virtual void WillFinishLaunching (NSNotification notification) { }
		[Export ("applicationDidFinishLaunching:")] public virtual void DidFinishLaunching (NSNotification notification) { }
		[Export ("applicationShouldTerminate:")] public virtual NSApplicationTerminateReply ApplicationShouldTerminate (NSApplication sender) => NSApplicationTerminateReply.Now;
		[Export ("applicationWillTerminate:")] public virtual void WillTerminate (NSNotification notification) { }
		[Export ("applicationShouldTerminateAfterLastWindowClosed:")] public virtual bool ApplicationShouldTerminateAfterLastWindowClosed (NSApplication sender) => false;
		[Export ("applicationShouldHandleReopen:hasVisibleWindows:")] public virtual bool ApplicationShouldHandleReopen (NSApplication sender, bool hasVisibleWindows) => true;
		[Export ("applicationDidBecomeActive:")] public virtual void DidBecomeActive (NSNotification notification) { }
		[Export ("applicationWillResignActive:")] public virtual void WillResignActive (NSNotification notification) { }
		[Export ("applicationDidHide:")] public virtual void DidHide (NSNotification notification) { }
		[Export ("application:openFile:")] public virtual bool OpenFile (NSApplication sender, string filename) => false;
		[Export ("applicationDockMenu:")] public virtual NSMenu ApplicationDockMenu (NSApplication sender) => null;
	}

	[Register ("NSApplication", true)]
	public class NSApplication : NSResponder
	{
		static NSApplication shared;
		NSWindow keyWindow;
		readonly Stack<ModalSession> modal = new Stack<ModalSession> ();
		readonly Dictionary<NSWindow, Action<nint>> sheetHandlers = new Dictionary<NSWindow, Action<nint>> ();
		bool terminating, waitingTerminateReply;

		public static readonly NSString WillTerminateNotification = new NSString ("NSApplicationWillTerminateNotification");
		public static readonly NSString DidFinishLaunchingNotification = new NSString ("NSApplicationDidFinishLaunchingNotification");
		public static readonly NSString WillFinishLaunchingNotification = new NSString ("NSApplicationWillFinishLaunchingNotification");
		public static readonly NSString DidBecomeActiveNotification = new NSString ("NSApplicationDidBecomeActiveNotification");

		public static bool CheckForIllegalCrossThreadCalls = true;
		public static bool CheckForEventAndDelegateMismatches = true;
		public static bool IgnoreMissingAssembliesDuringRegistration = false;

		NSApplication () { }

		sealed class ModalSession
		{
			public NSWindow Window;
			public nint? Result;
		}

		/// <summary>Makes the calling thread the main thread, with the host's SynchronizationContext.</summary>
		public static void Init ()
		{
			MainLoop.Install ();
			if (shared == null)
				shared = new NSApplication ();
		}

		public static void InitDrawingBridge () { }

		public static NSApplication SharedApplication {
			get {
				if (shared == null)
					Init ();
				return shared;
			}
		}

		public static void EnsureUIThread ()
		{
			if (CheckForIllegalCrossThreadCalls && !MainLoop.IsMainThread)
				throw new AppKitThreadAccessException ();
		}

		public static void EnsureEventAndDelegateAreNotMismatched (object del, Type expectedType) { }

		/// <summary>Runs the application: main nib, launching, then the main loop until the application terminates.</summary>
		public static void Main (string [] args)
		{
			Init ();
			AppRunner.Run (SharedApplication, args);
		}

		[Export ("delegate")] public NSObject WeakDelegate { get; set; }
		public INSApplicationDelegate Delegate { get => WeakDelegate as INSApplicationDelegate; set => WeakDelegate = (NSObject)value; }

		public NSMenu MainMenu { get; set; }
		public NSMenu WindowsMenu { get; set; }
		public NSMenu ServicesMenu { get; set; }
		public NSMenu HelpMenu { get; set; }
		public NSImage ApplicationIconImage { get; set; } = new NSImage (new CoreGraphics.CGSize (128, 128)) { Name = "NSApplicationIcon" };
		public NSDockTile DockTile { get; } = new NSDockTile ();
		public NSApplicationActivationPolicy ActivationPolicy { get; set; }
		public bool Active { get; private set; } = true;
		public bool IsActive => Active;
		public bool Running { get; internal set; }
		public bool IsRunning => Running;
		public bool Hidden { get; private set; }
		public NSAppearance Appearance { get; set; }
		public NSUserInterfaceLayoutDirection UserInterfaceLayoutDirection => NSUserInterfaceLayoutDirection.LeftToRight;

		public NSWindow [] Windows => NSWindow.AllWindows;
		public NSWindow KeyWindow => keyWindow != null && keyWindow.IsVisible ? keyWindow : null;
		public NSWindow MainWindow => KeyWindow;
		public NSWindow ModalWindow => modal.Count > 0 ? modal.Peek ().Window : null;
		public NSWindow WindowWithWindowNumber (nint windowNum) => Windows.FirstOrDefault (w => w.WindowNumber == windowNum);

		internal void SetKeyWindow (NSWindow w)
		{
			if (w == keyWindow || w == null || !w.IsVisible)
				return;
			var old = keyWindow;
			keyWindow = w;
			if (old != null && old.IsVisible)
				old.DidResignKeyWindow ();
			w.DidBecomeKeyWindow ();
		}

		internal void WindowWentAway (NSWindow w)
		{
			if (keyWindow == w) {
				keyWindow = null;
				var next = Windows.LastOrDefault (x => x.IsVisible && x.CanBecomeKeyWindow && !x.IsSheet);
				if (next != null)
					SetKeyWindow (next);
			}
		}

		/// <summary>After the last visible window closed, the delegate may end the application.</summary>
		internal void CheckLastWindowClosed (bool wasVisible)
		{
			if (!wasVisible || !Running || Windows.Any (x => x.IsVisible))
				return;
			if (WeakDelegate != null && Dispatch.TrySend (WeakDelegate, "applicationShouldTerminateAfterLastWindowClosed:", out var r, this) && r is bool b && b)
				MainLoop.Post (() => Terminate (this));
		}

		#region Actions and the responder chain
		/// <summary>The object that receives an action sent to no target: key window's responders, its controller and delegate, then the application and its delegate.</summary>
		public NSObject TargetForAction (Selector theAction, NSObject theTarget, NSObject sender)
		{
			if (theTarget != null)
				return Dispatch.RespondsTo (theTarget, theAction.Name) ? theTarget : null;
			foreach (var candidate in ResponderChain ())
				if (candidate != null && Dispatch.RespondsTo (candidate, theAction.Name))
					return candidate;
			return null;
		}

		public NSObject TargetForAction (Selector theAction) => TargetForAction (theAction, null, null);

		IEnumerable<NSObject> ResponderChain ()
		{
			var seen = new HashSet<NSObject> ();
			foreach (var w in new [] { ModalWindow, KeyWindow }.Where (x => x != null).Distinct ()) {
				for (NSResponder r = w.FirstResponder; r != null && r != w; r = r.NextResponder)
					if (seen.Add (r)) yield return r;
				if (seen.Add (w)) yield return w;
				if (w.WeakDelegate != null && seen.Add (w.WeakDelegate)) yield return w.WeakDelegate;
				if (w.WindowController != null && seen.Add (w.WindowController)) yield return w.WindowController;
			}
			yield return this;
			if (WeakDelegate != null)
				yield return WeakDelegate;
		}

		/// <summary>Sends the action to the target, or along the responder chain; false when nothing answers it.</summary>
		public bool SendAction (Selector theAction, NSObject theTarget, NSObject sender)
		{
			if (theAction == null)
				return false;
			var target = TargetForAction (theAction, theTarget, sender);
			if (target == null) {
				if (theTarget != null)
					HostConsole.Warn ("-[{0} {1}]: unrecognized selector sent to instance", theTarget.GetType ().Name, theAction.Name);
				return false;
			}
			Dispatch.Send (target, theAction.Name, sender);
			return true;
		}

		// Standard actions that menus send to the application (First Responder / NSApplication).
		[Export ("terminate:")] public void Terminate (NSObject sender) => MainLoop.Send (() => DoTerminate ());
		[Export ("orderFrontStandardAboutPanel:")] public void OrderFrontStandardAboutPanel (NSObject sender) => AboutPanel (null);
		[Export ("hide:")] public void Hide (NSObject sender) { Hidden = true; }
		[Export ("unhide:")] public void Unhide (NSObject sender) { Hidden = false; }
		[Export ("hideOtherApplications:")] public void HideOtherApplications (NSObject sender) { }
		[Export ("unhideAllApplications:")] public void UnhideAllApplications (NSObject sender) { }
		[Export ("arrangeInFront:")] public void ArrangeInFront (NSObject sender) { }
		[Export ("stop:")] public void Stop (NSObject sender) { }

		public void OrderFrontStandardAboutPanelWithOptions (NSDictionary optionsDictionary) => AboutPanel (optionsDictionary);

		void AboutPanel (NSDictionary options)
		{
			var info = NSBundle.MainBundle.InfoDictionary;
			string Get (string k) => options? [k]?.ToString () ?? info [k]?.ToString ();
			HostConsole.Out ("[about] {0} {1} ({2}){3}", Get ("CFBundleName") ?? Get ("ApplicationName"), Get ("CFBundleShortVersionString") ?? Get ("ApplicationVersion"), Get ("CFBundleVersion") ?? Get ("Version"),
				Get ("NSHumanReadableCopyright") is string c ? "\n        " + c : "");
		}
		#endregion

		#region Termination
		void DoTerminate ()
		{
			if (terminating || waitingTerminateReply)
				return;
			var reply = NSApplicationTerminateReply.Now;
			if (WeakDelegate != null && Dispatch.TrySend (WeakDelegate, "applicationShouldTerminate:", out var r, this))
				reply = (NSApplicationTerminateReply)Dispatch.Convert (r, typeof (NSApplicationTerminateReply));
			if (reply == NSApplicationTerminateReply.Cancel) {
				HostConsole.Out ("[app] the application did not quit");
				return;
			}
			if (reply == NSApplicationTerminateReply.Later) {
				waitingTerminateReply = true;
				return;
			}
			Quit ();
		}

		public void ReplyToApplicationShouldTerminate (bool shouldTerminate)
		{
			MainLoop.Send (() => {
				if (!waitingTerminateReply)
					return;
				waitingTerminateReply = false;
				if (shouldTerminate)
					Quit ();
				else
					HostConsole.Out ("[app] the application did not quit");
			});
		}

		void Quit ()
		{
			terminating = true;
			var note = new NSNotification (WillTerminateNotification, this);
			try {
				if (WeakDelegate != null)
					Dispatch.TrySend (WeakDelegate, "applicationWillTerminate:", out _, note);
				NSNotificationCenter.DefaultCenter.PostNotification (note);
			} catch (Exception e) {
				HostConsole.Error ("applicationWillTerminate: failed: {0}", e);
			}
			HostConsole.Out ("[app] quit");
			Console.Out.Flush ();
			Environment.Exit (0);
		}
		#endregion

		#region Modal windows and sheets
		/// <summary>Shows the window modally; returns the code given to StopModalWithCode.</summary>
		public nint RunModalForWindow (NSWindow theWindow)
		{
			EnsureUIThread ();
			var session = new ModalSession { Window = theWindow };
			modal.Push (session);
			theWindow.MakeKeyAndOrderFront (this);
			HostConsole.Out ("[modal] \"{0}\" waits for an answer", theWindow.Title);
			try {
				MainLoop.RunUntil (() => session.Result.HasValue, true);
			} finally {
				if (modal.Count > 0 && modal.Peek () == session)
					modal.Pop ();
			}
			return session.Result.Value;
		}

		public void StopModal () => StopModalWithCode ((nint)(long)NSModalResponse.Stop);
		public void AbortModal () => StopModalWithCode ((nint)(long)NSModalResponse.Abort);
		public void StopModalWithCode (nint returnCode)
		{
			MainLoop.Post (() => { });
			if (modal.Count > 0)
				modal.Peek ().Result = returnCode;
		}

		internal void AttachSheet (NSWindow sheet, NSWindow docWindow, Action<nint> handler)
		{
			if (docWindow != null) {
				sheet.SheetParent = docWindow;
				docWindow.AttachedSheet = sheet;
			}
			sheetHandlers [sheet] = handler;
			sheet.MakeKeyAndOrderFront (this);
		}

		/// <summary>Shows the window as a sheet of docWindow; EndSheet sends didEndSelector (sheet, returnCode, contextInfo) to the delegate.</summary>
		public void BeginSheet (NSWindow sheet, NSWindow docWindow, NSObject modalDelegate, Selector didEndSelector, IntPtr contextInfo)
		{
			AttachSheet (sheet, docWindow, code => {
				if (modalDelegate != null && didEndSelector != null)
					Dispatch.Send (modalDelegate, didEndSelector.Name, sheet, code, contextInfo);
			});
		}

		public void BeginSheet (NSWindow sheet, NSWindow docWindow) => BeginSheet (sheet, docWindow, null, null, IntPtr.Zero);

		public void BeginSheet (NSWindow sheet, NSWindow docWindow, Action onEnded) => AttachSheet (sheet, docWindow, code => onEnded?.Invoke ());

		public void EndSheet (NSWindow sheet) => EndSheet (sheet, (nint)(long)NSModalResponse.Stop);

		/// <summary>Detaches the sheet and calls its end handler; the sheet stays on screen until ordered out, as in AppKit.</summary>
		public void EndSheet (NSWindow sheet, nint returnCode)
		{
			if (sheet == null)
				return;
			if (sheet.SheetParent != null) {
				sheet.SheetParent.AttachedSheet = null;
				sheet.SheetParent = null;
			}
			if (sheetHandlers.TryGetValue (sheet, out var h)) {
				sheetHandlers.Remove (sheet);
				h?.Invoke (returnCode);
			}
		}
		#endregion

		public void ActivateIgnoringOtherApps (bool flag) { Active = true; }
		public void Deactivate () { }
		public bool SetActivationPolicy (NSApplicationActivationPolicy activationPolicy) { ActivationPolicy = activationPolicy; return true; }
		public nint RequestUserAttention (NSRequestUserAttentionType requestType) => 0;
		public void CancelUserAttentionRequest (nint request) { }
		public void RegisterServicesMenuSendTypes (string [] sendTypes, string [] returnTypes) { }
		public void UpdateWindows () { foreach (var w in Windows.Where (x => x.IsVisible)) w.Update (); }
		public void SetWindowsNeedUpdate (bool needUpdate) { }
		public void FinishLaunching () { }
		public void Run () => MainLoop.RunUntil (() => false, true);
		public void ActivateContextHelpMode (NSObject sender) { }
		public void ShowHelp (NSObject sender) { }
		public NSEvent CurrentEvent { get; internal set; }
	}

	public class NSDockTile : NSObject
	{
		public string BadgeLabel { get; set; }
		public NSView ContentView { get; set; }
		public bool ShowsApplicationBadge { get; set; }
		public void Display () { }
	}

	public class AppKitThreadAccessException : Exception
	{
		public AppKitThreadAccessException () : base ("AppKit Consistency error: you are calling a method that can only be invoked from the UI thread.") { }
	}
}
