// Stand-in for the macOS host (Xamarin.Mac): responders, views and cells. Views keep the frames
// the .xib gives them, so coordinates convert as in AppKit; a cell keeps its control's value.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using CoreGraphics;
using Foundation;
using MacHost;
using ObjCRuntime;

namespace AppKit
{
	public class NSResponder : NSObject
	{
		public NSResponder() { }
		public NSResponder(NSCoder coder) : base(coder) { }
		public NSResponder(IntPtr handle) : base(handle) { }
		public NSResponder(NSObjectFlag t) : base(t) { }
		public virtual bool BecomeFirstResponder() => true;
		public virtual void MouseDown(NSEvent e) { }
		public virtual void MouseUp(NSEvent e) { }
	}

	public class NSEvent : NSObject
	{
		public NSEventType Type { get; internal set; }
		public NSWindow Window { get; internal set; }
	}

	public class NSView : NSResponder
	{
		internal readonly List<NSView> subviews = new List<NSView>();
		internal NSWindow windowOfContent;
		internal NSViewController viewController;
		public NSView() { }
		public NSView(CGRect frame) { Frame = frame; }
		public NSView(NSCoder coder) : base(coder) { }
		public NSView(IntPtr handle) : base(handle) { }
		public NSView(NSObjectFlag t) : base(t) { }

		internal override void DecodeNib(NibCoder c)
		{
			Frame = c.Rect("frame") ?? Frame;
			Hidden = c.Bool("hidden");
			Identifier = c.Attr("identifier");
			ToolTip = c.Attr("toolTip");
			foreach (var v in c.Objects("subviews").OfType<NSView>())
				AddSubview(v);
		}

		public virtual CGRect Frame { get; set; }
		public virtual CGRect Bounds => new CGRect(CGPoint.Empty, Frame.Size);
		public virtual bool Hidden { get; set; }
		public string Identifier { get; set; }
		public string ToolTip { get; set; }
		public virtual NSViewResizingMask AutoresizingMask { get; set; }
		public virtual bool IsFlipped => false;
		public NSView Superview { get; private set; }
		public NSView[] Subviews => subviews.ToArray();
		public NSWindow Window => windowOfContent ?? Superview?.Window;

		public virtual void AddSubview(NSView v)
		{
			v.RemoveFromSuperview();
			subviews.Add(v);
			v.Superview = this;
		}

		public virtual void RemoveFromSuperview()
		{
			Superview?.subviews.Remove(this);
			Superview = null;
		}

		CGPoint Origin()
		{
			nfloat x = 0, y = 0;
			for (var v = this; v != null && v.windowOfContent == null; v = v.Superview) { x += v.Frame.X; y += v.Frame.Y; }
			return new CGPoint(x, y);
		}

		public CGRect ConvertRectToView(CGRect r, NSView to)
		{
			CGPoint a = Origin(), b = to?.Origin() ?? CGPoint.Empty;
			return new CGRect(r.X + a.X - b.X, r.Y + a.Y - b.Y, r.Width, r.Height);
		}
		public CGRect ConvertRectFromView(CGRect r, NSView from) => from != null ? from.ConvertRectToView(r, this) : new CGRect(r.X - Origin().X, r.Y - Origin().Y, r.Width, r.Height);
		/// <summary>
		/// Returns true without scrolling, unlike AppKit, which scrolls the enclosing clip view and
		/// returns whether it did.
		/// </summary>
		public bool ScrollRectToVisible(CGRect r) => true;
		/// <summary>
		/// Returns the whole bounds, ignoring clipping by ancestors, which AppKit's visible
		/// rectangle accounts for.
		/// </summary>
		public CGRect VisibleRect() => Bounds;
	}

	public class NSScrollView : NSView
	{
		public NSScrollView() { }
		public NSScrollView(NSCoder coder) : base(coder) { }
		internal override void DecodeNib(NibCoder c)
		{
			base.DecodeNib(c);
			if (c.Object("contentView") is NSView clip) AddSubview(clip);
		}
	}

	public class NSCell : NSObject
	{
		NSObject value = NSString.Empty;
		public NSCell() { }
		public NSCell(string s) { Title = s; }
		public NSCell(NSImage image) { Image = image; }
		public NSCell(NSCoder coder) : base(coder) { }
		public NSCell(IntPtr handle) : base(handle) { }
		public NSCell(NSObjectFlag t) : base(t) { }

		internal override void DecodeNib(NibCoder c)
		{
			if (c.Attr("title") is string t) Title = t;
			Enabled = c.Bool("enabled", true);
			Editable = c.Bool("editable");
			Selectable = c.Bool("selectable");
			SendsActionOnEndEditing = c.Bool("sendsActionOnEndEditing");
			State = c.Attr("state") == "on" ? NSCellStateValue.On : NSCellStateValue.Off;
			if (long.TryParse(c.Attr("tag"), out var tag)) Tag = (nint)tag;
			if (c.Attr("image") is string img) Image = NSImage.ImageNamed(img);
			PlaceholderString = c.Attr("placeholderString");
			Toggles = new[] { "check", "radio", "disclosureTriangle", "toggle", "onOff", "pushOnPushOff" }.Contains(c.Attr("type"));
			Kind = c.Attr("type");
		}

