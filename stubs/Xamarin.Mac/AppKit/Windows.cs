// Stand-in for the macOS host (Xamarin.Mac): windows, window and view controllers, popovers, the
// application, alerts, open panels and the workspace. A window controller made with a nib name
// loads the .xib when its Window is first asked for (WindowWillLoad, the nib with the controller as
// File's Owner, AwakeFromNib, WindowDidLoad); a view controller loads its nib when its View is first
// asked for (LoadView, then ViewDidLoad). Alerts and panels wait for the user's answer (Host/Driver.cs).
using System;
using System.Collections.Generic;
using System.Linq;
using CoreGraphics;
using Foundation;
using MacHost;
using ObjCRuntime;

namespace AppKit
{
	public class NSWindow : NSResponder
	{
		internal static readonly List<WeakReference<NSWindow>> all = new List<WeakReference<NSWindow>>();
		NSView content;
		internal bool visibleAtLaunch = true, prompt;
		internal NSPopover popover;
		public NSWindow() { Register(); }
		public NSWindow(IntPtr handle) : base(handle) { Register(); }
		public NSWindow(NSCoder coder) : base(coder) { Register(); }
		/// <summary>
		/// Style, backing and defer are ignored here, and rect becomes the whole frame; AppKit
		/// treats rect as the content area and builds the frame around it according to the style.
		/// </summary>
		public NSWindow(CGRect rect, NSWindowStyle style, NSBackingStore backing, bool defer) { Frame = rect; Register(); }
		void Register() { lock (all) all.Add(new WeakReference<NSWindow>(this)); }
		internal static NSWindow[] All { get { lock (all) return all.Select(w => w.TryGetTarget(out var x) && !x.IsDisposed ? x : null).Where(x => x != null).ToArray(); } }

		internal override void DecodeNib(NibCoder c)
		{
			Title = c.Attr("title") ?? "";
			visibleAtLaunch = c.Bool("visibleAtLaunch", true);
			Frame = c.Rect("contentRect") ?? Frame;
			ContentView = c.Object("contentView") as NSView ?? ContentView;
			Toolbar = c.Object("toolbar") as NSToolbar;
		}

		public string Title { get; set; } = "";
		public CGRect Frame { get; set; }
		public NSToolbar Toolbar { get; set; }
		public bool IsVisible { get; internal set; }
		public bool IsKeyWindow => NSApplication.SharedApplication.KeyWindow == this;
		public bool IsSheet => SheetParent != null;
		/// <summary>
		/// Always true here; AppKit's default is true only for windows with a title bar or a resize
		/// bar.
		/// </summary>
		public virtual bool CanBecomeKeyWindow => true;
		public NSWindowController WindowController { get; set; }
		public NSWindow AttachedSheet { get; internal set; }
		public NSWindow SheetParent { get; internal set; }
		public NSWindow ParentWindow { get; private set; }
		internal readonly List<NSWindow> children = new List<NSWindow>();
		[Export("delegate")] public NSObject WeakDelegate { get; set; }
		public NSObject Delegate { get => WeakDelegate; set => WeakDelegate = value; }
		public NSView ContentView {
			get => content ?? (ContentView = new NSView(new CGRect(CGPoint.Empty, Frame.Size)));
			set { if (content != null) content.windowOfContent = null; content = value; if (value != null) { value.RemoveFromSuperview(); value.windowOfContent = this; } }
		}

		public void MakeKeyAndOrderFront(NSObject sender) { Show(); NSApplication.SharedApplication.SetKey(this); }
		public void MakeKeyWindow() => NSApplication.SharedApplication.SetKey(this);
		public virtual void ResignKeyWindow() { }
		internal void Show() { if (!IsVisible && !IsDisposed) { IsVisible = true; HostScreen.Shown(this); } }
		public void OrderOut(NSObject sender) { if (IsVisible) { IsVisible = false; HostScreen.Gone(this, "hidden"); NSApplication.SharedApplication.Gone(this); } }

		// close: windowWillClose: goes to the delegate, then the window leaves the screen.
		public virtual void Close()
		{
			Dispatch.TrySend(WeakDelegate, "windowWillClose:", out _, new NSNotification("NSWindowWillCloseNotification", this));
			foreach (var c in children.ToList()) c.Close();
			ParentWindow?.children.Remove(this);
			var was = IsVisible;
			IsVisible = false;
			if (was) HostScreen.Gone(this, "closed");
			NSApplication.SharedApplication.Gone(this);
			if (was) NSApplication.SharedApplication.LastWindowCheck();
		}

