// Stand-in for the macOS host (Xamarin.Mac): colours, fonts, images (blank placeholders of the
// asked size), paths and the graphics context. There is no screen: drawing calls keep their
// state and draw nothing; sizes follow a plain text metric (7 points a character, 16 a line).
using System;
using System.Collections.Generic;
using CoreGraphics;
using Foundation;

namespace AppKit
{
	[Register ("NSColor", true)]
	public class NSColor : NSObject
	{
		public NSColor () { }
		internal NSColor (string name, nfloat r, nfloat g, nfloat b, nfloat a) { Name = name; RedComponent = r; GreenComponent = g; BlueComponent = b; AlphaComponent = a; }

		internal string Name { get; }
		public nfloat RedComponent { get; }
		public nfloat GreenComponent { get; }
		public nfloat BlueComponent { get; }
		public nfloat AlphaComponent { get; }
		public nfloat WhiteComponent => (RedComponent + GreenComponent + BlueComponent) / 3;

		static NSColor Named (string n, double r, double g, double b, double a = 1) => new NSColor (n, (nfloat)r, (nfloat)g, (nfloat)b, (nfloat)a);

		public static NSColor FromCalibratedWhite (nfloat white, nfloat alpha) => new NSColor (null, white, white, white, alpha);
		public static NSColor FromDeviceWhite (nfloat white, nfloat alpha) => FromCalibratedWhite (white, alpha);
		public static NSColor FromWhite (nfloat white, nfloat alpha) => FromCalibratedWhite (white, alpha);
		public static NSColor FromCalibratedRgba (nfloat red, nfloat green, nfloat blue, nfloat alpha) => new NSColor (null, red, green, blue, alpha);
		public static NSColor FromDeviceRgba (nfloat red, nfloat green, nfloat blue, nfloat alpha) => FromCalibratedRgba (red, green, blue, alpha);
		public static NSColor FromSrgb (nfloat red, nfloat green, nfloat blue, nfloat alpha) => FromCalibratedRgba (red, green, blue, alpha);
		public static NSColor FromRgba (nfloat red, nfloat green, nfloat blue, nfloat alpha) => FromCalibratedRgba (red, green, blue, alpha);
		public static NSColor FromRgb (nfloat red, nfloat green, nfloat blue) => FromCalibratedRgba (red, green, blue, 1);
		public static NSColor FromRgba (byte red, byte green, byte blue, byte alpha) => FromCalibratedRgba (red / 255f, green / 255f, blue / 255f, alpha / 255f);
		public static NSColor FromRgb (byte red, byte green, byte blue) => FromRgba (red, green, blue, 255);
		public static NSColor FromRgb (int red, int green, int blue) => FromRgba ((byte)red, (byte)green, (byte)blue, 255);
		public static NSColor FromCalibratedHsba (nfloat hue, nfloat saturation, nfloat brightness, nfloat alpha) => new NSColor (null, brightness, brightness, brightness, alpha);
		public static NSColor FromPatternImage (NSImage image) => new NSColor ("pattern", 0, 0, 0, 1);
		public static NSColor FromCGColor (CGColor color) => new NSColor (null, color.Components [0], color.Components [1], color.Components [2], color.Components [3]);

