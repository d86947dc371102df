// Stand-in for the macOS host (Xamarin.Mac): cells hold a control's value and look (title, state,
// object value, font...), as in AppKit, and are read from the control's <...Cell key="cell">.
using System;
using System.Globalization;
using CoreGraphics;
using Foundation;
using MacHost;
using ObjCRuntime;

namespace AppKit
{
	[Register ("NSCell", true)]
	public class NSCell : NSObject, ICopyable
	{
		NSObject objectValue;
		string title = "";

		public NSCell () { }
		public NSCell (string aString) { title = aString ?? ""; objectValue = new NSString (title); }
		public NSCell (NSImage image) { Image = image; }
		public NSCell (NSCoder coder) : base (coder) { }
		public NSCell (NSObjectFlag t) : base (t) { }
		public NSCell (IntPtr handle) : base (handle) { }

		internal override void DecodeNib (NibCoder c)
		{
			base.DecodeNib (c);
			if (c.Attr ("title") is string t)
				Title = t;
			Enabled = c.Bool ("enabled", true);
			Editable = c.Bool ("editable");
			Selectable = c.Bool ("selectable");
			SendsActionOnEndEditing = c.Bool ("sendsActionOnEndEditing");
			State = c.Attr ("state") == "on" ? NSCellStateValue.On : c.Attr ("state") == "mixed" ? NSCellStateValue.Mixed : NSCellStateValue.Off;
			if (c.Attr ("tag") is string tag && long.TryParse (tag, out var tg))
				Tag = (nint)tg;
			if (c.Attr ("image") is string img)
				Image = NSImage.ImageNamed (img);
			if (c.Attr ("alignment") is string al && Enum.TryParse<NSTextAlignment> (al, true, out var a))
				Alignment = a;
			if (c.Attr ("lineBreakMode") is string lb && Enum.TryParse<NSLineBreakMode> (lb, true, out var l))
				LineBreakMode = l;
			if (c.Attr ("controlSize") is string cs && Enum.TryParse<NSControlSize> (cs, true, out var size))
				ControlSize = size;
			Bordered = c.Bool ("bordered");
			Bezeled = c.Attr ("borderStyle") == "bezel" || c.Bool ("bezeled");
			if (c.Object ("formatter") is NSFormatter f)
				Formatter = f;
		}

		public virtual string Title {
			get => title;
			set {
				title = value ?? "";
				objectValue = new NSString (title);
			}
		}

		public virtual NSObject ObjectValue {
			get => objectValue;
			set {
				objectValue = value;
				title = value is NSString || value is NSAttributedString ? value.ToString () : title;
			}
		}

		public virtual string StringValue {
			get {
				if (objectValue == null)
					return "";
				if (Formatter != null)
					return Formatter.StringFor (objectValue) ?? "";
				return objectValue is NSAttributedString a ? a.Value : objectValue.ToString ();
			}
			set => ObjectValue = new NSString (value ?? throw new ArgumentNullException (nameof (value)));
		}

		public virtual NSAttributedString AttributedStringValue {
			get => objectValue as NSAttributedString ?? new NSAttributedString (StringValue);
			set => ObjectValue = value;
		}

		public virtual NSAttributedString AttributedTitle {
			get => new NSAttributedString (Title);
			set => Title = value?.Value;
		}

		public virtual int IntValue {
			get => objectValue is NSNumber n ? n.Int32Value : int.TryParse (LeadingNumber (StringValue), NumberStyles.Integer, CultureInfo.InvariantCulture, out var i) ? i : (int)DoubleValue;
			set => ObjectValue = new NSNumber (value);
		}

		public virtual nint IntegerValue { get => IntValue; set => IntValue = (int)value; }

		public virtual double DoubleValue {
			get => objectValue is NSNumber n ? n.DoubleValue : double.TryParse (LeadingNumber (StringValue), NumberStyles.Float, CultureInfo.InvariantCulture, out var d) ? d : 0;
			set => ObjectValue = new NSNumber (value);
		}