		// The close button: the delegate's windowShouldClose: may keep the window open.
		public void PerformClose(NSObject sender) { if (Dispatch.Bool(WeakDelegate, "windowShouldClose:", true, this)) Close(); }
		/// <summary>
		/// Centers on a fixed 1440 by 900 screen, putting two thirds of the free height below the
		/// window; AppKit centers on the window's actual screen.
		/// </summary>
		public void Center() { var f = Frame; Frame = new CGRect((1440 - f.Width) / 2, (900 - f.Height) * 2 / 3, f.Width, f.Height); }
		public CGRect ConvertRectToScreen(CGRect r) => new CGRect(r.X + Frame.X, r.Y + Frame.Y, r.Width, r.Height);
		/// <summary>
		/// Does nothing here; in AppKit it keeps the window out of the Window menu.
		/// </summary>
		public void SetExcludedFromWindowsMenu(bool flag) { }
		/// <summary>
		/// Always reports success without recording a first responder; AppKit asks the current
		/// responder to resign and can return false.
		/// </summary>
		public bool MakeFirstResponder(NSResponder r) => true;
		public void AddChildWindow(NSWindow child, NSWindowOrderingMode place) { children.Add(child); child.ParentWindow = this; if (IsVisible) child.Show(); }
		public void RemoveChildWindow(NSWindow child) { children.Remove(child); child.ParentWindow = null; }
		protected override void Dispose(bool disposing) { if (IsVisible) NSApplication.SharedApplication.Gone(this); IsVisible = false; base.Dispose(disposing); }
	}

	public class NSPanel : NSWindow
	{
		public NSPanel() { }
		public NSPanel(NSCoder coder) : base(coder) { }
	}

	public class NSWindowController : NSResponder
	{
		NSWindow window;
		bool loading;
		readonly string nibName;
		public NSWindowController() { }
		public NSWindowController(IntPtr handle) : base(handle) { }
		public NSWindowController(NSCoder coder) : base(coder) { }
		public NSWindowController(string windowNibName) { nibName = windowNibName; }
		public NSWindowController(NSWindow window) { Window = window; }
		/// <summary>
		/// Stored but never applied here; AppKit cascades windows loaded from the nib when this is
		/// true.
		/// </summary>
		public bool ShouldCascadeWindows { get; set; } = true;

		[Export("window")]
		public NSWindow Window {
			get {
				if (window == null && nibName != null && !loading) {
					loading = true;
					try {
						WindowWillLoad();
						LoadWindow();
						if (window != null) WindowDidLoad();
					} finally { loading = false; }
				}
				return window;
			}
			set { window = value; if (value != null) value.WindowController = this; }
		}

		public virtual void LoadWindow()
		{
			if (NibLoader.Load(nibName, this) == null)
				throw new ObjCException($"-[{GetType().Name} loadWindow]: failed to load window nib file '{nibName}'.");
		}
		public virtual void WindowWillLoad() { }
		public virtual void WindowDidLoad() { }
		public virtual void ShowWindow(NSObject sender) => Window?.MakeKeyAndOrderFront(sender);
		public virtual void Close() => window?.Close();
	}

	public class NSViewController : NSResponder
	{
		NSView view;
		bool loading;
		readonly string nibName;
		public NSViewController() { }
		public NSViewController(IntPtr handle) : base(handle) { }
		public NSViewController(NSCoder coder) : base(coder) { }
		public NSViewController(NSObjectFlag t) : base(t) { }
		/// <summary>
		/// The bundle is ignored here; the nib is found by its name alone.
		/// </summary>
		public NSViewController(string nibName, NSBundle bundle) { this.nibName = nibName; }
		public virtual NSObject RepresentedObject { get; set; }
		public string Title { get; set; }

		[Export("view")]
		public NSView View {
			get {
				if (view == null && !loading) {
					loading = true;
					try { LoadView(); } finally { loading = false; }
					if (view != null) ViewDidLoad();
				}
				return view;
			}
			set { view = value; if (value != null) value.viewController = this; }
		}

		public virtual void LoadView()
		{
			NibLoader.Load(nibName ?? GetType().Name, this);
			if (view == null) throw new ObjCException($"-[{GetType().Name} loadView] loaded the \"{nibName}\" nib but no view was set.");
		}
		public virtual void ViewDidLoad() { }
		public virtual void ViewWillAppear() { }
		public virtual void ViewDidAppear() { }
		public virtual void ViewWillDisappear() { }
	}

