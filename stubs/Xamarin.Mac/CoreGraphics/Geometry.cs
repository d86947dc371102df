// Stand-in for the macOS host (Xamarin.Mac): CoreGraphics' points, sizes and rectangles.
using System;

namespace CoreGraphics
{
	[Serializable]
	public struct CGPoint : IEquatable<CGPoint>
	{
		public nfloat X, Y;
		public static readonly CGPoint Empty;
		public CGPoint (nfloat x, nfloat y) { X = x; Y = y; }
		public CGPoint (double x, double y) { X = (nfloat)x; Y = (nfloat)y; }
		public CGPoint (float x, float y) { X = x; Y = y; }
		public CGPoint (int x, int y) { X = x; Y = y; }
		public bool IsEmpty => X == 0 && Y == 0;
		public static CGPoint operator + (CGPoint p, CGSize s) => new CGPoint (p.X + s.Width, p.Y + s.Height);
		public static CGPoint operator - (CGPoint p, CGSize s) => new CGPoint (p.X - s.Width, p.Y - s.Height);
		public static bool operator == (CGPoint a, CGPoint b) => a.X == b.X && a.Y == b.Y;
		public static bool operator != (CGPoint a, CGPoint b) => !(a == b);
		public bool Equals (CGPoint other) => this == other;
		public override bool Equals (object obj) => obj is CGPoint p && this == p;
		public override int GetHashCode () => X.GetHashCode () ^ (Y.GetHashCode () << 7);
		public override string ToString () => string.Format ("{{X={0}, Y={1}}}", X, Y);
	}

	[Serializable]
	public struct CGSize : IEquatable<CGSize>
	{
		public nfloat Width, Height;
		public static readonly CGSize Empty;
		public CGSize (nfloat width, nfloat height) { Width = width; Height = height; }
		public CGSize (double width, double height) { Width = (nfloat)width; Height = (nfloat)height; }
		public CGSize (float width, float height) { Width = width; Height = height; }
		public CGSize (int width, int height) { Width = width; Height = height; }
		public CGSize (CGSize size) { Width = size.Width; Height = size.Height; }
		public bool IsEmpty => Width == 0 && Height == 0;
		public static bool operator == (CGSize a, CGSize b) => a.Width == b.Width && a.Height == b.Height;
		public static bool operator != (CGSize a, CGSize b) => !(a == b);
		public static CGSize operator + (CGSize a, CGSize b) => new CGSize (a.Width + b.Width, a.Height + b.Height);
		public static CGSize operator - (CGSize a, CGSize b) => new CGSize (a.Width - b.Width, a.Height - b.Height);
		public bool Equals (CGSize other) => this == other;
		public override bool Equals (object obj) => obj is CGSize s && this == s;
		public override int GetHashCode () => Width.GetHashCode () ^ (Height.GetHashCode () << 7);
		public override string ToString () => string.Format ("{{Width={0}, Height={1}}}", Width, Height);
	}

	[Serializable]
	public struct CGRect : IEquatable<CGRect>
	{
		nfloat x, y, width, height;
		public static readonly CGRect Empty;
		public static readonly CGRect Null = new CGRect (nfloat.MaxValue, nfloat.MaxValue, 0, 0);

		public CGRect (nfloat x, nfloat y, nfloat width, nfloat height) { this.x = x; this.y = y; this.width = width; this.height = height; }
		public CGRect (double x, double y, double width, double height) : this ((nfloat)x, (nfloat)y, (nfloat)width, (nfloat)height) { }
		public CGRect (float x, float y, float width, float height) : this ((nfloat)x, (nfloat)y, (nfloat)width, (nfloat)height) { }
		public CGRect (int x, int y, int width, int height) : this ((nfloat)x, (nfloat)y, (nfloat)width, (nfloat)height) { }
		public CGRect (CGPoint location, CGSize size) : this (location.X, location.Y, size.Width, size.Height) { }

		public static CGRect FromLTRB (nfloat left, nfloat top, nfloat right, nfloat bottom) => new CGRect (left, top, right - left, bottom - top);

		public nfloat X { get => x; set => x = value; }
		public nfloat Y { get => y; set => y = value; }
		public nfloat Width { get => width; set => width = value; }
		public nfloat Height { get => height; set => height = value; }
		public nfloat Left => x;
		public nfloat Top => y;
		public nfloat Right => x + width;
		public nfloat Bottom => y + height;
		public nfloat GetMinX () => width < 0 ? x + width : x;
		public nfloat GetMinY () => height < 0 ? y + height : y;
		public nfloat GetMaxX () => width < 0 ? x : x + width;
		public nfloat GetMaxY () => height < 0 ? y : y + height;
		public nfloat GetMidX () => x + width / 2;
		public nfloat GetMidY () => y + height / 2;
		public CGPoint Location { get => new CGPoint (x, y); set { x = value.X; y = value.Y; } }
		public CGSize Size { get => new CGSize (width, height); set { width = value.Width; height = value.Height; } }
		public bool IsEmpty => width <= 0 || height <= 0;
		public bool IsNull () => x == nfloat.MaxValue;
		public bool IsInfinite () => false;

