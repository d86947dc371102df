// Stand-in for the macOS host (Xamarin.Mac): windows, window and view controllers, popovers.
// A window controller made with a nib name loads that .xib when its Window is first asked for
// (WindowWillLoad, the nib with the controller as File's Owner, AwakeFromNib, WindowDidLoad); a
// view controller loads its nib when its View is first asked for (LoadView, then ViewDidLoad).
using System;
using System.Collections.Generic;
using System.Linq;
using CoreGraphics;
using Foundation;
using MacHost;
using ObjCRuntime;

namespace AppKit
{
	public interface INSWindowDelegate { }

	[Model]
	public class NSWindowDelegate : NSObject, INSWindowDelegate
	{
		[Export ("windowShouldClose:")] public virtual bool WindowShouldClose (NSObject sender) => true;
		[Export ("windowWillClose:")] public virtual void WillClose (NSNotification notification) { }
		[Export ("windowDidBecomeKey:")] public virtual void DidBecomeKey (NSNotification notification) { }
		[Export ("windowDidResignKey:")] public virtual void DidResignKey (NSNotification notification) { }
		[Export ("windowDidBecomeMain:")] public virtual void DidBecomeMain (NSNotification notification) { }
		[Export ("windowDidResize:")] public virtual void DidResize (NSNotification notification) { }
		[Export ("windowDidMove:")] public virtual void DidMove (NSNotification notification) { }
	}

	[Register ("NSWindow", true)]
	public class NSWindow : NSResponder
	{
		static readonly List<WeakReference<NSWindow>> all = new List<WeakReference<NSWindow>> ();
		static int nextNumber = 1;

		NSView contentView;
		CGRect frame = new CGRect (0, 0, 480, 360);
		readonly List<NSWindow> children = new List<NSWindow> ();
		internal bool visibleAtLaunch = true;
		internal bool isModalPanel;

		public static readonly NSString WillCloseNotification = new NSString ("NSWindowWillCloseNotification");
		public static readonly NSString DidBecomeKeyNotification = new NSString ("NSWindowDidBecomeKeyNotification");
		public static readonly NSString DidResignKeyNotification = new NSString ("NSWindowDidResignKeyNotification");

		public NSWindow () { Register (); }
		public NSWindow (IntPtr handle) : base (handle) { Register (); }
		public NSWindow (NSCoder coder) : base (coder) { Register (); }
		public NSWindow (NSObjectFlag t) : base (t) { Register (); }
		public NSWindow (CGRect contentRect, NSWindowStyle aStyle, NSBackingStore bufferingType, bool deferCreation)
		{
			frame = contentRect;
			StyleMask = aStyle;
			Register ();
		}

		void Register ()
		{
			lock (all)
				if (!all.Any (w => w.TryGetTarget (out var x) && x == this))
					all.Add (new WeakReference<NSWindow> (this));
			if (WindowNumber == 0)
				WindowNumber = nextNumber++;
		}

		internal static NSWindow [] AllWindows {
			get {
				lock (all) {
					all.RemoveAll (w => !w.TryGetTarget (out var x) || x.IsDisposed);
					return all.Select (w => w.TryGetTarget (out var x) ? x : null).Where (x => x != null).ToArray ();
				}
			}
		}

		internal override void DecodeNib (NibCoder c)
		{
			base.DecodeNib (c);
			Title = c.Attr ("title") ?? "";
			visibleAtLaunch = c.Bool ("visibleAtLaunch", true);
			ReleasedWhenClosed = c.Bool ("releasedWhenClosed", true);
			HidesOnDeactivate = c.Bool ("hidesOnDeactivate");
			var r = c.Rect ("contentRect");
			if (r.HasValue)
				frame = r.Value;
			var style = c.Child ("styleMask");
			if (style != null) {
				NSWindowStyle s = 0;
				if (style.GetAttribute ("titled") == "YES") s |= NSWindowStyle.Titled;
				if (style.GetAttribute ("closable") == "YES") s |= NSWindowStyle.Closable;
				if (style.GetAttribute ("miniaturizable") == "YES") s |= NSWindowStyle.Miniaturizable;
				if (style.GetAttribute ("resizable") == "YES") s |= NSWindowStyle.Resizable;
				if (style.GetAttribute ("utility") == "YES") s |= NSWindowStyle.Utility;
				StyleMask = s;
			}
			if (c.Object ("contentView") is NSView v)
				ContentView = v;
			if (c.Object ("toolbar") is NSToolbar tb)
				Toolbar = tb;
		}