	// A popover shows its content view controller's view in a small window of its own.
	public class NSPopover : NSResponder
	{
		NSPanel panel;
		public NSPopover() { }
		public NSPopover(NSCoder coder) : base(coder) { }
		internal override void DecodeNib(NibCoder c) => Behavior = c.Attr("behavior") == "t" ? NSPopoverBehavior.Transient : NSPopoverBehavior.ApplicationDefined;
		[Export("contentViewController")] public NSViewController ContentViewController { get; set; }
		[Export("delegate")] public NSObject Delegate { get; set; }
		public NSPopoverBehavior Behavior { get; set; }
		public bool Shown => panel != null && panel.IsVisible;
		/// <summary>
		/// The rectangle, positioning view and edge are ignored: the content shows in a separate
		/// panel, not anchored beside the view as in AppKit.
		/// </summary>
		public void Show(CGRect relativeTo, NSView positioningView, NSRectEdge edge)
		{
			panel = panel ?? new NSPanel { Title = "popover", popover = this };
			panel.ContentView = ContentViewController.View;
			ContentViewController.ViewWillAppear();
			panel.MakeKeyAndOrderFront(this);
			ContentViewController.ViewDidAppear();
		}
		public void Close()
		{
			if (!Shown) return;
			ContentViewController?.ViewWillDisappear();
			panel.OrderOut(this);
			Dispatch.TrySend(Delegate, "popoverDidClose:", out _, new NSNotification("NSPopoverDidCloseNotification", this));
		}
		public void PerformClose(NSObject sender) => Close();
	}

	[Model]
	public class NSApplicationDelegate : NSObject
	{
		[Export("applicationDidFinishLaunching:")] public virtual void DidFinishLaunching(NSNotification notification) { }
		[Export("applicationShouldTerminate:")] public virtual NSApplicationTerminateReply ApplicationShouldTerminate(NSApplication sender) => NSApplicationTerminateReply.Now;
		[Export("applicationWillTerminate:")] public virtual void WillTerminate(NSNotification notification) { }
		[Export("applicationShouldTerminateAfterLastWindowClosed:")] public virtual bool ApplicationShouldTerminateAfterLastWindowClosed(NSApplication sender) => false;
	}

	public class NSApplication : NSResponder
	{
		static NSApplication shared;
		NSWindow key;
		readonly Dictionary<NSWindow, Action<nint>> sheets = new Dictionary<NSWindow, Action<nint>>();
		internal bool running;
		NSApplication() { }

		// Makes the calling thread the main thread, with the host's SynchronizationContext.
		public static void Init() { MainLoop.Install(); if (shared == null) shared = new NSApplication(); }
		public static NSApplication SharedApplication { get { if (shared == null) Init(); return shared; } }
		public static void Main(string[] args) { Init(); Driver.Run(SharedApplication); }

		[Export("delegate")] public NSObject WeakDelegate { get; set; }
		public NSObject Delegate { get => WeakDelegate; set => WeakDelegate = value; }
		public NSMenu MainMenu { get; set; }
		public NSWindow[] Windows => NSWindow.All;
		public NSWindow KeyWindow => key != null && key.IsVisible ? key : null;
		/// <summary>
		/// Always the key window here; in AppKit a panel can be key while another window stays
		/// main.
		/// </summary>
		public NSWindow MainWindow => KeyWindow;

		internal void SetKey(NSWindow w)
		{
			if (w == key || !w.IsVisible || !w.CanBecomeKeyWindow) return;
			var old = key;
			key = w;
			old?.ResignKeyWindow();
		}
		internal void Gone(NSWindow w) { if (key == w) { key = null; w.ResignKeyWindow(); var next = Windows.LastOrDefault(x => x.IsVisible && !x.IsSheet); if (next != null) SetKey(next); } }
		internal void LastWindowCheck()
		{
			if (running && !Windows.Any(w => w.IsVisible) && Dispatch.Bool(WeakDelegate, "applicationShouldTerminateAfterLastWindowClosed:", false, this))
				MainLoop.Post(() => Terminate(this));
		}

		// The object that takes an action sent to no target: the key window, its delegate and
		// controller, then the application and its delegate.
		public NSObject TargetForAction(Selector action, NSObject target)
		{
			if (target != null) return Dispatch.RespondsTo(target, action.Name) ? target : null;
			var w = KeyWindow;
			return new NSObject[] { w, w?.WeakDelegate, w?.WindowController, this, WeakDelegate }.FirstOrDefault(o => o != null && Dispatch.RespondsTo(o, action.Name));
		}

		public bool SendAction(Selector action, NSObject target, NSObject sender)
		{
			var t = action == null ? null : TargetForAction(action, target);
			if (t == null) {
				if (action != null) HostConsole.Warn("nothing answers {0}", action.Name);
				return false;
			}
			Dispatch.Send(t, action.Name, sender);
			return true;
		}

		// terminate: the delegate may refuse; otherwise it hears applicationWillTerminate: and the process ends.
		[Export("terminate:")]
		public void Terminate(NSObject sender) => MainLoop.Send(() => {
			var reply = Dispatch.TrySend(WeakDelegate, "applicationShouldTerminate:", out var r, this) ? (NSApplicationTerminateReply)r : NSApplicationTerminateReply.Now;
			if (reply != NSApplicationTerminateReply.Now) { HostConsole.Out("[app] did not quit"); return; }
			Dispatch.TrySend(WeakDelegate, "applicationWillTerminate:", out _, new NSNotification("NSApplicationWillTerminateNotification", this));
			HostConsole.Out("[app] quit");
			Environment.Exit(0);
		});

