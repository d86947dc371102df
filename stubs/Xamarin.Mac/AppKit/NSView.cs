// Stand-in for the macOS host (Xamarin.Mac): responders, views, events and tracking areas.
// Views keep their frames (as the .xib gives them) so that coordinates convert as in AppKit.
using System;
using System.Collections.Generic;
using System.Linq;
using CoreAnimation;
using CoreGraphics;
using Foundation;
using MacHost;
using ObjCRuntime;

namespace AppKit
{
	[Register ("NSResponder", true)]
	public class NSResponder : NSObject
	{
		public NSResponder () { }
		public NSResponder (NSCoder coder) : base (coder) { }
		public NSResponder (NSObjectFlag t) : base (t) { }
		public NSResponder (IntPtr handle) : base (handle) { }

		public virtual NSResponder NextResponder { get; set; }
		public virtual bool AcceptsFirstResponder () => false;
		public virtual bool BecomeFirstResponder () => true;
		public virtual bool ResignFirstResponder () => true;
		public virtual void MouseDown (NSEvent theEvent) => NextResponder?.MouseDown (theEvent);
		public virtual void MouseUp (NSEvent theEvent) => NextResponder?.MouseUp (theEvent);
		public virtual void MouseMoved (NSEvent theEvent) { }
		public virtual void MouseEntered (NSEvent theEvent) { }
		public virtual void MouseExited (NSEvent theEvent) { }
		public virtual void MouseDragged (NSEvent theEvent) { }
		public virtual void RightMouseDown (NSEvent theEvent) { }
		public virtual void KeyDown (NSEvent theEvent) => NextResponder?.KeyDown (theEvent);
		public virtual void KeyUp (NSEvent theEvent) { }
		public virtual void CursorUpdate (NSEvent theEvent) { }
		public virtual bool ValidateProposedFirstResponder (NSResponder responder, NSEvent forEvent) => true;
		public virtual NSMenu Menu { get; set; }
	}

	[Register ("NSEvent", true)]
	public class NSEvent : NSObject
	{
		public NSEvent () { }
		public NSEventType Type { get; internal set; }
		public CGPoint LocationInWindow { get; internal set; }
		public nint ClickCount { get; internal set; } = 1;
		public NSEventModifierMask ModifierFlags { get; internal set; }
		public NSWindow Window { get; internal set; }
		public nint WindowNumber => Window?.WindowNumber ?? 0;
		public double Timestamp { get; internal set; } = (DateTime.UtcNow - DateTime.UtcNow.Date).TotalSeconds;
		public string Characters { get; internal set; } = "";
		public string CharactersIgnoringModifiers => Characters;
		public ushort KeyCode { get; internal set; }
		public nfloat DeltaX => 0;
		public nfloat DeltaY => 0;
		public NSTrackingArea TrackingArea { get; internal set; }
		public static CGPoint CurrentMouseLocation { get; internal set; }
		public static NSEventModifierMask CurrentModifierFlags => 0;

		public static NSEvent MouseEvent (NSEventType type, CGPoint location, NSEventModifierMask flags, double time, nint wNum, NSGraphicsContext context, nint eNum, nint cCount, float pressure)
			=> new NSEvent { Type = type, LocationInWindow = location, ModifierFlags = flags, Timestamp = time, ClickCount = cCount };
	}

	[Register ("NSTrackingArea", true)]
	public class NSTrackingArea : NSObject
	{
		public NSTrackingArea (CGRect rect, NSTrackingAreaOptions options, NSObject owner, NSDictionary userInfo)
		{
			Rect = rect;
			Options = options;
			Owner = owner;
			UserInfo = userInfo;
		}
		public CGRect Rect { get; }
		public NSTrackingAreaOptions Options { get; }
		public NSObject Owner { get; }
		public NSDictionary UserInfo { get; }
	}

