// Stand-in for the macOS host (Xamarin.Mac): points, sizes and rectangles.
using System;

namespace CoreGraphics
{
	public struct CGPoint
	{
		public nfloat X, Y;
		public static readonly CGPoint Empty;
		public CGPoint(nfloat x, nfloat y) { X = x; Y = y; }
		public CGPoint(double x, double y) { X = (nfloat)x; Y = (nfloat)y; }
		public override string ToString() => $"{{X={X}, Y={Y}}}";
	}

	public struct CGSize
	{
		public nfloat Width, Height;
		public static readonly CGSize Empty;
		public CGSize(nfloat width, nfloat height) { Width = width; Height = height; }
		public CGSize(double width, double height) { Width = (nfloat)width; Height = (nfloat)height; }
	}

	public struct CGRect
	{
		public static readonly CGRect Empty;
		public CGRect(nfloat x, nfloat y, nfloat width, nfloat height) { X = x; Y = y; Width = width; Height = height; }
		public CGRect(double x, double y, double width, double height) : this((nfloat)x, (nfloat)y, (nfloat)width, (nfloat)height) { }
		public CGRect(CGPoint location, CGSize size) : this(location.X, location.Y, size.Width, size.Height) { }
		public nfloat X { get; set; }
		public nfloat Y { get; set; }
		public nfloat Width { get; set; }
		public nfloat Height { get; set; }
		public CGPoint Location { get => new CGPoint(X, Y); set { X = value.X; Y = value.Y; } }
		public CGSize Size { get => new CGSize(Width, Height); set { Width = value.Width; Height = value.Height; } }
		/// <summary>
		/// A negative width or height is not standardized here, so such a rect contains no point;
		/// CoreGraphics standardizes the rect first.
		/// </summary>
		public bool Contains(CGPoint p) => p.X >= X && p.X < X + Width && p.Y >= Y && p.Y < Y + Height;
		public bool IntersectsWith(CGRect r) => r.X < X + Width && X < r.X + r.Width && r.Y < Y + Height && Y < r.Y + r.Height;
		public override string ToString() => $"{{X={X},Y={Y},Width={Width},Height={Height}}}";
	}
}