		public string Title { get; set; } = "";
		public string Subtitle { get; set; }
		public NSWindowStyle StyleMask { get; set; } = NSWindowStyle.Titled | NSWindowStyle.Closable | NSWindowStyle.Miniaturizable | NSWindowStyle.Resizable;
		public bool ReleasedWhenClosed { get; set; } = true;
		public bool HidesOnDeactivate { get; set; }
		public bool ExcludedFromWindowsMenu { get; set; }
		public bool HasShadow { get; set; } = true;
		public bool IsOpaque { get; set; } = true;
		public bool Movable { get; set; } = true;
		public bool MovableByWindowBackground { get; set; }
		public bool ShowsResizeIndicator { get; set; }
		public bool ShowsToolbarButton { get; set; }
		public bool CanHide { get; set; } = true;
		public bool AutorecalculatesKeyViewLoop { get; set; }
		public bool TitlebarAppearsTransparent { get; set; }
		public bool PreventsApplicationTerminationWhenModal { get; set; } = true;
		public nfloat AlphaValue { get; set; } = 1;
		public NSColor BackgroundColor { get; set; }
		public NSWindowLevel Level { get; set; }
		public NSWindowCollectionBehavior CollectionBehavior { get; set; }
		public CGSize MinSize { get; set; }
		public CGSize MaxSize { get; set; }
		public CGSize ContentMinSize { get; set; }
		public CGSize ContentMaxSize { get; set; }
		public NSAppearance Appearance { get; set; }
		public nint WindowNumber { get; private set; }
		public string FrameAutosaveName { get; set; }
		public NSButtonCell DefaultButtonCell { get; set; }
		public bool IsVisible { get; internal set; }
		public bool IsMiniaturized { get; private set; }
		public bool IsZoomed { get; private set; }
		public bool IsKeyWindow => NSApplication.SharedApplication.KeyWindow == this;
		public bool IsMainWindow => NSApplication.SharedApplication.MainWindow == this;
		public bool IsSheet => SheetParent != null;
		public virtual bool CanBecomeKeyWindow => true;
		public virtual bool CanBecomeMainWindow => !(this is NSPanel);
		public NSWindowController WindowController { get; set; }
		public NSViewController ContentViewController { get => contentView?.viewController; set { if (value != null) ContentView = value.View; } }
		public NSToolbar Toolbar { get; set; }
		public NSWindow AttachedSheet { get; internal set; }
		public NSWindow SheetParent { get; internal set; }
		public NSWindow ParentWindow { get; internal set; }
		public NSWindow [] ChildWindows => children.ToArray ();
		public NSResponder FirstResponder { get; private set; }
		[Export ("initialFirstResponder")] public NSView InitialFirstResponder { get; set; }
		public NSScreen Screen => NSScreen.MainScreen;

		[Export ("delegate")] public NSObject WeakDelegate { get; set; }
		public INSWindowDelegate Delegate { get => WeakDelegate as INSWindowDelegate; set => WeakDelegate = (NSObject)value; }

		public event EventHandler WillClose;
		public event EventHandler DidBecomeKey;
		public event EventHandler DidResignKey;

		public override NSResponder NextResponder {
			get => base.NextResponder ?? WindowController;
			set => base.NextResponder = value;
		}

		public NSView ContentView {
			get {
				if (contentView == null)
					ContentView = new NSView (new CGRect (CGPoint.Empty, frame.Size));
				return contentView;
			}
			set {
				if (contentView != null)
					contentView.windowOfContent = null;
				contentView = value;
				if (value != null) {
					value.RemoveFromSuperview ();
					value.windowOfContent = this;
					value.NotifyMovedToWindow ();
				}
			}
		}