		public bool Contains (CGPoint pt) => pt.X >= GetMinX () && pt.X < GetMaxX () && pt.Y >= GetMinY () && pt.Y < GetMaxY ();
		public bool Contains (nfloat px, nfloat py) => Contains (new CGPoint (px, py));
		public bool Contains (CGRect rect) => rect.GetMinX () >= GetMinX () && rect.GetMaxX () <= GetMaxX () && rect.GetMinY () >= GetMinY () && rect.GetMaxY () <= GetMaxY ();
		public bool IntersectsWith (CGRect rect) => rect.GetMinX () < GetMaxX () && rect.GetMaxX () > GetMinX () && rect.GetMinY () < GetMaxY () && rect.GetMaxY () > GetMinY ();
		public CGRect Inset (nfloat dx, nfloat dy) => new CGRect (x + dx, y + dy, width - 2 * dx, height - 2 * dy);
		public void Inflate (nfloat w, nfloat h) { x -= w; y -= h; width += 2 * w; height += 2 * h; }
		public void Offset (nfloat dx, nfloat dy) { x += dx; y += dy; }
		public static CGRect Intersect (CGRect a, CGRect b)
		{
			var l = (nfloat)Math.Max (a.GetMinX (), b.GetMinX ()); var r = (nfloat)Math.Min (a.GetMaxX (), b.GetMaxX ());
			var t = (nfloat)Math.Max (a.GetMinY (), b.GetMinY ()); var btm = (nfloat)Math.Min (a.GetMaxY (), b.GetMaxY ());
			return r < l || btm < t ? Null : new CGRect (l, t, r - l, btm - t);
		}
		public CGRect Intersect (CGRect rect) => Intersect (this, rect);
		public static CGRect Union (CGRect a, CGRect b)
		{
			var l = (nfloat)Math.Min (a.GetMinX (), b.GetMinX ()); var r = (nfloat)Math.Max (a.GetMaxX (), b.GetMaxX ());
			var t = (nfloat)Math.Min (a.GetMinY (), b.GetMinY ()); var btm = (nfloat)Math.Max (a.GetMaxY (), b.GetMaxY ());
			return new CGRect (l, t, r - l, btm - t);
		}
		public CGRect UnionWith (CGRect rect) => Union (this, rect);

		public static bool operator == (CGRect a, CGRect b) => a.x == b.x && a.y == b.y && a.width == b.width && a.height == b.height;
		public static bool operator != (CGRect a, CGRect b) => !(a == b);
		public bool Equals (CGRect other) => this == other;
		public override bool Equals (object obj) => obj is CGRect r && this == r;
		public override int GetHashCode () => x.GetHashCode () ^ y.GetHashCode () ^ width.GetHashCode () ^ height.GetHashCode ();
		public override string ToString () => string.Format ("{{X={0},Y={1},Width={2},Height={3}}}", x, y, width, height);
	}

	public struct CGAffineTransform
	{
		public nfloat xx, yx, xy, yy, x0, y0;
		public CGAffineTransform (nfloat xx, nfloat yx, nfloat xy, nfloat yy, nfloat x0, nfloat y0) { this.xx = xx; this.yx = yx; this.xy = xy; this.yy = yy; this.x0 = x0; this.y0 = y0; }
		public static CGAffineTransform MakeIdentity () => new CGAffineTransform (1, 0, 0, 1, 0, 0);
		public static CGAffineTransform MakeTranslation (nfloat tx, nfloat ty) => new CGAffineTransform (1, 0, 0, 1, tx, ty);
		public static CGAffineTransform MakeScale (nfloat sx, nfloat sy) => new CGAffineTransform (sx, 0, 0, sy, 0, 0);
	}

	/// <summary>Drawing has nowhere to go on this host; the context keeps only its state calls.</summary>
	public class CGContext : IDisposable
	{
		public void SaveState () { }
		public void RestoreState () { }
		public void TranslateCTM (nfloat tx, nfloat ty) { }
		public void ScaleCTM (nfloat sx, nfloat sy) { }
		public void Dispose () { }
	}

	public class CGImage : IDisposable
	{
		public nint Width { get; internal set; }
		public nint Height { get; internal set; }
		public void Dispose () { }
	}

	public class CGColor : IDisposable
	{
		public CGColor (nfloat red, nfloat green, nfloat blue, nfloat alpha) { Components = new [] { red, green, blue, alpha }; }
		public CGColor (nfloat gray, nfloat alpha) { Components = new [] { gray, gray, gray, alpha }; }
		public nfloat [] Components { get; }
		public nfloat Alpha => Components [3];
		public void Dispose () { }
	}
}