		public virtual float FloatValue { get => (float)DoubleValue; set => DoubleValue = value; }

		static string LeadingNumber (string s)
		{
			s = (s ?? "").Trim ();
			int i = 0;
			if (i < s.Length && (s [i] == '-' || s [i] == '+')) i++;
			while (i < s.Length && (char.IsDigit (s [i]) || s [i] == '.')) i++;
			return s.Substring (0, i);
		}

		public virtual NSCellStateValue State { get; set; }
		public virtual bool Enabled { get; set; } = true;
		public virtual bool Editable { get; set; }
		public virtual bool Selectable { get; set; }
		public virtual bool Bordered { get; set; }
		public virtual bool Bezeled { get; set; }
		public virtual bool Highlighted { get; set; }
		public virtual bool Scrollable { get; set; }
		public virtual bool Wraps { get; set; }
		public virtual bool TruncatesLastVisibleLine { get; set; }
		public virtual bool UsesSingleLineMode { get; set; }
		public virtual bool SendsActionOnEndEditing { get; set; }
		public virtual bool Continuous { get; set; }
		public virtual bool AllowsMixedState { get; set; }
		public virtual NSFont Font { get; set; } = NSFont.SystemFontOfSize (NSFont.SystemFontSize);
		public virtual NSTextAlignment Alignment { get; set; } = NSTextAlignment.Natural;
		public virtual NSLineBreakMode LineBreakMode { get; set; } = NSLineBreakMode.ByWordWrapping;
		public virtual NSControlSize ControlSize { get; set; }
		public virtual NSImage Image { get; set; }
		public virtual nint Tag { get; set; }
		public virtual NSFormatter Formatter { get; set; }
		public virtual NSView ControlView { get; set; }
		public virtual NSObject RepresentedObject { get; set; }
		public virtual NSMenu Menu { get; set; }
		public virtual string KeyEquivalent { get; set; } = "";
		public virtual NSFocusRingType FocusRingType { get; set; }
		public virtual NSWritingDirection BaseWritingDirection { get; set; } = NSWritingDirection.Natural;
		public virtual NSObject Target { get; set; }
		public virtual Selector Action { get; set; }
		public virtual NSBackgroundStyle BackgroundStyle { get; set; }

		public virtual CGSize CellSize => NSStringDrawing_NSString.Measure (StringValue) is var s ? new CGSize (s.Width + 4, Math.Max (16, (double)s.Height)) : CGSize.Empty;
		public virtual CGSize CellSizeForBounds (CGRect bounds) => CellSize;
		public virtual CGRect TitleRectForBounds (CGRect theRect) => theRect;
		public virtual CGRect ImageRectForBounds (CGRect theRect) => Image == null ? CGRect.Empty : new CGRect (theRect.Location, Image.Size);
		public virtual CGRect DrawingRectForBounds (CGRect theRect) => theRect;
		public virtual void DrawWithFrame (CGRect cellFrame, NSView inView) => DrawInteriorWithFrame (cellFrame, inView);
		public virtual void DrawInteriorWithFrame (CGRect cellFrame, NSView inView) { }
		public virtual void DrawWithExpansionFrame (CGRect cellFrame, NSView inView) => DrawWithFrame (cellFrame, inView);
		public virtual CGRect ExpansionFrame (CGRect cellFrame, NSView view) => CGRect.Empty;
		public virtual void Highlight (bool flag, CGRect withFrame, NSView inView) => Highlighted = flag;
		public virtual void SetNextState () => State = State == NSCellStateValue.On ? NSCellStateValue.Off : NSCellStateValue.On;
		public virtual void PerformClick (NSObject sender) => (ControlView as NSControl)?.PerformClick (sender);

		/// <summary>A copy of the cell with the same settings (NSCopying).</summary>
		public virtual NSObject Copy (NSZone zone) => (NSObject)MemberwiseClone ();
		public NSObject CopyObject () => Copy (null);
		public override NSObject Copy () => Copy (null);
	}