		public static NSColor Black => Named ("black", 0, 0, 0);
		public static NSColor White => Named ("white", 1, 1, 1);
		public static NSColor Red => Named ("red", 1, 0, 0);
		public static NSColor Green => Named ("green", 0, 1, 0);
		public static NSColor Blue => Named ("blue", 0, 0, 1);
		public static NSColor Yellow => Named ("yellow", 1, 1, 0);
		public static NSColor Orange => Named ("orange", 1, 0.5, 0);
		public static NSColor Brown => Named ("brown", 0.6, 0.4, 0.2);
		public static NSColor Purple => Named ("purple", 0.5, 0, 0.5);
		public static NSColor Magenta => Named ("magenta", 1, 0, 1);
		public static NSColor Cyan => Named ("cyan", 0, 1, 1);
		public static NSColor Gray => Named ("gray", 0.5, 0.5, 0.5);
		public static NSColor DarkGray => Named ("dark gray", 1 / 3.0, 1 / 3.0, 1 / 3.0);
		public static NSColor LightGray => Named ("light gray", 2 / 3.0, 2 / 3.0, 2 / 3.0);
		public static NSColor Clear => Named ("clear", 0, 0, 0, 0);
		public static NSColor ControlText => Named ("control text", 0, 0, 0);
		public static NSColor DisabledControlText => Named ("disabled control text", 0.5, 0.5, 0.5);
		public static NSColor SecondaryLabelColor => Named ("secondary label", 0.5, 0.5, 0.5);
		public static NSColor LabelColor => Named ("label", 0, 0, 0);
		public static NSColor Text => Named ("text", 0, 0, 0);
		public static NSColor TextBackground => Named ("text background", 1, 1, 1);
		public static NSColor Control => Named ("control", 0.93, 0.93, 0.93);
		public static NSColor ControlBackground => Named ("control background", 1, 1, 1);
		public static NSColor WindowBackground => Named ("window background", 0.93, 0.93, 0.93);
		public static NSColor SelectedText => Named ("selected text", 0, 0, 0);
		public static NSColor SelectedTextBackground => Named ("selected text background", 0.7, 0.84, 1);
		public static NSColor AlternateSelectedControl => Named ("alternate selected control", 0.02, 0.45, 0.85);
		public static NSColor SelectedControl => Named ("selected control", 0.7, 0.84, 1);
		public static NSColor Highlight => Named ("highlight", 1, 1, 1);
		public static NSColor Shadow => Named ("shadow", 0, 0, 0);
		public static NSColor Grid => Named ("grid", 0.8, 0.8, 0.8);
		public static NSColor Header => Named ("header", 1, 1, 1);
		public static NSColor HeaderText => Named ("header text", 0, 0, 0);
		public static NSColor Knob => Named ("knob", 0.3, 0.55, 0.85);
		public static NSColor SelectedKnob => Named ("selected knob", 0.2, 0.4, 0.7);
		public static NSColor ScrollBar => Named ("scroll bar", 0.9, 0.9, 0.9);
		public static NSColor SystemBlueColor => Named ("system blue", 0, 0.48, 1);
		public static NSColor SystemRedColor => Named ("system red", 1, 0.23, 0.19);
		public static NSColor SystemGreenColor => Named ("system green", 0.2, 0.78, 0.35);
		public static NSColor SystemGrayColor => Named ("system gray", 0.56, 0.56, 0.58);
		public static NSColor LinkColor => Named ("link", 0, 0.41, 0.85);

		public NSColor ColorWithAlphaComponent (nfloat alpha) => new NSColor (Name, RedComponent, GreenComponent, BlueComponent, alpha);
		public NSColor BlendedColor (nfloat fraction, NSColor color) => FromCalibratedRgba (RedComponent + (color.RedComponent - RedComponent) * fraction, GreenComponent + (color.GreenComponent - GreenComponent) * fraction, BlueComponent + (color.BlueComponent - BlueComponent) * fraction, AlphaComponent);
		public NSColor UsingColorSpace (string colorSpaceName) => this;
		public NSColor UsingColorSpace (NSColorSpace space) => this;
		public CGColor CGColor => new CGColor (RedComponent, GreenComponent, BlueComponent, AlphaComponent);
		public void Set () { }
		public void SetFill () { }
		public void SetStroke () { }
		public void GetRgba (out nfloat red, out nfloat green, out nfloat blue, out nfloat alpha) { red = RedComponent; green = GreenComponent; blue = BlueComponent; alpha = AlphaComponent; }
		public override bool IsEqual (NSObject anObject) => anObject is NSColor c && c.RedComponent == RedComponent && c.GreenComponent == GreenComponent && c.BlueComponent == BlueComponent && c.AlphaComponent == AlphaComponent;
		public override string Description => Name ?? string.Format ("rgba({0:0.##}, {1:0.##}, {2:0.##}, {3:0.##})", (double)RedComponent, (double)GreenComponent, (double)BlueComponent, (double)AlphaComponent);
	}


	public class NSColorSpace : NSObject
	{
		public static NSColorSpace DeviceRGB => new NSColorSpace ();
		public static NSColorSpace GenericRGBColorSpace => new NSColorSpace ();
		public static NSColorSpace SRGBColorSpace => new NSColorSpace ();
	}

	[Register ("NSFont", true)]
	public class NSFont : NSObject
	{
		internal NSFont (string name, nfloat size) { FontName = name; PointSize = size; }