	[Register ("NSView", true)]
	public class NSView : NSResponder
	{
		internal readonly List<NSView> subviews = new List<NSView> ();
		internal NSWindow windowOfContent;
		internal NSViewController viewController;
		CGRect frame;
		readonly List<NSTrackingArea> trackingAreas = new List<NSTrackingArea> ();

		public NSView () { }
		public NSView (CGRect frameRect) { frame = frameRect; }
		public NSView (NSCoder coder) : base (coder) { }
		public NSView (NSObjectFlag t) : base (t) { }
		public NSView (IntPtr handle) : base (handle) { }

		internal override void DecodeNib (NibCoder c)
		{
			base.DecodeNib (c);
			var r = c.Rect ("frame");
			if (r.HasValue)
				frame = r.Value;
			Hidden = c.Bool ("hidden");
			Identifier = c.Attr ("identifier");
			ToolTip = c.Attr ("toolTip");
			if (c.Attr ("tag") is string tag && long.TryParse (tag, out var t))
				viewTag = (nint)t;
			foreach (var v in c.Objects ("subviews"))
				if (v is NSView sub)
					AddSubview (sub);
		}

		internal nint viewTag;
		public virtual nint Tag => viewTag;

		public virtual CGRect Frame {
			get => frame;
			set => frame = value;
		}

		public virtual CGRect Bounds {
			get => new CGRect (CGPoint.Empty, frame.Size);
			set { }
		}

		public void SetFrameSize (CGSize newSize) => Frame = new CGRect (frame.Location, newSize);
		public void SetFrameOrigin (CGPoint newOrigin) => Frame = new CGRect (newOrigin, frame.Size);
		public virtual CGSize FittingSize => frame.Size;
		public virtual CGSize IntrinsicContentSize => frame.Size;
		public virtual void SizeToFit () { }

		public virtual bool Hidden { get; set; }
		public bool IsHiddenOrHasHiddenAncestor {
			get {
				for (var v = this; v != null; v = v.Superview)
					if (v.Hidden)
						return true;
				return false;
			}
		}

		public virtual string Identifier { get; set; }
		public virtual string ToolTip { get; set; }
		public virtual NSViewResizingMask AutoresizingMask { get; set; }
		public virtual bool AutoresizesSubviews { get; set; } = true;
		public virtual bool TranslatesAutoresizingMaskIntoConstraints { get; set; } = true;
		public virtual bool NeedsDisplay { get; set; }
		public virtual bool NeedsLayout { get; set; }
		public virtual bool WantsLayer { get; set; }
		public virtual CALayer Layer { get; set; }
		public virtual nfloat AlphaValue { get; set; } = 1;
		public virtual bool IsFlipped => false;
		public virtual bool IsOpaque => false;
		public virtual NSFocusRingType FocusRingType { get; set; }
		public NSAppearance Appearance { get; set; }

		public NSView Superview { get; private set; }

		public virtual NSView [] Subviews {
			get => subviews.ToArray ();
			set {
				foreach (var v in subviews.ToArray ())
					v.RemoveFromSuperview ();
				foreach (var v in value ?? new NSView [0])
					AddSubview (v);
			}
		}

		public NSWindow Window {
			get {
				for (var v = this; v != null; v = v.Superview)
					if (v.windowOfContent != null)
						return v.windowOfContent;
				return null;
			}
		}

		public override NSResponder NextResponder {
			get => base.NextResponder ?? (NSResponder)viewController ?? (NSResponder)Superview ?? windowOfContent;
			set => base.NextResponder = value;
		}

		public virtual void AddSubview (NSView aView)
		{
			if (aView == null || aView == this)
				return;
			aView.RemoveFromSuperview ();
			subviews.Add (aView);
			aView.Superview = this;
			aView.ViewDidMoveToSuperview ();
			if (Window != null)
				aView.NotifyMovedToWindow ();
		}