		public CGRect Frame => frame;
		public CGRect ContentLayoutRect => new CGRect (CGPoint.Empty, frame.Size);
		public void SetFrame (CGRect frameRect, bool display) => frame = frameRect;
		public void SetFrame (CGRect frameRect, bool display, bool animate) => frame = frameRect;
		public void SetFrameOrigin (CGPoint aPoint) => frame = new CGRect (aPoint, frame.Size);
		public void SetFrameTopLeftPoint (CGPoint aPoint) => frame = new CGRect (new CGPoint (aPoint.X, aPoint.Y - frame.Height), frame.Size);
		public void SetContentSize (CGSize aSize) => frame = new CGRect (frame.Location, aSize);
		public bool SetFrameUsingName (string name) => false;
		public void SaveFrameUsingName (string name) { }
		public CGRect FrameRectFor (CGRect contentRect) => contentRect;
		public CGRect ContentRectFor (CGRect frameRect) => frameRect;
		public CGRect ConvertRectToScreen (CGRect aRect) => new CGRect (aRect.X + frame.X, aRect.Y + frame.Y, aRect.Width, aRect.Height);
		public CGRect ConvertRectFromScreen (CGRect aRect) => new CGRect (aRect.X - frame.X, aRect.Y - frame.Y, aRect.Width, aRect.Height);
		public CGPoint ConvertBaseToScreen (CGPoint aPoint) => new CGPoint (aPoint.X + frame.X, aPoint.Y + frame.Y);
		public CGPoint ConvertScreenToBase (CGPoint aPoint) => new CGPoint (aPoint.X - frame.X, aPoint.Y - frame.Y);

		public void Center ()
		{
			var screen = NSScreen.MainScreen.Frame;
			frame = new CGRect ((screen.Width - frame.Width) / 2, (screen.Height - frame.Height) * 2 / 3, frame.Width, frame.Height);
		}

		void Notify (string selector, NSString name, EventHandler ev)
		{
			var note = new NSNotification (name, this);
			if (WeakDelegate != null)
				Dispatch.TrySend (WeakDelegate, selector, out _, note);
			ev?.Invoke (this, EventArgs.Empty);
			NSNotificationCenter.DefaultCenter.PostNotification (note);
		}

		internal void Show (bool makeKey)
		{
			if (IsDisposed)
				return;
			var wasVisible = IsVisible;
			IsVisible = true;
			if (!wasVisible)
				HostScreen.WindowShown (this);
			if (makeKey && CanBecomeKeyWindow)
				NSApplication.SharedApplication.SetKeyWindow (this);
		}

		public virtual void MakeKeyAndOrderFront (NSObject sender) => Show (true);
		public virtual void OrderFront (NSObject sender) => Show (NSApplication.SharedApplication.KeyWindow == null);
		public virtual void OrderFrontRegardless () => Show (false);
		public virtual void OrderBack (NSObject sender) => Show (false);
		public virtual void MakeKeyWindow () => NSApplication.SharedApplication.SetKeyWindow (this);
		public virtual void MakeMainWindow () => NSApplication.SharedApplication.SetKeyWindow (this);
		public virtual void BecomeKeyWindow () { }
		public virtual void ResignKeyWindow () { }
		internal void DidBecomeKeyWindow () => Notify ("windowDidBecomeKey:", DidBecomeKeyNotification, DidBecomeKey);
		internal void DidResignKeyWindow () => Notify ("windowDidResignKey:", DidResignKeyNotification, DidResignKey);

		public virtual void OrderOut (NSObject sender)
		{
			if (!IsVisible)
				return;
			IsVisible = false;
			HostScreen.WindowHidden (this, "hidden");
			NSApplication.SharedApplication.WindowWentAway (this);
		}

		public void OrderWindow (NSWindowOrderingMode place, nint relativeTo)
		{
			if (place == NSWindowOrderingMode.Out) OrderOut (null); else OrderFront (null);
		}