		public string FontName { get; }
		public string FamilyName => FontName;
		public string DisplayName => FontName;
		public nfloat PointSize { get; }
		public nfloat Ascender => PointSize * 0.8f;
		public nfloat Descender => -PointSize * 0.2f;
		public nfloat LeadingSpace => 0;
		public nfloat XHeight => PointSize / 2;
		public nfloat CapHeight => PointSize * 0.7f;
		public bool IsFixedPitch => false;

		public static nfloat SystemFontSize => 13;
		public static nfloat SmallSystemFontSize => 11;
		public static nfloat LabelFontSize => 10;
		public static nfloat SystemFontSizeForControlSize (NSControlSize controlSize) => controlSize == NSControlSize.Small ? 11 : controlSize == NSControlSize.Mini ? 9 : 13;

		public static NSFont FromFontName (string fontName, nfloat fontSize) => new NSFont (fontName, fontSize <= 0 ? 12 : fontSize);
		public static NSFont SystemFontOfSize (nfloat fontSize) => new NSFont (".AppleSystemUIFont", fontSize <= 0 ? SystemFontSize : fontSize);
		public static NSFont SystemFontOfSize (nfloat fontSize, nfloat weight) => SystemFontOfSize (fontSize);
		public static NSFont BoldSystemFontOfSize (nfloat fontSize) => new NSFont (".AppleSystemUIFontBold", fontSize <= 0 ? SystemFontSize : fontSize);
		public static NSFont LabelFontOfSize (nfloat fontSize) => SystemFontOfSize (fontSize);
		public static NSFont MessageFontOfSize (nfloat fontSize) => SystemFontOfSize (fontSize);
		public static NSFont ControlContentFontOfSize (nfloat fontSize) => SystemFontOfSize (fontSize);
		public static NSFont UserFontOfSize (nfloat fontSize) => new NSFont ("Helvetica", fontSize <= 0 ? 12 : fontSize);
		public static NSFont UserFixedPitchFontOfSize (nfloat fontSize) => new NSFont ("Menlo", fontSize <= 0 ? 11 : fontSize);
		public static NSFont MonospacedDigitSystemFontOfSize (nfloat fontSize, nfloat weight) => SystemFontOfSize (fontSize);
		public static NSFont TitleBarFontOfSize (nfloat fontSize) => SystemFontOfSize (fontSize);
		public static NSFont MenuFontOfSize (nfloat fontSize) => SystemFontOfSize (fontSize);
		public static NSFont ToolTipsFontOfSize (nfloat fontSize) => SystemFontOfSize (fontSize);

		public override string Description => string.Format ("\"{0} {1}pt\"", FontName, PointSize);
	}

	public class NSFontManager : NSObject
	{
		public static NSFontManager SharedFontManager { get; } = new NSFontManager ();
		public NSFont ConvertFont (NSFont font, NSFontTraitMask trait) => font;
		public NSFont ConvertFont (NSFont font, nfloat size) => NSFont.FromFontName (font.FontName, size);
	}

	/// <summary>An image stand-in: it has a name and a size, and draws nothing.</summary>
	[Register ("NSImage", true)]
	public class NSImage : NSObject, ICopyable
	{
		public NSImage () { }
		public NSImage (CGSize aSize) { Size = aSize; }
		public NSImage (string fileName) { Name = System.IO.Path.GetFileNameWithoutExtension (fileName); Size = new CGSize (32, 32); }
		public NSImage (string fileName, bool lazy) : this (fileName) { }
		public NSImage (NSData data) { Size = new CGSize (32, 32); }
		public NSImage (NSUrl url) : this (url.Path) { }
		public NSImage (CGImage cgImage, CGSize size) { Size = size; }

		public static NSImage ImageNamed (string name) => new NSImage { Name = name, Size = new CGSize (32, 32) };
		public static NSImage FromStream (System.IO.Stream stream) => new NSImage { Size = new CGSize (32, 32) };
		public static NSImage ImageWithSize (CGSize size, bool flipped, Func<CGRect, bool> drawingHandler) => new NSImage (size);