	public enum NSBackgroundStyle : long { Normal = 0, Emphasized = 1, Raised = 2, Lowered = 3, Light = Normal, Dark = Emphasized }

	[Register ("NSActionCell", true)]
	public class NSActionCell : NSCell
	{
		public NSActionCell () { }
		public NSActionCell (string aString) : base (aString) { }
		public NSActionCell (NSImage image) : base (image) { }
		public NSActionCell (NSCoder coder) : base (coder) { }
		public NSActionCell (NSObjectFlag t) : base (t) { }
		public NSActionCell (IntPtr handle) : base (handle) { }
	}

	[Register ("NSTextFieldCell", true)]
	public class NSTextFieldCell : NSActionCell
	{
		public NSTextFieldCell () { }
		public NSTextFieldCell (string aString) : base (aString) { }
		public NSTextFieldCell (NSImage image) : base (image) { }
		public NSTextFieldCell (NSCoder coder) : base (coder) { }
		public NSTextFieldCell (NSObjectFlag t) : base (t) { }
		public NSTextFieldCell (IntPtr handle) : base (handle) { }

		internal override void DecodeNib (NibCoder c)
		{
			base.DecodeNib (c);
			PlaceholderString = c.Attr ("placeholderString");
			DrawsBackground = c.Bool ("drawsBackground");
		}

		public virtual NSColor TextColor { get; set; } = NSColor.ControlText;
		public virtual NSColor BackgroundColor { get; set; } = NSColor.TextBackground;
		public virtual bool DrawsBackground { get; set; }
		public virtual string PlaceholderString { get; set; }
		public virtual NSAttributedString PlaceholderAttributedString { get; set; }
		public virtual NSTextFieldBezelStyle BezelStyle { get; set; }
		public virtual string [] AllowedInputSourceLocales { get; set; }
	}

	[Register ("NSSecureTextFieldCell", true)]
	public class NSSecureTextFieldCell : NSTextFieldCell
	{
		public NSSecureTextFieldCell () { }
		public NSSecureTextFieldCell (NSCoder coder) : base (coder) { }
		public NSSecureTextFieldCell (IntPtr handle) : base (handle) { }
		public bool EchosBullets { get; set; } = true;
	}

	[Register ("NSSearchFieldCell", true)]
	public class NSSearchFieldCell : NSTextFieldCell
	{
		public NSSearchFieldCell () { }
		public NSSearchFieldCell (NSCoder coder) : base (coder) { }
		public NSSearchFieldCell (IntPtr handle) : base (handle) { }
		public bool SendsSearchStringImmediately { get; set; }
		public bool SendsWholeSearchString { get; set; }
		internal override void DecodeNib (NibCoder c)
		{
			base.DecodeNib (c);
			SendsSearchStringImmediately = c.Bool ("sendsSearchStringImmediately");
			SendsWholeSearchString = c.Bool ("sendsWholeSearchString");
		}
	}

	[Register ("NSTableHeaderCell", true)]
	public class NSTableHeaderCell : NSTextFieldCell
	{
		public NSTableHeaderCell () { }
		public NSTableHeaderCell (string aString) : base (aString) { }
		public NSTableHeaderCell (NSCoder coder) : base (coder) { }
		public NSTableHeaderCell (IntPtr handle) : base (handle) { }
	}

	[Register ("NSBrowserCell", true)]
	public class NSBrowserCell : NSCell
	{
		public NSBrowserCell () { }
		public NSBrowserCell (string aString) : base (aString) { }
		public NSBrowserCell (NSCoder coder) : base (coder) { }
		public NSBrowserCell (IntPtr handle) : base (handle) { }
		public bool Leaf { get; set; }
		public bool Loaded { get; set; }
	}