		public virtual void AddSubview (NSView aView, NSWindowOrderingMode place, NSView otherView)
		{
			AddSubview (aView);
			if (place == NSWindowOrderingMode.Below && otherView != null) {
				subviews.Remove (aView);
				int i = subviews.IndexOf (otherView);
				subviews.Insert (Math.Max (0, i), aView);
			}
		}

		public virtual void RemoveFromSuperview ()
		{
			if (Superview == null)
				return;
			Superview.subviews.Remove (this);
			Superview = null;
			ViewDidMoveToSuperview ();
			NotifyMovedToWindow ();
		}

		public virtual void ReplaceSubviewWith (NSView oldView, NSView newView)
		{
			int i = subviews.IndexOf (oldView);
			oldView?.RemoveFromSuperview ();
			AddSubview (newView);
			if (i >= 0) {
				subviews.Remove (newView);
				subviews.Insert (Math.Min (i, subviews.Count), newView);
			}
		}

		internal void NotifyMovedToWindow ()
		{
			ViewDidMoveToWindow ();
			foreach (var v in subviews.ToArray ())
				v.NotifyMovedToWindow ();
		}

		public virtual void ViewDidMoveToWindow () { }
		public virtual void ViewDidMoveToSuperview () { }
		public virtual void ViewWillMoveToWindow (NSWindow newWindow) { }
		public virtual void DrawRect (CGRect dirtyRect) { }
		public virtual void Layout () { }
		public virtual void UpdateConstraints () { }
		public virtual void UpdateTrackingAreas () { }
		public virtual void ResetCursorRects () { }
		public void Display () { }
		public void SetNeedsDisplayInRect (CGRect invalidRect) => NeedsDisplay = true;
		public void DiscardCursorRects () { }
		public void AddCursorRect (CGRect aRect, NSCursor cursor) { }
		public void RemoveCursorRect (CGRect aRect, NSCursor cursor) { }
		public virtual void AddTrackingArea (NSTrackingArea trackingArea) => trackingAreas.Add (trackingArea);
		public virtual void RemoveTrackingArea (NSTrackingArea trackingArea) => trackingAreas.Remove (trackingArea);
		public NSTrackingArea [] TrackingAreas () => trackingAreas.ToArray ();
		public void LockFocus () { }
		public void UnlockFocus () { }
		public void ScrollPoint (CGPoint aPoint) { }
		public bool ScrollRectToVisible (CGRect aRect) => true;
		public virtual NSMenu MenuForEvent (NSEvent theEvent) => Menu;
		public void AddConstraint (NSLayoutConstraint constraint) { }
		public void AddConstraints (NSLayoutConstraint [] constraints) { }
		public void RemoveConstraints (NSLayoutConstraint [] constraints) { }
		public NSLayoutConstraint [] Constraints => new NSLayoutConstraint [0];

		public NSView ViewWithTag (nint aTag)
		{
			if (Tag == aTag)
				return this;
			foreach (var v in subviews) {
				var f = v.ViewWithTag (aTag);
				if (f != null)
					return f;
			}
			return null;
		}

		public bool IsDescendantOf (NSView aView)
		{
			for (var v = this; v != null; v = v.Superview)
				if (v == aView)
					return true;
			return false;
		}

		/// <summary>The origin of this view in its window's coordinates.</summary>
		CGPoint OriginInWindow ()
		{
			nfloat x = 0, y = 0;
			for (var v = this; v != null && v.windowOfContent == null; v = v.Superview) {
				x += v.frame.X;
				y += v.frame.Y;
			}
			return new CGPoint (x, y);
		}

		public CGRect ConvertRectToView (CGRect aRect, NSView aView)
		{
			var me = OriginInWindow ();
			var other = aView?.OriginInWindow () ?? CGPoint.Empty;
			return new CGRect (aRect.X + me.X - other.X, aRect.Y + me.Y - other.Y, aRect.Width, aRect.Height);
		}