		/// <summary>Closes the window: windowWillClose: to the delegate, then it leaves the screen.</summary>
		public virtual void Close ()
		{
			Notify ("windowWillClose:", WillCloseNotification, WillClose);
			foreach (var child in children.ToArray ())
				child.Close ();
			ParentWindow?.children.Remove (this);
			ParentWindow = null;
			var wasVisible = IsVisible;
			IsVisible = false;
			if (wasVisible)
				HostScreen.WindowHidden (this, "closed");
			NSApplication.SharedApplication.WindowWentAway (this);
			NSApplication.SharedApplication.CheckLastWindowClosed (wasVisible);
		}

		/// <summary>The close button: the delegate's windowShouldClose: may keep the window open.</summary>
		public virtual void PerformClose (NSObject sender)
		{
			if (WeakDelegate != null && Dispatch.TrySend (WeakDelegate, "windowShouldClose:", out var ok, (NSObject)this) && ok is bool b && !b)
				return;
			Close ();
		}

		public void Miniaturize (NSObject sender) => IsMiniaturized = true;
		public void Deminiaturize (NSObject sender) => IsMiniaturized = false;
		public void PerformMiniaturize (NSObject sender) => Miniaturize (sender);
		public void Zoom (NSObject sender) => IsZoomed = !IsZoomed;
		public void PerformZoom (NSObject sender) => Zoom (sender);
		public void ToggleFullScreen (NSObject sender) { }
		public void Display () { }
		public void Update () { Toolbar?.ValidateVisibleItems (); }
		public void SetExcludedFromWindowsMenu (bool flag) => ExcludedFromWindowsMenu = flag;
		public void InvalidateShadow () { }
		public void RecalculateKeyViewLoop () { }
		public NSButton StandardWindowButton (NSWindowButton b) => new NSButton ();
		public void SetTitleWithRepresentedFilename (string filename) => Title = System.IO.Path.GetFileName (filename);
		public void EnableCursorRects () { }
		public void DisableCursorRects () { }
		public void InvalidateCursorRectsForView (NSView aView) { }
		public void SelectNextKeyView (NSObject sender) { }

		public bool MakeFirstResponder (NSResponder aResponder)
		{
			FirstResponder = aResponder ?? this;
			return true;
		}

		public void AddChildWindow (NSWindow childWin, NSWindowOrderingMode place)
		{
			if (childWin == null || children.Contains (childWin))
				return;
			children.Add (childWin);
			childWin.ParentWindow = this;
			if (IsVisible)
				childWin.Show (false);
		}

		public void RemoveChildWindow (NSWindow childWin)
		{
			children.Remove (childWin);
			if (childWin != null)
				childWin.ParentWindow = null;
		}

		/// <summary>Shows the sheet on this window (10.9 API); EndSheet calls the handler with the code.</summary>
		public void BeginSheet (NSWindow sheetWindow, Action<nint> completionHandler)
		{
			NSApplication.SharedApplication.AttachSheet (sheetWindow, this, completionHandler);
		}

		public void BeginCriticalSheet (NSWindow sheetWindow, Action<nint> completionHandler) => BeginSheet (sheetWindow, completionHandler);
		public void EndSheet (NSWindow sheetWindow) => NSApplication.SharedApplication.EndSheet (sheetWindow, (nint)(long)NSModalResponse.Stop);
		public void EndSheet (NSWindow sheetWindow, nint returnCode) => NSApplication.SharedApplication.EndSheet (sheetWindow, returnCode);

		public override string Description => Title;

		protected override void Dispose (bool disposing)
		{
			if (IsVisible && disposing) {
				IsVisible = false;
				NSApplication.SharedApplication.WindowWentAway (this);
			}
			base.Dispose (disposing);
		}
	}

