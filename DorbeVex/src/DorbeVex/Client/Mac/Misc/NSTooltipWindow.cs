using System;
using AppKit;
using CoreGraphics;
using Foundation;

namespace DorbeVex.Client.Mac.Misc
{
	/// <summary>
	/// A small borderless window that shows a help text beside a point of another window, as a
	/// child of it; it goes away when it stops being the key window (the user clicks elsewhere).
	/// </summary>
	public class NSTooltipWindow : NSWindow
	{
		public enum Style
		{
			Tooltip
		}

		public enum Position
		{
			Right,
			Left,
			Above,
			Below
		}

		const float Width = 280;
		const float Height = 90;

		NSTooltipWindow (CGRect frame)
			: base (frame, NSWindowStyle.Borderless, NSBackingStore.Buffered, false)
		{
		}

		/// <summary>
		/// A tooltip with text beside point (in parent's coordinates), at offset from it on the
		/// given side.
		/// </summary>
		public static NSTooltipWindow GetInstance (string text, Style style, CGPoint point, NSWindow parent, Position position, nfloat offset)
		{
			var anchor = parent.ConvertRectToScreen (new CGRect (point, CGSize.Empty)).Location;
			nfloat x = anchor.X, y = anchor.Y - Height / 2;
			switch (position) {
			case Position.Right: x = anchor.X + offset; break;
			case Position.Left: x = anchor.X - offset - Width; break;
			case Position.Above: x = anchor.X - Width / 2; y = anchor.Y + offset; break;
			case Position.Below: x = anchor.X - Width / 2; y = anchor.Y - offset - Height; break;
			}

			var window = new NSTooltipWindow (new CGRect (x, y, Width, Height));
			var label = new NSTextField (new CGRect (8, 8, Width - 16, Height - 16)) {
				StringValue = text ?? string.Empty,
				Editable = false,
				Selectable = false,
				Bordered = false,
				DrawsBackground = false
			};
			window.ContentView.AddSubview (label);
			return window;
		}

		public override bool CanBecomeKeyWindow => true;

		public override void ResignKeyWindow ()
		{
			base.ResignKeyWindow ();
			ParentWindow?.RemoveChildWindow (this);
			OrderOut (this);
		}
	}
}