		public CGRect ConvertRectFromView (CGRect aRect, NSView aView) => aView == null ? ConvertRectToView (aRect, null) is var r ? new CGRect (aRect.X - (r.X - aRect.X), aRect.Y - (r.Y - aRect.Y), aRect.Width, aRect.Height) : aRect : aView.ConvertRectToView (aRect, this);

		public CGPoint ConvertPointToView (CGPoint aPoint, NSView aView) => ConvertRectToView (new CGRect (aPoint, CGSize.Empty), aView).Location;

		public CGPoint ConvertPointFromView (CGPoint aPoint, NSView aView)
		{
			var me = OriginInWindow ();
			var other = aView?.OriginInWindow () ?? CGPoint.Empty;
			return new CGPoint (aPoint.X + other.X - me.X, aPoint.Y + other.Y - me.Y);
		}

		public CGRect ConvertRectToBacking (CGRect aRect) => aRect;
		public CGSize ConvertSizeToView (CGSize aSize, NSView aView) => aSize;

		public virtual NSView HitTest (CGPoint aPoint)
		{
			if (Hidden || !frame.Contains (aPoint))
				return null;
			var local = new CGPoint (aPoint.X - frame.X, aPoint.Y - frame.Y);
			for (int i = subviews.Count - 1; i >= 0; i--) {
				var hit = subviews [i].HitTest (local);
				if (hit != null)
					return hit;
			}
			return this;
		}

		public CGRect VisibleRect () => Bounds;

		internal IEnumerable<NSView> Descendants ()
		{
			foreach (var v in subviews) {
				yield return v;
				foreach (var d in v.Descendants ())
					yield return d;
			}
		}
	}

	public class NSAppearance : NSObject
	{
		public static NSAppearance GetAppearance (NSString name) => new NSAppearance ();
		public static NSAppearance CurrentAppearance { get; set; } = new NSAppearance ();
		public string Name => "NSAppearanceNameAqua";
	}

	public class NSLayoutConstraint : NSObject
	{
		public bool Active { get; set; }
		public nfloat Constant { get; set; }
	}

	[Register ("NSScrollView", true)]
	public class NSScrollView : NSView
	{
		public NSScrollView () { }
		public NSScrollView (CGRect frameRect) : base (frameRect) { }
		public NSScrollView (NSCoder coder) : base (coder) { }
		public NSScrollView (IntPtr handle) : base (handle) { }

		internal override void DecodeNib (NibCoder c)
		{
			base.DecodeNib (c);
			if (c.Object ("contentView") is NSClipView clip)
				ContentView = clip;
		}

		NSClipView contentView;
		public NSClipView ContentView {
			get => contentView;
			set {
				contentView?.RemoveFromSuperview ();
				contentView = value;
				if (value != null)
					AddSubview (value);
			}
		}

		public NSView DocumentView {
			get => contentView?.DocumentView;
			set {
				if (contentView == null)
					ContentView = new NSClipView ();
				contentView.DocumentView = value;
			}
		}

		public bool HasVerticalScroller { get; set; }
		public bool HasHorizontalScroller { get; set; }
		public bool AutohidesScrollers { get; set; }
		public NSBorderType BorderType { get; set; }
		public bool DrawsBackground { get; set; }
		public CGRect DocumentVisibleRect => contentView?.Bounds ?? Bounds;
	}

	[Register ("NSClipView", true)]
	public class NSClipView : NSView
	{
		public NSClipView () { }
		public NSClipView (NSCoder coder) : base (coder) { }
		public NSClipView (IntPtr handle) : base (handle) { }

		public NSView DocumentView {
			get => subviews.FirstOrDefault ();
			set {
				foreach (var v in subviews.ToArray ())
					v.RemoveFromSuperview ();
				if (value != null)
					AddSubview (value);
			}
		}

		public void ScrollToPoint (CGPoint newOrigin) { }
	}
}