	[Register ("NSPanel", true)]
	public class NSPanel : NSWindow
	{
		public NSPanel () { }
		public NSPanel (IntPtr handle) : base (handle) { }
		public NSPanel (NSCoder coder) : base (coder) { }
		public NSPanel (CGRect contentRect, NSWindowStyle aStyle, NSBackingStore bufferingType, bool deferCreation) : base (contentRect, aStyle, bufferingType, deferCreation) { }
		public bool FloatingPanel { get; set; }
		public bool BecomesKeyOnlyIfNeeded { get; set; }
		public bool WorksWhenModal { get; set; }
		internal NSPopover popover;
	}

	public class NSScreen : NSObject
	{
		public static NSScreen MainScreen { get; } = new NSScreen ();
		public static NSScreen [] Screens => new [] { MainScreen };
		public CGRect Frame => new CGRect (0, 0, 1440, 900);
		public CGRect VisibleFrame => new CGRect (0, 0, 1440, 877);
		public nfloat BackingScaleFactor => 1;
	}

	[Register ("NSWindowController", true)]
	public class NSWindowController : NSResponder
	{
		NSWindow window;
		bool loading;

		public NSWindowController () { }
		public NSWindowController (IntPtr handle) : base (handle) { }
		public NSWindowController (NSCoder coder) : base (coder) { }
		public NSWindowController (NSObjectFlag t) : base (t) { }
		public NSWindowController (string windowNibName) { WindowNibName = windowNibName; }
		public NSWindowController (string windowNibName, NSObject owner) { WindowNibName = windowNibName; Owner = owner; }
		public NSWindowController (NSWindow window) { Window = window; }

		public string WindowNibName { get; private set; }
		public string WindowNibPath => WindowNibName == null ? null : NibLoader.FindNib (WindowNibName);
		public NSObject Owner { get; private set; }
		public bool ShouldCascadeWindows { get; set; } = true;
		public bool ShouldCloseDocument { get; set; }
		public string WindowFrameAutosaveName { get; set; }
		public NSObject Document { get; set; }
		public NSViewController ContentViewController { get; set; }
		public bool IsWindowLoaded => window != null;

		/// <summary>The window, loaded from the nib the first time it is asked for.</summary>
		[Export ("window")]
		public virtual NSWindow Window {
			get {
				if (window == null && !loading && WindowNibName != null) {
					loading = true;
					try {
						WindowWillLoad ();
						LoadWindow ();
						if (window != null) {
							window.WindowController = this;
							WindowDidLoad ();
						}
					} finally {
						loading = false;
					}
				}
				return window;
			}
			set {
				window = value;
				if (value != null)
					value.WindowController = this;
			}
		}

		public virtual void LoadWindow ()
		{
			if (NibLoader.Load (WindowNibName, Owner ?? this) == null)
				throw new ObjCException (string.Format ("NSInternalInconsistencyException: -[{0} loadWindow]: failed to load window nib file '{1}'.", GetType ().Name, WindowNibName));
		}

		public virtual void WindowWillLoad () { }
		public virtual void WindowDidLoad () { }
		public void LoadWindowIfNeeded () => _ = Window;

		public virtual void ShowWindow (NSObject sender) => Window?.MakeKeyAndOrderFront (sender);
		public virtual void Close () => window?.Close ();
		public virtual void SynchronizeWindowTitleWithDocumentName () { }
		public virtual string WindowTitleForDocumentDisplayName (string displayName) => displayName;
		public void DismissController (NSObject sender) => Close ();
	}

	[Register ("NSViewController", true)]
	public class NSViewController : NSResponder
	{
		NSView view;
		bool loadingView;
		readonly List<NSViewController> children = new List<NSViewController> ();

		public NSViewController () { }
		public NSViewController (IntPtr handle) : base (handle) { }
		public NSViewController (NSCoder coder) : base (coder) { }
		public NSViewController (NSObjectFlag t) : base (t) { }
		public NSViewController (string nibNameOrNull, NSBundle nibBundleOrNull) { NibName = nibNameOrNull; NibBundle = nibBundleOrNull; }

		internal override void DecodeNib (NibCoder c)
		{
			base.DecodeNib (c);
			if (c.Attr ("nibName") is string n)
				NibName = n;
			Title = c.Attr ("title");
		}