		internal bool Toggles;
		internal string Kind;
		internal string PlaceholderString;
		public virtual string Title { get => StringValue; set => StringValue = value; }
		public virtual NSObject ObjectValue { get => value; set => this.value = value; }
		public virtual string StringValue { get => value is NSNumber n ? n.StringValue : value?.ToString() ?? ""; set => this.value = new NSString(value ?? throw new ArgumentNullException(nameof(value))); }
		public virtual NSAttributedString AttributedStringValue { get => value as NSAttributedString ?? new NSAttributedString(StringValue); set => this.value = value; }
		public virtual int IntValue { get => value is NSNumber n ? n.Int32Value : int.TryParse(StringValue, out var i) ? i : (int)DoubleValue; set => this.value = new NSNumber(value); }
		public virtual double DoubleValue { get => value is NSNumber n ? n.DoubleValue : double.TryParse(StringValue, NumberStyles.Float, CultureInfo.InvariantCulture, out var d) ? d : 0; set => this.value = new NSNumber(value); }
		public virtual NSCellStateValue State { get; set; }
		public virtual bool Enabled { get; set; } = true;
		public virtual bool Editable { get; set; }
		public virtual bool Selectable { get; set; }
		public virtual bool Highlighted { get; set; }
		public bool SendsActionOnEndEditing { get; set; }
		public virtual NSFont Font { get; set; }
		public virtual NSLineBreakMode LineBreakMode { get; set; }
		public virtual NSControlSize ControlSize { get; set; }
		public virtual NSImage Image { get; set; }
		public virtual nint Tag { get; set; }
		public NSView ControlView { get; set; }
		public NSObject Target { get; set; }
		public Selector Action { get; set; }
		public virtual CGRect TitleRectForBounds(CGRect bounds) => bounds;
		public virtual CGRect ImageRectForBounds(CGRect bounds) => CGRect.Empty;
		/// <summary>
		/// A fixed 7 points per character by 16 high (a 5-letter title gives 35 × 16), unlike
		/// AppKit, which measures the contents with the cell's font.
		/// </summary>
		public virtual CGSize CellSizeForBounds(CGRect bounds) => new CGSize(7.0 * StringValue.Length, 16.0);
		public virtual void DrawWithFrame(CGRect frame, NSView view) => DrawInteriorWithFrame(frame, view);
		/// <summary>
		/// Draws nothing, unlike AppKit's cells, which draw their contents here.
		/// </summary>
		public virtual void DrawInteriorWithFrame(CGRect frame, NSView view) { }
		public virtual void DrawWithExpansionFrame(CGRect frame, NSView view) { }
		public virtual NSObject Copy(NSZone zone) => (NSObject)MemberwiseClone();
		public override NSObject Copy() => Copy(null);
	}

	public class NSActionCell : NSCell
	{
		public NSActionCell() { }
		public NSActionCell(string s) : base(s) { }
		public NSActionCell(NSImage image) : base(image) { }
		public NSActionCell(NSCoder coder) : base(coder) { }
		public NSActionCell(IntPtr handle) : base(handle) { }
		public NSActionCell(NSObjectFlag t) : base(t) { }
	}

	public class NSTextFieldCell : NSActionCell
	{
		public NSTextFieldCell() { }
		public NSTextFieldCell(string s) : base(s) { }
		public NSTextFieldCell(NSImage image) : base(image) { }
		public NSTextFieldCell(NSCoder coder) : base(coder) { }
		public NSTextFieldCell(IntPtr handle) : base(handle) { }
		public NSTextFieldCell(NSObjectFlag t) : base(t) { }
		public new string PlaceholderString { get => base.PlaceholderString; set => base.PlaceholderString = value; }
		public NSColor TextColor { get; set; }
		public NSColor BackgroundColor { get; set; }
		public bool DrawsBackground { get; set; }
	}

	public class NSButtonCell : NSActionCell
	{
		public NSButtonCell() { }
		public NSButtonCell(NSCoder coder) : base(coder) { }
		public override NSObject ObjectValue { get => new NSNumber((int)State); set => State = (NSCellStateValue)((value as NSNumber)?.Int32Value ?? 0); }
	}

	public class NSSliderCell : NSActionCell
	{
		public NSSliderCell() { }
		public NSSliderCell(string s) : base(s) { }
		public NSSliderCell(NSImage image) : base(image) { }
		public NSSliderCell(NSCoder coder) : base(coder) { }
		public NSSliderCell(IntPtr handle) : base(handle) { }
		public NSSliderCell(NSObjectFlag t) : base(t) { }
		public double MinValue { get; set; }
		public double MaxValue { get; set; } = 1;
		public virtual void DrawKnob(CGRect knobRect) { }
		public virtual void DrawBar(CGRect rect, bool flipped) { }
	}
}