		public static readonly string ImageNameFolder = "NSFolder";
		public static readonly string ImageNameComputer = "NSComputer";
		public static readonly string ImageNameCaution = "NSCaution";
		public static readonly string ImageNameInfo = "NSInfo";
		public static readonly string ImageNameStatusAvailable = "NSStatusAvailable";
		public static readonly string ImageNameStatusUnavailable = "NSStatusUnavailable";
		public static readonly string ImageNameStatusPartiallyAvailable = "NSStatusPartiallyAvailable";
		public static readonly string ImageNameAdd = "NSAddTemplate";
		public static readonly string ImageNameRemove = "NSRemoveTemplate";
		public static readonly string ImageNameRefresh = "NSRefreshTemplate";
		public static readonly string ImageNameStopProgress = "NSStopProgressTemplate";
		public static readonly string ImageNameActionTemplate = "NSActionTemplate";

		public string Name { get; set; }
		public CGSize Size { get; set; }
		public bool Template { get; set; }
		public bool Flipped { get; set; }
		public bool IsValid => true;
		public NSImageRep [] Representations () => new NSImageRep [0];
		public void AddRepresentation (NSImageRep imageRep) { }
		public void LockFocus () { }
		public void UnlockFocus () { }
		public void Draw (CGRect rect) { }
		public void Draw (CGRect dstSpacePortionRect, CGRect srcSpacePortionRect, NSCompositingOperation op, nfloat requestedAlpha) { }
		public void Draw (CGPoint point, CGRect fromRect, NSCompositingOperation op, nfloat fraction) { }
		public void DrawInRect (CGRect dstRect, CGRect srcRect, NSCompositingOperation operation, nfloat delta) { }
		public void DrawInRect (CGRect rect) { }
		public CGImage AsCGImage (ref CGRect proposedDestRect, NSGraphicsContext referenceContext, NSDictionary hints) => new CGImage { Width = (nint)(long)(double)Size.Width, Height = (nint)(long)(double)Size.Height };
		public NSData AsTiff () => new NSData ();
		public NSObject CopyObject () => new NSImage (Size) { Name = Name, Template = Template };
		public override string Description => string.Format ("<image {0}{1}x{2}>", Name == null ? "" : Name + " ", Size.Width, Size.Height);
	}

	public class NSImageRep : NSObject { }

	[Register ("NSBezierPath", true)]
	public class NSBezierPath : NSObject
	{
		CGRect bounds = CGRect.Empty;
		bool empty = true;

		public NSBezierPath () { }

		void Include (CGPoint p)
		{
			if (empty) { bounds = new CGRect (p, CGSize.Empty); empty = false; }
			else bounds = CGRect.Union (bounds, new CGRect (p, CGSize.Empty));
			CurrentPoint = p;
		}

		public static NSBezierPath FromRect (CGRect rect) { var p = new NSBezierPath (); p.AppendPathWithRect (rect); return p; }
		public static NSBezierPath FromOvalInRect (CGRect rect) => FromRect (rect);
		public static NSBezierPath FromRoundedRect (CGRect rect, nfloat xRadius, nfloat yRadius) => FromRect (rect);
		public static void FillRect (CGRect rect) { }
		public static void StrokeRect (CGRect rect) { }
		public static void StrokeLine (CGPoint point1, CGPoint point2) { }
		public static nfloat DefaultLineWidth { get; set; } = 1;

