// Stand-in for the macOS host (Xamarin.Mac): AppKit's enumerations, colours, fonts, images (blank
// placeholders of the asked size) and drawing calls (there is no screen: they draw nothing). Text
// is measured at 7 points a character and 16 a line.
using System;
using CoreGraphics;
using Foundation;

namespace AppKit
{
	public enum NSCellStateValue : long { Mixed = -1, Off = 0, On = 1 }
	public enum NSAlertStyle : ulong { Warning, Informational, Critical }
	public enum NSAlertButtonReturn : long { First = 1000, Second = 1001, Third = 1002 }
	public enum NSPanelButtonType : long { Cancel = 0, Ok = 1 }
	public enum NSModalResponse : long { OK = 1, Cancel = 0, Stop = -1000, Abort = -1001 }
	public enum NSApplicationTerminateReply : ulong { Cancel, Now, Later }
	public enum NSWindowOrderingMode : long { Below = -1, Out, Above }
	public enum NSBackingStore : ulong { Retained, Nonretained, Buffered }
	[Flags] public enum NSWindowStyle : ulong { Borderless = 0, Titled = 1, Closable = 2, Miniaturizable = 4, Resizable = 8 }
	[Flags] public enum NSViewResizingMask : ulong { NotSizable = 0, MinXMargin = 1, WidthSizable = 2, MaxXMargin = 4, MinYMargin = 8, HeightSizable = 16, MaxYMargin = 32 }
	public enum NSLineBreakMode : ulong { ByWordWrapping, CharWrapping, Clipping, TruncatingHead, TruncatingTail, TruncatingMiddle }
	public enum NSTextAlignment : ulong { Left, Right, Center, Justified, Natural }
	public enum NSControlSize : ulong { Regular, Small, Mini }
	public enum NSCompositingOperation : ulong { Clear, Copy, SourceOver }
	public enum NSButtonType : ulong { MomentaryLightButton = 0, PushOnPushOff = 1, Toggle = 2, Switch = 3, Radio = 4 }
	public enum NSProgressIndicatorStyle : ulong { Bar, Spinning }
	public enum NSSegmentSwitchTracking : ulong { SelectOne, SelectAny, Momentary }
	public enum NSEventType : ulong { LeftMouseDown = 1, LeftMouseUp = 2 }
	public enum NSPopoverBehavior : long { ApplicationDefined, Transient, Semitransient }
	public enum NSRectEdge : ulong { MinXEdge, MinYEdge, MaxXEdge, MaxYEdge }

	public class NSColor : NSObject
	{
		readonly string name;
		NSColor(string n) { name = n; }
		/// <summary>
		/// The alpha argument is dropped and the colour carries only its description, unlike
		/// AppKit, where the colour keeps the given alpha.
		/// </summary>
		public static NSColor FromCalibratedWhite(nfloat white, nfloat alpha) => new NSColor($"white {white:0.##}");
		public static NSColor White => new NSColor("white");
		public static NSColor Red => new NSColor("red");
		public static NSColor Clear => new NSColor("clear");
		public static NSColor ControlText => new NSColor("control text");
		public static NSColor DisabledControlText => new NSColor("disabled control text");
		public static NSColor Knob => new NSColor("knob");
		/// <summary>
		/// Returns a colour with the same name and ignores alpha; AppKit gives a copy that has the
		/// new alpha.
		/// </summary>
		public NSColor ColorWithAlphaComponent(nfloat alpha) => new NSColor(name);
		public void Set() { }
		public void SetFill() { }
		public void SetStroke() { }
		public override string Description => name;
	}

	public class NSFont : NSObject
	{
		NSFont(string name, nfloat size) { FontName = name; PointSize = size; }
		public string FontName { get; }
		public string FamilyName => FontName;
		public nfloat PointSize { get; }
		public static nfloat SystemFontSize => 13;
		public static nfloat SmallSystemFontSize => 11;
		public static NSFont SystemFontOfSize(nfloat size) => new NSFont("System", size);
		public static NSFont FromFontName(string name, nfloat size) => new NSFont(name, size);
	}

	public class NSImage : NSObject
	{
		public NSImage() { }
		public NSImage(CGSize size) { Size = size; }
		/// <summary>
		/// Any name gives a blank 32 by 32 image and never null; AppKit returns null for a name it
		/// cannot find.
		/// </summary>
		public static NSImage ImageNamed(string name) => new NSImage(new CGSize(32, 32)) { Name = name };
		public string Name { get; set; }
		public CGSize Size { get; set; }
		public void Draw(CGRect dst, CGRect src, NSCompositingOperation op, nfloat alpha) { }
		public void DrawInRect(CGRect dst, CGRect src, NSCompositingOperation op, nfloat alpha) { }
		public override string Description => Name ?? "image";
	}

	public class NSBezierPath : NSObject
	{
		public void MoveTo(CGPoint p) { }
		public void LineTo(CGPoint p) { }
		public void ClosePath() { }
		public void AppendPathWithRect(CGRect r) { }
		public void AppendPathWithArc(CGPoint center, nfloat radius, nfloat startAngle, nfloat endAngle, bool clockwise) { }
		public void Fill() { }
		public void Stroke() { }
		public void AddClip() { }
	}

	public class NSAffineTransform : NSObject
	{
		public void Translate(nfloat x, nfloat y) { }
		public void Scale(nfloat x, nfloat y) { }
		public void Concat() { }
	}

	public class NSGraphicsContext : NSObject
	{
		public static NSGraphicsContext CurrentContext { get; } = new NSGraphicsContext();
		public void SaveGraphicsState() { }
		public void RestoreGraphicsState() { }
	}

	public class NSParagraphStyle : NSObject { public NSTextAlignment Alignment { get; set; } }
	public class NSMutableParagraphStyle : NSParagraphStyle { }

	public static class NSStringAttributeKey
	{
		public static readonly NSString Link = new NSString("NSLink"), Font = new NSString("NSFont"), ForegroundColor = new NSString("NSColor");
	}

	public static class NSStringDrawing_NSString
	{
		public static CGSize StringSize(this NSString s, NSDictionary attributes) => new CGSize(7.0 * s.Length, 16.0);
		public static void DrawString(this NSString s, CGRect rect, NSDictionary attributes) { }
	}
}