	[Register ("NSImageCell", true)]
	public class NSImageCell : NSCell
	{
		public NSImageCell () { }
		public NSImageCell (NSImage image) : base (image) { }
		public NSImageCell (NSCoder coder) : base (coder) { }
		public NSImageCell (IntPtr handle) : base (handle) { }
		public NSImageScaling ImageScaling { get; set; }
		public NSImageAlignment ImageAlignment { get; set; }
		public NSImageFrameStyle ImageFrameStyle { get; set; }
	}

	[Register ("NSButtonCell", true)]
	public class NSButtonCell : NSActionCell
	{
		public NSButtonCell () { }
		public NSButtonCell (string aString) : base (aString) { }
		public NSButtonCell (NSImage image) : base (image) { }
		public NSButtonCell (NSCoder coder) : base (coder) { }
		public NSButtonCell (NSObjectFlag t) : base (t) { }
		public NSButtonCell (IntPtr handle) : base (handle) { }

		internal string xibType;
		internal bool toggles;

		internal override void DecodeNib (NibCoder c)
		{
			base.DecodeNib (c);
			xibType = c.Attr ("type") ?? "push";
			AlternateTitle = c.Attr ("alternateTitle") ?? "";
			if (c.Attr ("keyEquivalent") is string k)
				KeyEquivalent = k;
			if (c.Attr ("bezelStyle") is string b && Enum.TryParse<NSBezelStyle> (b, true, out var bs))
				BezelStyle = bs;
			var behavior = c.Child ("behavior");
			toggles = xibType == "check" || xibType == "radio" || xibType == "disclosureTriangle" || xibType == "toggle" || xibType == "onOff" || xibType == "pushOnPushOff"
				|| (behavior != null && (behavior.GetAttribute ("changeContents") == "YES" || behavior.GetAttribute ("changeBackground") == "YES" || behavior.GetAttribute ("changeGray") == "YES"));
			AllowsMixedState = c.Bool ("allowsMixedState");
		}

		internal string KindName {
			get {
				switch (xibType) {
				case "check": return "checkbox";
				case "radio": return "radio button";
				case "disclosureTriangle": return "disclosure";
				default: return BezelStyle == NSBezelStyle.Disclosure || BezelStyle == NSBezelStyle.RoundedDisclosure ? "disclosure" : toggles ? "toggle button" : "button";
				}
			}
		}

		public void SetButtonType (NSButtonType aType)
		{
			switch (aType) {
			case NSButtonType.Switch: xibType = "check"; toggles = true; break;
			case NSButtonType.Radio: xibType = "radio"; toggles = true; break;
			case NSButtonType.PushOnPushOff: case NSButtonType.Toggle: case NSButtonType.OnOff: xibType = "toggle"; toggles = true; break;
			default: xibType = "push"; toggles = false; break;
			}
		}

		public string AlternateTitle { get; set; } = "";
		public NSImage AlternateImage { get; set; }
		public NSBezelStyle BezelStyle { get; set; } = NSBezelStyle.Rounded;
		public NSCellImagePosition ImagePosition { get; set; }
		public NSColor BackgroundColor { get; set; }
		public bool ShowsBorderOnlyWhileMouseInside { get; set; }
		public override int IntValue { get => (int)State; set => State = (NSCellStateValue)value; }
		public override NSObject ObjectValue { get => new NSNumber ((int)State); set => State = value is NSNumber n ? (NSCellStateValue)n.Int32Value : State; }
		public override string StringValue { get => ((int)State).ToString (); set => State = (NSCellStateValue)(int.TryParse (value, out var i) ? i : 0); }
	}

	[Register ("NSMenuItemCell", true)]
	public class NSMenuItemCell : NSButtonCell
	{
		public NSMenuItemCell () { }
		public NSMenuItemCell (NSCoder coder) : base (coder) { }
		public NSMenuItem MenuItem { get; set; }
	}

