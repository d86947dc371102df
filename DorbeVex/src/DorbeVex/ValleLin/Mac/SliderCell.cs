/*
 * Draws a custom slider as a rounded bar with optional empty, fill and stroke colours, an optional
 * knob image, and an optional info string in the bar's bottom band. DrawWithFrame draws the bar
 * first, then the knob when enabled, then the info string. Bar fill width and knob position both
 * come from KnobRelPos, the value's fraction of the range. Copy carries the custom properties onto
 * copies.
 */
using System;

using Foundation;
using AppKit;
using CoreGraphics;

namespace DorbeVex.ValleLin.Mac
{
	public class SliderCell : NSSliderCell
	{
		#region Constructors

		public SliderCell(string str) : base(str)
		{
		}

		public SliderCell(NSImage img) : base(img)
		{
		}

		public SliderCell()
		{
		}

		public SliderCell(NSCoder coder) : base(coder)
		{
		}

		public SliderCell(NSObjectFlag flag) : base(flag)
		{
		}

		public SliderCell(IntPtr handle) : base(handle)
		{
		}

		#endregion

		public CGSize KnobSize{ get; set; }
		public NSImage KnobImage{ get; set; }
		public float LeftBarInset{ get; set; }
		public float RightBarInset{ get; set; }
		public float TopBarInset{ get; set; }
		public float BottomBarInset{ get; set; }
		public NSColor StrokeColor{ get; set; }
		public NSColor FillColor{ get; set; }
		public NSColor EmptyColor{ get; set; }
		public NSString InfoString{ get; set; }

		public override NSObject Copy(NSZone zone)
		{
			var ret = (SliderCell)base.Copy(zone);
			ret.KnobSize = KnobSize;
			ret.KnobImage = KnobImage;
			ret.LeftBarInset = LeftBarInset;
			ret.RightBarInset = RightBarInset;
			ret.TopBarInset = TopBarInset;
			ret.BottomBarInset = BottomBarInset;
			ret.StrokeColor = StrokeColor;
			ret.FillColor = FillColor;
			ret.EmptyColor = EmptyColor;
			ret.InfoString = InfoString;
			return ret;
		}


		/// <summary>
		/// This maps the value into the range's fraction: min 0, max 10 and value 2.5 give 0.25.
		/// Ranges narrower than 0.001 give 0, so there is no division by a near-zero width.
		/// </summary>
		double KnobRelPos
		{
			get
			{
				var min = MinValue;
				var max = MaxValue;
				if (max - min < 0.001)
					return 0;
				return (DoubleValue - min) / (max - min);
			}
		}

		public override void DrawKnob(CGRect knobRect)
		{
			// A disabled slider shows no knob, and a set KnobImage replaces the standard knob
			// entirely.
			if (!Enabled) return;
			if (KnobImage != null)
			{
				KnobImage.DrawInRect(knobRect, new CGRect(), NSCompositingOperation.SourceOver, 1);
				return;
			}

			base.DrawKnob(knobRect);
		}

		CGRect KnobFrameWithCellFrame(CGRect cellFrame)
		{
			var relpos = KnobRelPos;
			// The knob travels over the cell width minus its own width. With x 0, width 100, a
			// knob 20 wide and relpos 0.25, x = round(0.25·80) = 20, and y centres it vertically.
			var x = (float)Math.Round(
				         cellFrame.Location.X + relpos * (cellFrame.Size.Width - KnobSize.Width));
			var y = (float)Math.Round(cellFrame.Location.Y + 0.5 * (cellFrame.Size.Height - KnobSize.Height));
			return new CGRect(x, y, KnobSize.Width, KnobSize.Height);
		}