		public string NibName { get; private set; }
		public NSBundle NibBundle { get; private set; }
		public virtual string Title { get; set; }
		public virtual NSObject RepresentedObject { get; set; }
		public bool IsViewLoaded => view != null;
		public CGSize PreferredContentSize { get; set; }
		public NSViewController ParentViewController { get; private set; }
		public NSViewController [] ChildViewControllers => children.ToArray ();
		public NSViewController PresentingViewController { get; internal set; }
		internal NSPopover presentingPopover;
		internal NSWindow presentingWindow;

		/// <summary>The view, loaded (LoadView, then ViewDidLoad) the first time it is asked for.</summary>
		[Export ("view")]
		public virtual NSView View {
			get {
				if (view == null && !loadingView) {
					loadingView = true;
					try {
						LoadView ();
					} finally {
						loadingView = false;
					}
					if (view != null)
						ViewDidLoad ();
				}
				return view;
			}
			set {
				if (view != null && view.viewController == this)
					view.viewController = null;
				view = value;
				if (value != null)
					value.viewController = this;
			}
		}

		/// <summary>Loads the nib (NibName, or the class's name) with this controller as File's Owner.</summary>
		public virtual void LoadView ()
		{
			var name = NibName ?? GetType ().Name;
			if (NibLoader.Load (name, this) == null && NibName == null && name.EndsWith ("Controller", StringComparison.Ordinal))
				NibLoader.Load (name.Substring (0, name.Length - "Controller".Length), this);
			if (view == null)
				throw new ObjCException (string.Format ("NSInternalInconsistencyException: -[{0} loadView] loaded the \"{1}\" nib but no view was set.", GetType ().Name, name));
		}

		public void LoadViewIfNeeded () => _ = View;
		public virtual void ViewDidLoad () { }
		public virtual void ViewWillAppear () { }
		public virtual void ViewDidAppear () { }
		public virtual void ViewWillDisappear () { }
		public virtual void ViewDidDisappear () { }
		public virtual void ViewWillLayout () { }
		public virtual void ViewDidLayout () { }
		public virtual void UpdateViewConstraints () { }
		public virtual bool CommitEditing () => true;
		public virtual void DiscardEditing () { }

		public void AddChildViewController (NSViewController childViewController) { children.Add (childViewController); childViewController.ParentViewController = this; }
		public void RemoveFromParentViewController () { ParentViewController?.children.Remove (this); ParentViewController = null; }
		public void InsertChildViewController (NSViewController childViewController, nint index) { children.Insert ((int)index, childViewController); childViewController.ParentViewController = this; }

		public void PresentViewController (NSViewController viewController, CGRect positioningRect, NSView positioningView, NSRectEdge preferredEdge, NSPopoverBehavior behavior)
		{
			var p = new NSPopover { ContentViewController = viewController, Behavior = behavior };
			viewController.PresentingViewController = this;
			p.Show (positioningRect, positioningView, preferredEdge);
		}

		public void PresentViewControllerAsSheet (NSViewController viewController)
		{
			var w = new NSPanel { Title = viewController.Title ?? "" };
			w.ContentView = viewController.View;
			viewController.PresentingViewController = this;
			viewController.presentingWindow = w;
			NSApplication.SharedApplication.AttachSheet (w, View?.Window, null);
		}

		public void PresentViewControllerAsModalWindow (NSViewController viewController)
		{
			var w = new NSWindow { Title = viewController.Title ?? "" };
			w.ContentView = viewController.View;
			viewController.PresentingViewController = this;
			viewController.presentingWindow = w;
			w.MakeKeyAndOrderFront (this);
		}

		public void DismissViewController (NSViewController viewController)
		{
			if (viewController.presentingPopover != null)
				viewController.presentingPopover.Close ();
			if (viewController.presentingWindow != null) {
				var w = viewController.presentingWindow;
				if (w.SheetParent != null)
					NSApplication.SharedApplication.EndSheet (w);
				w.OrderOut (this);
				viewController.presentingWindow = null;
			}
			viewController.PresentingViewController = null;
		}