		public CGPoint CurrentPoint { get; private set; }
		public CGRect Bounds => bounds;
		public CGRect ControlPointBounds => bounds;
		public bool IsEmpty => empty;
		public nfloat LineWidth { get; set; } = 1;
		public void MoveTo (CGPoint point) => Include (point);
		public void LineTo (CGPoint point) => Include (point);
		public void CurveTo (CGPoint endPoint, CGPoint controlPoint1, CGPoint controlPoint2) { Include (controlPoint1); Include (controlPoint2); Include (endPoint); }
		public void RelativeMoveTo (CGPoint point) => Include (new CGPoint (CurrentPoint.X + point.X, CurrentPoint.Y + point.Y));
		public void RelativeLineTo (CGPoint point) => Include (new CGPoint (CurrentPoint.X + point.X, CurrentPoint.Y + point.Y));
		public void ClosePath () { }
		public void AppendPathWithRect (CGRect rect) { Include (rect.Location); Include (new CGPoint (rect.GetMaxX (), rect.GetMaxY ())); }
		public void AppendPathWithOvalInRect (CGRect rect) => AppendPathWithRect (rect);
		public void AppendPathWithRoundedRect (CGRect rect, nfloat xRadius, nfloat yRadius) => AppendPathWithRect (rect);
		public void AppendPathWithArc (CGPoint center, nfloat radius, nfloat startAngle, nfloat endAngle, bool clockwise) => AppendPathWithRect (new CGRect (center.X - radius, center.Y - radius, 2 * radius, 2 * radius));
		public void AppendPathWithArc (CGPoint center, nfloat radius, nfloat startAngle, nfloat endAngle) => AppendPathWithArc (center, radius, startAngle, endAngle, false);
		public void AppendPath (NSBezierPath path) { if (!path.empty) { Include (path.bounds.Location); Include (new CGPoint (path.bounds.GetMaxX (), path.bounds.GetMaxY ())); } }
		public void TransformUsingAffineTransform (NSAffineTransform transform) { }
		public bool Contains (CGPoint point) => bounds.Contains (point);
		public void Fill () { }
		public void Stroke () { }
		public void AddClip () { }
		public void SetClip () { }
		public void SetLineDash (nfloat [] pattern, nint phase) { }
	}

	[Register ("NSAffineTransform", true)]
	public class NSAffineTransform : NSObject
	{
		public NSAffineTransform () { M11 = 1; M22 = 1; }
		public NSAffineTransform (NSAffineTransform transform) { M11 = transform.M11; M12 = transform.M12; M21 = transform.M21; M22 = transform.M22; TX = transform.TX; TY = transform.TY; }
		internal nfloat M11, M12, M21, M22, TX, TY;
		public void Translate (nfloat deltaX, nfloat deltaY) { TX += M11 * deltaX + M21 * deltaY; TY += M12 * deltaX + M22 * deltaY; }
		public void Scale (nfloat scale) => Scale (scale, scale);
		public void Scale (nfloat scaleX, nfloat scaleY) { M11 *= scaleX; M12 *= scaleX; M21 *= scaleY; M22 *= scaleY; }
		public void RotateByDegrees (nfloat angle) => RotateByRadians ((nfloat)(angle * Math.PI / 180));
		public void RotateByRadians (nfloat angle)
		{
			var c = (nfloat)Math.Cos (angle); var s = (nfloat)Math.Sin (angle);
			var a = M11 * c + M21 * s; var b = M12 * c + M22 * s; var cc = M21 * c - M11 * s; var d = M22 * c - M12 * s;
			M11 = a; M12 = b; M21 = cc; M22 = d;
		}
		public void Invert () { }
		public void AppendTransform (NSAffineTransform transform) { }
		public void PrependTransform (NSAffineTransform transform) { }
		public CGPoint TransformPoint (CGPoint aPoint) => new CGPoint (M11 * aPoint.X + M21 * aPoint.Y + TX, M12 * aPoint.X + M22 * aPoint.Y + TY);
		public CGSize TransformSize (CGSize aSize) => new CGSize (M11 * aSize.Width + M21 * aSize.Height, M12 * aSize.Width + M22 * aSize.Height);
		public void Concat () { }
		public void Set () { }
	}

	[Register ("NSGraphicsContext", true)]
	public class NSGraphicsContext : NSObject
	{
		static readonly NSGraphicsContext current = new NSGraphicsContext ();
		int depth;
		public static NSGraphicsContext CurrentContext { get => current; set { } }
		public static void GlobalSaveGraphicsState () { }
		public static void GlobalRestoreGraphicsState () { }
		public void SaveGraphicsState () => depth++;
		public void RestoreGraphicsState () => depth--;
		public bool ShouldAntialias { get; set; } = true;
		public bool IsFlipped => false;
		public CGContext CGContext => new CGContext ();
		public CGContext GraphicsPort => CGContext;
		public void FlushGraphics () { }
	}