		void DrawInfoString(CGRect cellFrame, NSView controlView)
		{
			if (InfoString == null) return;
			var dict = new NSMutableDictionary();
			// Highlighted text is drawn white; otherwise StrokeColor is used if set, else the
			// default colour.
			if (Highlighted)
				dict.SetValueForKey(NSColor.White, new NSString("NSColor"));
			else if (StrokeColor != null)
				dict.SetValueForKey(StrokeColor, new NSString("NSColor"));
			var style = new NSMutableParagraphStyle();
			style.Alignment = NSTextAlignment.Center;
			dict.SetValueForKey(style, new NSString("NSParagraphStyle"));
			dict.SetValueForKey(Font, new NSString("NSFont"));
			nfloat y = cellFrame.Location.Y;
			// The info band is BottomBarInset high. It sits at the frame's low Y, or at the far
			// edge when the view is flipped.
			nfloat infoBandHeight = BottomBarInset;
			if (controlView.IsFlipped)
				y = cellFrame.Location.Y + cellFrame.Size.Height - infoBandHeight;
			var infoSize = InfoString.StringSize(dict);
			// This centres the string's height inside the band.
			var infoYOffset = (float)Math.Round(0.5f * (infoBandHeight - infoSize.Height));
			var infoFrame = new CGRect(cellFrame.Location.X, y + infoYOffset, cellFrame.Size.Width, infoSize.Height);
			InfoString.DrawString(infoFrame, dict);
		}

		CGRect BarFrameWithCellFrame(CGRect cellFrame, bool flipped)
		{
			// The bar is inset by the four insets plus 1 extra point at each horizontal end. The
			// flipped flag picks which vertical inset is the offset from the frame origin.
			return new CGRect(
				cellFrame.Location.X + LeftBarInset + 1,
				cellFrame.Location.Y + (flipped ? TopBarInset : BottomBarInset),
				cellFrame.Size.Width - LeftBarInset - RightBarInset - 2,
				cellFrame.Size.Height - TopBarInset - BottomBarInset);
		}

		NSBezierPath BezierPathWithBarFrame(CGRect barFrame)
		{
			var path = new NSBezierPath();
			// Bars under 2 points high yield an empty path, so nothing is filled or stroked.
			if (barFrame.Size.Height < 2) return path;
			var x1 = barFrame.Location.X;
			var y1 = barFrame.Location.Y;
			var w = barFrame.Size.Width;
			var h = barFrame.Size.Height;
			var r = 0.5f * h;
			// Width is raised to at least the diameter, so the end caps don't cross when the fill is
			// very short.
			if (w < 2 * r)
				w = 2 * r;
			// The path runs from the top of the left cap, around a left half-circle, along the
			// bottom edge, and around a right half-circle, then closes along the top into a
			// capsule.
			path.MoveTo(new CGPoint(x1 + r, y1 + h));
			path.AppendPathWithArc(new CGPoint(x1 + r, y1 + r), r, 90, 270, false);
			path.LineTo(new CGPoint(x1 + w - r, y1));
			path.AppendPathWithArc(new CGPoint(x1 + w - r, y1 + r), r, 270, 90, false);
			path.ClosePath();
			return path;
		}

		public override void DrawBar(CGRect cellFrame, bool flipped)
		{
			var barFrame = BarFrameWithCellFrame(cellFrame, flipped);
			// The fill shares the bar's origin, and its width is the bar width scaled by
			// KnobRelPos. Because of the minimum width in BezierPathWithBarFrame, even 0 shows a
			// circle at the left end.
			var fillFrame = new CGRect(barFrame.Location.X, barFrame.Location.Y, (float)KnobRelPos * barFrame.Size.Width, barFrame.Size.Height);
			var barPath = BezierPathWithBarFrame(barFrame);
			NSGraphicsContext.CurrentContext.SaveGraphicsState();
			try {
			// Clipping to the bar keeps the fill inside its rounded ends. The saved state is
			// restored afterwards to remove the clip.
			barPath.AddClip();
			if (EmptyColor != null)
			{
				EmptyColor.SetFill();
				barPath.Fill();
			}
			if (FillColor != null)
			{
				var fillPath = BezierPathWithBarFrame(fillFrame);
				FillColor.SetFill();
				fillPath.Fill();
			}
			if (StrokeColor != null)
			{
				StrokeColor.SetStroke();
				barPath.Stroke();
				}
			} finally {
				NSGraphicsContext.CurrentContext.RestoreGraphicsState();
			}
		}

		public override void DrawWithFrame(CGRect cellFrame, NSView controlView)
		{
			// An unset or sub-1 knob size defaults to a square of the cell height. It is stored
			// back, so later draws reuse it.
			if (KnobSize.Width < 1 || KnobSize.Height < 1)
				KnobSize = new CGSize(cellFrame.Size.Height, cellFrame.Size.Height);
			DrawBar(cellFrame, controlView.IsFlipped);
			if(Enabled) {
				DrawKnob(KnobFrameWithCellFrame(cellFrame));
			}
			DrawInfoString(cellFrame, controlView);
		}
	}
}