		public void DismissController (NSObject sender) => PresentingViewController?.DismissViewController (this);
	}

	public interface INSPopoverDelegate { }

	[Model]
	public class NSPopoverDelegate : NSObject, INSPopoverDelegate
	{
		[Export ("popoverShouldClose:")] public virtual bool PopoverShouldClose (NSPopover popover) => true;
		[Export ("popoverWillShow:")] public virtual void WillShow (NSNotification notification) { }
		[Export ("popoverDidShow:")] public virtual void DidShow (NSNotification notification) { }
		[Export ("popoverWillClose:")] public virtual void WillClose (NSNotification notification) { }
		[Export ("popoverDidClose:")] public virtual void DidClose (NSNotification notification) { }
	}

	/// <summary>A popover shows its content view controller's view in a small window of its own.</summary>
	[Register ("NSPopover", true)]
	public class NSPopover : NSResponder
	{
		NSPanel panel;

		public NSPopover () { }
		public NSPopover (NSCoder coder) : base (coder) { }
		public NSPopover (IntPtr handle) : base (handle) { }

		internal override void DecodeNib (NibCoder c)
		{
			base.DecodeNib (c);
			var b = c.Attr ("behavior");
			Behavior = b == "t" ? NSPopoverBehavior.Transient : b == "s" ? NSPopoverBehavior.Semitransient : NSPopoverBehavior.ApplicationDefined;
		}

		[Export ("contentViewController")] public NSViewController ContentViewController { get; set; }
		[Export ("delegate")] public NSObject WeakDelegate { get; set; }
		public INSPopoverDelegate Delegate { get => WeakDelegate as INSPopoverDelegate; set => WeakDelegate = (NSObject)value; }
		public NSPopoverBehavior Behavior { get; set; }
		public bool Animates { get; set; }
		public CGSize ContentSize { get; set; }
		public bool Shown => panel != null && panel.IsVisible;
		public NSAppearance Appearance { get; set; }
		internal NSView PositioningView { get; private set; }
		internal NSWindow Panel => panel;

		public event EventHandler WillShow, DidShow, WillClose, DidClose;

		void Tell (string sel, string name, EventHandler ev)
		{
			var note = new NSNotification (new NSString (name), this);
			if (WeakDelegate != null)
				Dispatch.TrySend (WeakDelegate, sel, out _, note);
			ev?.Invoke (this, EventArgs.Empty);
		}

		public void Show (CGRect relativeToRect, NSView positioningView, NSRectEdge preferredEdge)
		{
			if (ContentViewController == null)
				throw new ObjCException ("NSInternalInconsistencyException: contentViewController must not be nil");
			PositioningView = positioningView;
			Tell ("popoverWillShow:", "NSPopoverWillShowNotification", WillShow);
			var view = ContentViewController.View;
			ContentViewController.presentingPopover = this;
			panel = panel ?? new NSPanel { Title = "popover" + (positioningView?.Window != null ? " on " + positioningView.Window.Title : ""), popover = this };
			panel.ContentView = view;
			ContentViewController.ViewWillAppear ();
			panel.MakeKeyAndOrderFront (this);
			ContentViewController.ViewDidAppear ();
			Tell ("popoverDidShow:", "NSPopoverDidShowNotification", DidShow);
		}

		public void Close ()
		{
			if (!Shown)
				return;
			Tell ("popoverWillClose:", "NSPopoverWillCloseNotification", WillClose);
			ContentViewController?.ViewWillDisappear ();
			panel.OrderOut (this);
			ContentViewController?.ViewDidDisappear ();
			Tell ("popoverDidClose:", "NSPopoverDidCloseNotification", DidClose);
		}

		public void PerformClose (NSObject sender)
		{
			if (WeakDelegate != null && Dispatch.TrySend (WeakDelegate, "popoverShouldClose:", out var ok, this) && ok is bool b && !b)
				return;
			Close ();
		}
	}

}