	[Register ("NSPopUpButtonCell", true)]
	public class NSPopUpButtonCell : NSMenuItemCell
	{
		public NSPopUpButtonCell () { }
		public NSPopUpButtonCell (NSCoder coder) : base (coder) { }
		public NSPopUpButtonCell (IntPtr handle) { }

		internal NSMenu decodedMenu;
		internal string selectedItemId;
		internal bool pullsDown;

		internal override void DecodeNib (NibCoder c)
		{
			base.DecodeNib (c);
			decodedMenu = c.Object ("menu") as NSMenu;
			selectedItemId = c.Attr ("selectedItem");
			pullsDown = c.Bool ("pullsDown");
		}

		NSPopUpButton Popup => ControlView as NSPopUpButton;
		public override string Title { get => Popup?.TitleOfSelectedItem ?? base.Title; set { if (Popup != null) Popup.SelectItem (value); else base.Title = value; } }
		public override NSObject ObjectValue { get => new NSNumber ((long)(Popup?.IndexOfSelectedItem ?? -1)); set { if (Popup != null && value is NSNumber n) Popup.SelectItem (n.NIntValue); } }
		public override string StringValue { get => Title; set => Title = value; }
		public override int IntValue { get => (int)(Popup?.IndexOfSelectedItem ?? -1); set => Popup?.SelectItem (value); }
		public override NSMenu Menu { get => Popup?.Menu ?? decodedMenu; set { if (Popup != null) Popup.Menu = value; else decodedMenu = value; } }
		public NSMenuItem SelectedItem => Popup?.SelectedItem;
		public nint SelectedItemIndex => Popup?.IndexOfSelectedItem ?? -1;
	}

	[Register ("NSComboBoxCell", true)]
	public class NSComboBoxCell : NSTextFieldCell
	{
		public NSComboBoxCell () { }
		public NSComboBoxCell (NSCoder coder) : base (coder) { }
		public NSComboBoxCell (IntPtr handle) : base (handle) { }
		internal System.Collections.Generic.List<string> decodedValues = new System.Collections.Generic.List<string> ();
		internal override void DecodeNib (NibCoder c)
		{
			base.DecodeNib (c);
			foreach (var e in c.ValueElements ("objectValues"))
				decodedValues.Add (e.InnerText);
			UsesDataSource = c.Bool ("usesDataSource");
			Completes = c.Bool ("completes");
		}
		public bool UsesDataSource { get; set; }
		public bool Completes { get; set; }
	}

	[Register ("NSSliderCell", true)]
	public class NSSliderCell : NSActionCell
	{
		public NSSliderCell () { }
		public NSSliderCell (string aString) : base (aString) { }
		public NSSliderCell (NSImage image) : base (image) { }
		public NSSliderCell (NSCoder coder) : base (coder) { }
		public NSSliderCell (NSObjectFlag t) : base (t) { }
		public NSSliderCell (IntPtr handle) : base (handle) { }

		internal override void DecodeNib (NibCoder c)
		{
			base.DecodeNib (c);
			MinValue = c.Double ("minValue") ?? 0;
			MaxValue = c.Double ("maxValue") ?? 1;
			DoubleValue = c.Double ("doubleValue") ?? 0;
		}

		public virtual double MinValue { get; set; } = 0;
		public virtual double MaxValue { get; set; } = 1;
		public virtual double AltIncrementValue { get; set; }
		public virtual nfloat KnobThickness { get; set; } = 2;
		public virtual bool IsVertical { get; set; }
		public virtual nint TickMarksCount { get; set; }
		public virtual void DrawKnob (CGRect knobRect) { }
		public virtual void DrawKnob () { }
		public virtual void DrawBar (CGRect aRect, bool flipped) { }
		public virtual CGRect KnobRectFlipped (bool flipped) => CGRect.Empty;
		public virtual CGRect BarRectFlipped (bool flipped) => CGRect.Empty;
		public override NSObject Copy (NSZone zone) => base.Copy (zone);
	}