		[Export("orderFrontStandardAboutPanel:")]
		public void OrderFrontStandardAboutPanel(NSObject sender)
		{
			var i = NSBundle.MainBundle;
			// Writes the bundle name and versions to the host console instead of showing AppKit's
			// About panel.
			HostConsole.Out("[about] {0} {1} ({2})", i.ObjectForInfoDictionary("CFBundleName"), i.ObjectForInfoDictionary("CFBundleShortVersionString"), i.ObjectForInfoDictionary("CFBundleVersion"));
		}

		// Shows the window as a sheet of docWindow; EndSheet sends the end selector (sheet, returnCode, contextInfo) to the delegate.
		public void BeginSheet(NSWindow sheet, NSWindow docWindow, NSObject modalDelegate, Selector didEndSelector, IntPtr contextInfo)
		{
			sheet.SheetParent = docWindow;
			if (docWindow != null) docWindow.AttachedSheet = sheet;
			sheets[sheet] = code => { if (modalDelegate != null && didEndSelector != null) Dispatch.Send(modalDelegate, didEndSelector.Name, sheet, code, contextInfo); };
			sheet.MakeKeyAndOrderFront(this);
		}

		public void EndSheet(NSWindow sheet) => EndSheet(sheet, (nint)(long)NSModalResponse.Stop);
		// The sheet is detached and its handler called; it stays on screen until ordered out, as in AppKit.
		public void EndSheet(NSWindow sheet, nint code)
		{
			if (sheet.SheetParent != null) sheet.SheetParent.AttachedSheet = null;
			sheet.SheetParent = null;
			if (sheets.TryGetValue(sheet, out var h)) { sheets.Remove(sheet); h(code); }
		}
	}

	public class NSAlert : NSObject
	{
		readonly List<NSButton> buttons = new List<NSButton>();
		NSButton suppression;
		internal Action<nint> answered;
		public string MessageText { get; set; } = "";
		public string InformativeText { get; set; } = "";
		public NSAlertStyle AlertStyle { get; set; }
		public bool ShowsSuppressionButton { get; set; }
		public NSButton SuppressionButton => suppression ?? (suppression = new NSButton { Title = "Do not show this message again" }).Also(b => b.SetButtonType(NSButtonType.Switch));
		public NSWindow Window { get; } = new NSPanel { prompt = true };
		public NSButton[] Buttons => buttons.ToArray();
		public NSButton AddButton(string title)
		{
			var b = new NSButton { Title = title, Tag = 1000 + buttons.Count };
			b.Activated += (s, e) => { var a = answered; answered = null; a?.Invoke(b.Tag); };
			buttons.Add(b);
			return b;
		}
		// The alert waits for the user's answer; the first button gives 1000 (NSAlertFirstButtonReturn).
		public nint RunModal() => Prompts.Alert(this, null);
		public nint RunSheetModal(NSWindow window) => Prompts.Alert(this, window);
	}

	public class NSOpenPanel : NSPanel
	{
		public NSOpenPanel() { prompt = true; }
		public static NSOpenPanel OpenPanel => new NSOpenPanel();
		public string Prompt { get; set; } = "Open";
		public string Message { get; set; }
		public bool CanChooseFiles { get; set; } = true;
		public bool CanChooseDirectories { get; set; }
		public bool AllowsMultipleSelection { get; set; }
		public bool CanCreateDirectories { get; set; }
		public bool ShowsHiddenFiles { get; set; }
		public bool ShowsResizeIndicator { get; set; }
		public NSUrl[] Urls { get; internal set; } = new NSUrl[0];
		public NSUrl Url => Urls.FirstOrDefault();
		internal Action<nint> answered;
		public nint RunModal() => Prompts.Panel(this);
	}

	public class NSWorkspace : NSObject
	{
		public static NSWorkspace SharedWorkspace { get; } = new NSWorkspace();
		/// <summary>
		/// Returns a blank 32 by 32 image named after the type, not the system's icon for it.
		/// </summary>
		public NSImage IconForFileType(string type) => new NSImage(new CGSize(32, 32)) { Name = "icon " + type };
		/// <summary>
		/// Only logs the URL and reports success; AppKit opens it in the default application and
		/// can return false.
		/// </summary>
		public bool OpenUrl(NSUrl url) { HostConsole.Out("[open url] {0}", url.AbsoluteString); return true; }
	}

	/// <summary>
	/// An empty view here: none of AppKit's text storage or editing members exist.
	/// </summary>
	public class NSTextView : NSView { }

	static class Ext
	{
		internal static T Also<T>(this T o, Action<T> a) { a(o); return o; }
	}
}
