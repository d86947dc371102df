/*
 * Draws a text field cell with an optional icon to the left of the text, an optional background
 * tint, and optional vertical mirroring of the icon. ImageRectForBounds computes the icon frame,
 * and TitleRectForBounds, CellSizeForBounds and DrawInteriorWithFrame all build on it. The text is
 * therefore moved right by the icon width plus IconXOffset on both sides. Copy carries the custom
 * properties over, so copies the cell system makes keep the icon settings.
 */
namespace DorbeVex.ValleLin.Mac
{
	using System;
	using AppKit;
	using CoreGraphics;
	using Foundation;
	
	public class ImageTextCell : NSTextFieldCell
	{
		public ImageTextCell()
		{
		}
		
		public ImageTextCell (string str) : base (str)
		{
		}

		public ImageTextCell (NSImage img) : base (img)
		{
		}

		public ImageTextCell (NSCoder coder) : base (coder)
		{
		}

		public ImageTextCell (NSObjectFlag flag) : base (flag)
		{
		}

		public ImageTextCell (IntPtr ptr) : base (ptr)
		{
		}

		public NSImage Icon { get; set; }
		public NSColor LabelBGColor { get; set; }
		public float IconXOffset { get; set; }
		public float IconYOffset { get; set; }

		public bool FlipIcon { get; set; }

		/// <summary>
		/// The base copy does not carry these managed properties, so they are set on the copy by
		/// hand.
		/// </summary>
		public override NSObject Copy (NSZone zone)
		{
			var ret = (ImageTextCell)base.Copy (zone);
			ret.Icon = Icon;
			ret.LabelBGColor = LabelBGColor;
			ret.IconXOffset = IconXOffset;
			ret.IconYOffset = IconYOffset;
			ret.FlipIcon = FlipIcon;
			return ret;
		}

		public override CGRect ImageRectForBounds (CGRect bounds)
		{
			if (Icon == null || (Icon.Size.Width < 1 || Icon.Size.Height < 1)) {
				return new CGRect ();
			}

			var x = bounds.Location.X + IconXOffset;
			// The icon fills the bounds height minus IconYOffset above and below, and keeps its
			// aspect ratio. For example, bounds (0,0,200,20) with offsets 3 and 2 and a 32×32 icon
			// give h = 16, y = round(0.5·4) = 2 and w = 16, so the icon rect is (3,2,16,16).
			var h = (nfloat)Math.Max (bounds.Size.Height - 2 * IconYOffset, 0);
			var y = bounds.Location.Y + (float)Math.Round (0.5 * (bounds.Size.Height - h));
			var w = (nfloat)Math.Round (h * Icon.Size.Width / Icon.Size.Height);

			// An empty rect means "no icon" to every caller, which test its width instead of
			// checking Icon.
			if (w < 1 || h < 1) {
				return new CGRect ();
			}

			return new CGRect (x, y, w, h);
		}

		public override CGRect TitleRectForBounds (CGRect bounds)
		{
			var iconRect = ImageRectForBounds (bounds);
			// The gap covers the icon plus a margin on each side. In the example above that is
			// 3+16+3 = 22, so the title rect becomes (22,0,178,20).
			var iconWidth = iconRect.Size.Width > 0 ? IconXOffset + iconRect.Size.Width + IconXOffset : 0;

			return new CGRect (bounds.Location.X + iconWidth, bounds.Location.Y, bounds.Size.Width - iconWidth, bounds.Size.Height);
		}

		public override CGSize CellSizeForBounds (CGRect bounds)
		{
			var defaultSize = base.CellSizeForBounds (bounds);
			var iconRect = ImageRectForBounds (bounds);
			if (iconRect.Size.Width < 1 || iconRect.Size.Height < 1) {
				return defaultSize;
			}

			// The width adds the icon and its margins to the base text width. The height comes
			// from the icon alone, 16+2+2 = 20 in the example, and not from the base height.
			return new CGSize (IconXOffset + iconRect.Size.Width + IconXOffset + defaultSize.Width, IconYOffset + iconRect.Height + IconYOffset);
		}

		public override void DrawWithExpansionFrame (CGRect cellFrame, NSView view)
		{
			// This calls the base interior drawing, not the override below, so the expansion frame
			// shows the text without the icon or tint.
			base.DrawInteriorWithFrame(cellFrame, view);
		}

		public override void DrawInteriorWithFrame (CGRect cellFrame, NSView controlView)
		{
			// The text frame starts 1 point lower and is 1 point shorter than the cell frame.
			nfloat textFrameYOffset = 1;
	
			if (LabelBGColor != null)
			{
				// The tint is drawn first, at 20% alpha over the whole cell frame, so the icon and
				// text paint over it.
				LabelBGColor.ColorWithAlphaComponent(0.2f).Set();
				var path = new NSBezierPath();
				path.AppendPathWithRect(cellFrame);
				path.Fill();
			}

			var iconRect = ImageRectForBounds (cellFrame);
			if (Icon != null) {
				if(FlipIcon) {
					// The state is saved only when flipping, so the transform added below is
					// undone in the finally block before the text is drawn.
					NSGraphicsContext.CurrentContext.SaveGraphicsState ();
				}

				try
				{
					if(FlipIcon)
					{
						var affine = new NSAffineTransform();
						// These three steps combine into y → 2·Y + H − y. That mirrors the icon
						// vertically inside the cell frame and swaps its top edge Y with Y+H.
						affine.Translate(0, cellFrame.Location.Y + cellFrame.Size.Height);
						affine.Scale(1, -1);
						affine.Translate(0, -cellFrame.Location.Y);
						affine.Concat();
					}

					Icon.Draw (iconRect, new CGRect (), NSCompositingOperation.SourceOver, 1);
				}
				finally
				{
					if (FlipIcon)
					{
						NSGraphicsContext.CurrentContext.RestoreGraphicsState();
					}
				}
			}

			// Unlike TitleRectForBounds, this offset keeps both IconXOffset margins even when
			// iconRect is empty.
			var offsetX = IconXOffset + iconRect.Size.Width + IconXOffset;
			var x = cellFrame.Location.X + offsetX;
			var w = cellFrame.Size.Width - offsetX;
			var y = cellFrame.Location.Y + textFrameYOffset;
			var h = cellFrame.Size.Height - textFrameYOffset;

			base.DrawInteriorWithFrame(new CGRect (x, y, w, h), controlView);

		}
	}
}