	[Register ("NSStepperCell", true)]
	public class NSStepperCell : NSActionCell
	{
		public NSStepperCell () { }
		public NSStepperCell (NSCoder coder) : base (coder) { }
		public NSStepperCell (IntPtr handle) : base (handle) { }
		internal override void DecodeNib (NibCoder c)
		{
			base.DecodeNib (c);
			MinValue = c.Double ("minValue") ?? 0;
			MaxValue = c.Double ("maxValue") ?? 59;
			Increment = c.Double ("increment") ?? 1;
			ValueWraps = c.Bool ("valueWraps");
			DoubleValue = c.Double ("doubleValue") ?? c.Double ("intValue") ?? 0;
		}
		public double MinValue { get; set; }
		public double MaxValue { get; set; } = 59;
		public double Increment { get; set; } = 1;
		public bool ValueWraps { get; set; }
		public bool Autorepeat { get; set; } = true;
	}

	[Register ("NSDatePickerCell", true)]
	public class NSDatePickerCell : NSActionCell
	{
		public NSDatePickerCell () { }
		public NSDatePickerCell (NSCoder coder) : base (coder) { }
		public NSDatePickerCell (IntPtr handle) : base (handle) { }
		internal NSDate decodedDate, decodedMin, decodedMax;
		internal override void DecodeNib (NibCoder c)
		{
			base.DecodeNib (c);
			decodedDate = c.Date ("date");
			decodedMin = c.Date ("minDate");
			decodedMax = c.Date ("maxDate");
			if (c.Attr ("datePickerStyle") is string st)
				StyleName = st;
			var elements = c.Child ("datePickerElements");
			if (elements != null) {
				NSDatePickerElementFlags f = 0;
				if (elements.GetAttribute ("year") == "YES" || elements.GetAttribute ("month") == "YES" || elements.GetAttribute ("day") == "YES") f |= NSDatePickerElementFlags.YearMonthDate;
				if (elements.GetAttribute ("hour") == "YES" || elements.GetAttribute ("minute") == "YES") f |= NSDatePickerElementFlags.HourMinute;
				if (elements.GetAttribute ("second") == "YES") f |= NSDatePickerElementFlags.HourMinuteSecond;
				Elements = f;
			}
		}
		internal string StyleName;
		internal NSDatePickerElementFlags? Elements;
	}

	[Register ("NSSegmentedCell", true)]
	public class NSSegmentedCell : NSActionCell
	{
		public NSSegmentedCell () { }
		public NSSegmentedCell (NSCoder coder) : base (coder) { }
		public NSSegmentedCell (IntPtr handle) : base (handle) { }

		internal System.Collections.Generic.List<NSSegmentedControl.Segment> decoded = new System.Collections.Generic.List<NSSegmentedControl.Segment> ();

		internal override void DecodeNib (NibCoder c)
		{
			base.DecodeNib (c);
			var tm = c.Attr ("trackingMode");
			TrackingMode = tm == "selectAny" ? NSSegmentSwitchTracking.SelectAny : tm == "momentary" ? NSSegmentSwitchTracking.Momentary : tm == "momentaryAccelerator" ? NSSegmentSwitchTracking.MomentaryAccelerator : NSSegmentSwitchTracking.SelectOne;
			foreach (var e in c.ValueElements ("segments")) {
				decoded.Add (new NSSegmentedControl.Segment {
					Label = e.GetAttribute ("label"),
					Image = e.HasAttribute ("image") ? NSImage.ImageNamed (e.GetAttribute ("image")) : null,
					ToolTip = e.GetAttribute ("toolTip"),
					Selected = e.GetAttribute ("selected") == "YES",
					Enabled = e.GetAttribute ("enabled") != "NO",
					Tag = long.TryParse (e.GetAttribute ("tag"), out var t) ? (nint)t : 0,
				});
			}
		}

		public NSSegmentSwitchTracking TrackingMode { get; set; }
	}
}