	[Register ("NSParagraphStyle", true)]
	public class NSParagraphStyle : NSObject, ICopyable
	{
		public NSParagraphStyle () { }
		public static NSParagraphStyle DefaultParagraphStyle => new NSParagraphStyle ();
		public virtual NSTextAlignment Alignment { get; set; } = NSTextAlignment.Natural;
		public virtual NSLineBreakMode LineBreakMode { get; set; } = NSLineBreakMode.ByWordWrapping;
		public virtual nfloat LineSpacing { get; set; }
		public virtual nfloat ParagraphSpacing { get; set; }
		public virtual nfloat FirstLineHeadIndent { get; set; }
		public virtual nfloat HeadIndent { get; set; }
		public virtual nfloat TailIndent { get; set; }
		public virtual NSWritingDirection BaseWritingDirection { get; set; } = NSWritingDirection.Natural;
		public NSObject CopyObject () => (NSObject)MemberwiseClone ();
	}

	public class NSMutableParagraphStyle : NSParagraphStyle
	{
		public NSMutableParagraphStyle () { }
	}

	public class NSShadow : NSObject
	{
		public CGSize ShadowOffset { get; set; }
		public nfloat ShadowBlurRadius { get; set; }
		public NSColor ShadowColor { get; set; }
		public void Set () { }
	}

	[Register ("NSCursor", true)]
	public class NSCursor : NSObject
	{
		readonly string name;
		NSCursor (string name) { this.name = name; }
		public NSCursor (NSImage newImage, CGPoint aPoint) { name = "custom"; }
		public static NSCursor ArrowCursor => new NSCursor ("arrow");
		public static NSCursor PointingHandCursor => new NSCursor ("pointing hand");
		public static NSCursor IBeamCursor => new NSCursor ("I-beam");
		public static NSCursor CurrentCursor => ArrowCursor;
		public void Set () { }
		public void Push () { }
		public void Pop () { }
		public static void Hide () { }
		public static void Unhide () { }
		public override string Description => name;
	}

	/// <summary>Text metrics of this host: 7 points a character, 16 points a line.</summary>
	public static class NSStringDrawing_NSString
	{
		internal const double CharWidth = 7, LineHeight = 16;

		internal static CGSize Measure (string text)
		{
			var lines = (text ?? "").Split ('\n');
			int longest = 0;
			foreach (var l in lines)
				longest = Math.Max (longest, l.Length);
			return new CGSize (longest * CharWidth, lines.Length * LineHeight);
		}

		public static CGSize StringSize (this NSString This, NSDictionary attributes) => Measure (This);
		public static CGSize StringSize (this NSString This, NSStringAttributes attributes) => Measure (This);
		public static void DrawString (this NSString This, CGPoint point, NSDictionary attributes) { }
		public static void DrawString (this NSString This, CGRect rect, NSDictionary attributes) { }
		public static void DrawString (this NSString This, CGPoint point, NSStringAttributes attributes) { }
		public static void DrawString (this NSString This, CGRect rect, NSStringAttributes attributes) { }
		public static CGRect BoundingRectWithSize (this NSString This, CGSize size, NSStringDrawingOptions options, NSDictionary attributes) => new CGRect (CGPoint.Empty, Measure (This));
	}

	public static class NSStringDrawing_NSAttributedString
	{
		public static CGSize Size (this NSAttributedString This) => NSStringDrawing_NSString.Measure (This.Value);
		public static void DrawString (this NSAttributedString This, CGPoint point) { }
		public static void DrawString (this NSAttributedString This, CGRect rect) { }
		public static CGRect BoundingRectWithSize (this NSAttributedString This, CGSize size, NSStringDrawingOptions options) => new CGRect (CGPoint.Empty, NSStringDrawing_NSString.Measure (This.Value));
	}

	[Flags] public enum NSStringDrawingOptions : ulong { UsesLineFragmentOrigin = 1, UsesFontLeading = 2, DisableScreenFontSubstitution = 4, UsesDeviceMetrics = 8, OneShot = 16, TruncatesLastVisibleLine = 32 }

	public static class NSStringAttributeKey
	{
		public static readonly NSString Font = new NSString ("NSFont");
		public static readonly NSString ForegroundColor = new NSString ("NSColor");
		public static readonly NSString BackgroundColor = new NSString ("NSBackgroundColor");
		public static readonly NSString ParagraphStyle = new NSString ("NSParagraphStyle");
		public static readonly NSString Link = new NSString ("NSLink");
		public static readonly NSString UnderlineStyle = new NSString ("NSUnderline");
		public static readonly NSString ToolTip = new NSString ("NSToolTip");
		public static readonly NSString Cursor = new NSString ("NSCursor");
	}
}
