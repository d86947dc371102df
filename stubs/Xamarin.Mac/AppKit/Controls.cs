// Stand-in for the macOS host (Xamarin.Mac): controls. A control keeps its value in its cell and
// sends its action to its target, or along the responder chain when the target is nil; text fields
// tell their delegate about typed text. The host's typed user actions drive them (Host/Driver.cs).
using System;
using System.Collections.Generic;
using System.Linq;
using CoreGraphics;
using Foundation;
using MacHost;
using ObjCRuntime;

namespace AppKit
{
	public class NSControl : NSView
	{
		NSCell cell;
		public NSControl() { }
		public NSControl(CGRect frame) : base(frame) { }
		public NSControl(NSCoder coder) : base(coder) { }
		public NSControl(IntPtr handle) : base(handle) { }
		public NSControl(NSObjectFlag t) : base(t) { }

		internal override void DecodeNib(NibCoder c)
		{
			base.DecodeNib(c);
			if (c.Object("cell") is NSCell decoded) Cell = decoded;
			if (c.Attr("enabled") == "NO") Enabled = false;
			if (long.TryParse(c.Attr("tag"), out var tag)) Tag = (nint)tag; else Tag = Cell.Tag;
		}

		internal virtual NSCell NewCell() => new NSActionCell();
		public NSCell Cell { get => cell ?? (Cell = NewCell()); set { cell = value; if (value != null) value.ControlView = this; } }
		public NSCell SelectedCell => Cell;
		public virtual string StringValue { get => Cell.StringValue; set => Cell.StringValue = value; }
		public virtual NSObject ObjectValue { get => Cell.ObjectValue; set => Cell.ObjectValue = value; }
		public virtual NSAttributedString AttributedStringValue { get => Cell.AttributedStringValue; set => Cell.AttributedStringValue = value; }
		public virtual int IntValue { get => Cell.IntValue; set => Cell.IntValue = value; }
		public virtual double DoubleValue { get => Cell.DoubleValue; set => Cell.DoubleValue = value; }
		public virtual bool Enabled { get => Cell.Enabled; set => Cell.Enabled = value; }
		public NSFont Font { get => Cell.Font; set => Cell.Font = value; }
		public NSFormatter Formatter { get; set; }
		public nint Tag { get; set; }
		public NSObject Target { get; set; }
		public Selector Action { get; set; }
		public event EventHandler Activated;

		// Xamarin.Mac's Activated event takes the place of the target/action pair.
		public bool SendAction(Selector action, NSObject target)
		{
			if (Activated != null) { Activated(this, EventArgs.Empty); return true; }
			return NSApplication.SharedApplication.SendAction(action, target, this);
		}

		public virtual void PerformClick(NSObject sender) { if (Enabled) SendAction(Action, Target); }
		[Export("takeIntValueFrom:")] public void TakeIntValueFrom(NSObject sender) => IntValue = ((NSControl)sender).IntValue;
	}

	public class NSTextField : NSControl
	{
		public NSTextField() { }
		public NSTextField(CGRect frame) : base(frame) { }
		public NSTextField(NSCoder coder) : base(coder) { }
		public NSTextField(IntPtr handle) : base(handle) { }
		internal override NSCell NewCell() => new NSTextFieldCell();
		internal override void DecodeNib(NibCoder c) { base.DecodeNib(c); Formatter = c.In(c.Child("cell")).Object("formatter") as NSFormatter ?? Formatter; }
		public new NSTextFieldCell Cell { get => base.Cell as NSTextFieldCell ?? new NSTextFieldCell(); set => base.Cell = value; }
		public bool Editable { get => base.Cell.Editable; set => base.Cell.Editable = value; }
		public bool Selectable { get => base.Cell.Selectable; set => base.Cell.Selectable = value; }
		public bool Bordered { get; set; }
		public bool DrawsBackground { get; set; }
		public bool AllowsEditingTextAttributes { get; set; }
		public NSColor TextColor { get; set; }
		public NSColor BackgroundColor { get; set; }
		public string PlaceholderString { get => base.Cell.PlaceholderString; set => base.Cell.PlaceholderString = value; }
		[Export("delegate")] public NSObject WeakDelegate { get; set; }

		// What typing into the field does: the delegate hears the change and the end of editing; the
		// action is sent on Return or, when the cell says so, on leaving the field.
		internal virtual void UserTypes(string text, bool pressReturn)
		{
			if (Formatter != null && !Formatter.IsPartialStringValid(ref text, out _, StringValue, new NSRange(0, StringValue.Length), out var err)) {
				HostConsole.Out("  (the field refuses \"{0}\"{1})", text, string.IsNullOrEmpty(err) ? "" : ": " + err);
				return;
			}
			NSObject value = null;
			if (Formatter != null && text.Length > 0 && !Formatter.GetObjectValue(out value, text, out var bad)) {
				HostConsole.Out("  (the field refuses \"{0}\"{1})", text, bad == null ? "" : ": " + bad);
				return;
			}
			if (value != null) ObjectValue = value; else StringValue = text;
			// controlTextDidBeginEditing: is never sent, and controlTextDidChange: comes once for
			// the whole typed text, whereas AppKit sends begin-editing first and a change
			// notification for each edit.
			Dispatch.TrySend(WeakDelegate, "controlTextDidChange:", out _, new NSNotification("NSControlTextDidChangeNotification", this));
			Dispatch.TrySend(WeakDelegate, "controlTextDidEndEditing:", out _, new NSNotification("NSControlTextDidEndEditingNotification", this));
			if (pressReturn || base.Cell.SendsActionOnEndEditing) SendAction(Action, Target);
		}
	}

	public class NSSecureTextField : NSTextField
	{
		public NSSecureTextField() { }
		public NSSecureTextField(NSCoder coder) : base(coder) { }
	}

	public class NSSearchField : NSTextField
	{
		public NSSearchField() { }
		public NSSearchField(NSCoder coder) : base(coder) { }
		/// <summary>
		/// All typed text is treated as if it ended with Return, so the action follows every time;
		/// AppKit's search field also sends its action while the user is still typing.
		/// </summary>
		internal override void UserTypes(string text, bool pressReturn) => base.UserTypes(text, true);
	}

	public class NSComboBox : NSTextField
	{
		readonly List<NSObject> values = new List<NSObject>();
		public NSComboBox() { }
		public NSComboBox(NSCoder coder) : base(coder) { }
		internal override void DecodeNib(NibCoder c)
		{
			base.DecodeNib(c);
			values.AddRange(c.In(c.Child("cell")).ValueElements("objectValues").Select(e => new NSString(e.InnerText)));
		}
		public NSObject[] Values => values.ToArray();
		public nint Count => values.Count;
		public nint SelectedIndex { get; private set; } = -1;
		public void Add(NSObject[] items) => values.AddRange(items);
		public void Add(NSObject item) => values.Add(item);
		public void RemoveAll() { values.Clear(); SelectedIndex = -1; }
		public void SelectItem(nint i) { SelectedIndex = i >= 0 && i < values.Count ? i : -1; if (SelectedIndex >= 0) StringValue = values[(int)i].ToString(); }
		// selectItemWithObjectValue: the item equal to the object becomes selected and shown.
		public void SelectText(NSObject obj) => SelectItem(values.FindIndex(v => v.Equals(obj) || v.ToString() == obj?.ToString()));
		internal void UserPicks(int i)
		{
			SelectItem(i);
			Dispatch.TrySend(WeakDelegate, "comboBoxSelectionDidChange:", out _, new NSNotification("NSComboBoxSelectionDidChangeNotification", this));
			SendAction(Action, Target);
		}
	}

	public class NSButton : NSControl
	{
		public NSButton() { }
		public NSButton(CGRect frame) : base(frame) { }
		public NSButton(NSCoder coder) : base(coder) { }
		public NSButton(IntPtr handle) : base(handle) { }
		internal override NSCell NewCell() => new NSButtonCell();
		public virtual string Title { get => Cell.Title; set => Cell.Title = value; }
		public NSCellStateValue State { get => Cell.State; set => Cell.State = value; }
		public NSImage Image { get => Cell.Image; set => Cell.Image = value; }
		public string KeyEquivalent { get; set; }
		public void SetButtonType(NSButtonType t) { Cell.Toggles = t != NSButtonType.MomentaryLightButton; Cell.Kind = t == NSButtonType.Switch ? "check" : t == NSButtonType.Radio ? "radio" : "toggle"; }
		internal string KindName => Cell.Kind == "check" ? "checkbox" : Cell.Kind == "radio" ? "radio button" : Cell.Kind == "disclosureTriangle" ? "disclosure" : Cell.Toggles ? "toggle button" : "button";

		// A click toggles a checkbox or toggle button, turns on a radio button (and off the others of
		// its group: same superview and action), then sends the action.
		public override void PerformClick(NSObject sender)
		{
			if (!Enabled) return;
			if (Cell.Kind == "radio") {
				State = NSCellStateValue.On;
				foreach (var b in Superview?.subviews.OfType<NSButton>() ?? new NSButton[0])
					if (b != this && b.Cell.Kind == "radio" && b.Action == Action) b.State = NSCellStateValue.Off;
			} else if (Cell.Toggles) {
				State = State == NSCellStateValue.On ? NSCellStateValue.Off : NSCellStateValue.On;
			}
			SendAction(Action, Target);
		}
	}

	public class NSPopUpButton : NSButton
	{
		NSMenu menu = new NSMenu();
		public NSPopUpButton() { }
		public NSPopUpButton(NSCoder coder) : base(coder) { }
		internal override void DecodeNib(NibCoder c)
		{
			base.DecodeNib(c);
			var cc = c.In(c.Child("cell"));
			menu = cc.Object("menu") as NSMenu ?? menu;
			SelectItem(Math.Max(0, Array.IndexOf(menu.ItemArray(), cc.Lookup(cc.Attr("selectedItem")))));
		}
		public NSMenuItem[] Items() => menu.ItemArray();
		public string[] ItemTitles() => Items().Select(i => i.Title).ToArray();
		public nint IndexOfSelectedItem { get; private set; } = -1;
		public NSMenuItem SelectedItem => IndexOfSelectedItem >= 0 && IndexOfSelectedItem < menu.Count ? Items()[(int)IndexOfSelectedItem] : null;
		public string TitleOfSelectedItem => SelectedItem?.Title;
		public new NSCell SelectedCell => new NSCell(TitleOfSelectedItem ?? "");
		public override string Title { get => TitleOfSelectedItem ?? ""; set => SelectItem(value); }
		public override string StringValue { get => Title; set => Title = value; }
		public NSMenu Menu { get => menu; set { menu = value; SelectItem(0); } }
		public void AddItem(string title) => menu.AddItem(new NSMenuItem(title));
		public void RemoveAllItems() { menu.RemoveAllItems(); IndexOfSelectedItem = -1; }
		public void SelectItem(nint i)
		{
			IndexOfSelectedItem = i >= 0 && i < menu.Count ? i : -1;
			var items = Items();
			for (int k = 0; k < items.Length; k++) items[k].State = k == IndexOfSelectedItem ? NSCellStateValue.On : NSCellStateValue.Off;
		}
		public void SelectItem(string title) => SelectItem(Array.FindIndex(Items(), x => x.Title == title));
		/// <summary>
		/// A click does nothing in this stub, while in AppKit it pops up the menu; choices come in
		/// only through UserPicks.
		/// </summary>
		public override void PerformClick(NSObject sender) { }
		internal void UserPicks(int i)
		{
			SelectItem(i);
			var item = SelectedItem;
			if (item?.Action != null) item.Fire();
			SendAction(Action, Target);
		}
	}

	public class NSSegmentedControl : NSControl
	{
		internal readonly List<(string Label, bool Enabled)> segments = new List<(string, bool)>();
		internal NSSegmentSwitchTracking tracking;
		public NSSegmentedControl() { }
		public NSSegmentedControl(NSCoder coder) : base(coder) { }
		internal override void DecodeNib(NibCoder c)
		{
			base.DecodeNib(c);
			var cc = c.In(c.Child("cell"));
			tracking = cc.Attr("trackingMode") == "momentary" ? NSSegmentSwitchTracking.Momentary : cc.Attr("trackingMode") == "selectAny" ? NSSegmentSwitchTracking.SelectAny : NSSegmentSwitchTracking.SelectOne;
			foreach (var e in cc.ValueElements("segments")) {
				if (e.GetAttribute("selected") == "YES") SelectedSegment = segments.Count;
				segments.Add((e.HasAttribute("label") ? e.GetAttribute("label") : e.GetAttribute("image"), e.GetAttribute("enabled") != "NO"));
			}
		}
		public nint SelectedSegment { get; set; } = -1;
		public void SetEnabled(bool enabled, nint i) => segments[(int)i] = (segments[(int)i].Label, enabled);
		public bool IsEnabled(nint i) => segments[(int)i].Enabled;
		internal void UserClicks(int i) { SelectedSegment = i; SendAction(Action, Target); }
	}

	public class NSProgressIndicator : NSView
	{
		public NSProgressIndicator() { }
		public NSProgressIndicator(NSCoder coder) : base(coder) { }
		internal override void DecodeNib(NibCoder c)
		{
			base.DecodeNib(c);
			Style = c.Attr("style") == "spinning" ? NSProgressIndicatorStyle.Spinning : NSProgressIndicatorStyle.Bar;
			Indeterminate = c.Bool("indeterminate");
			MaxValue = c.Double("maxValue") ?? 100;
			DoubleValue = c.Double("doubleValue") ?? 0;
			DisplayedWhenStopped = c.Bool("displayedWhenStopped", true);
		}
		public NSProgressIndicatorStyle Style { get; set; }
		public bool Indeterminate { get; set; }
		public double MinValue { get; set; }
		public double MaxValue { get; set; } = 100;
		public double DoubleValue { get; set; }
		public bool DisplayedWhenStopped { get; set; } = true;
		internal bool Animating;
		public void StartAnimation(NSObject sender) => Animating = true;
		public void StopAnimation(NSObject sender) => Animating = false;
	}

	public class NSDatePicker : NSControl
	{
		public NSDatePicker() { }
		public NSDatePicker(NSCoder coder) : base(coder) { }
		internal override void DecodeNib(NibCoder c)
		{
			base.DecodeNib(c);
			var cc = c.In(c.Child("cell"));
			DateValue = cc.Date("date") ?? DateValue;
			MinDate = cc.Date("minDate");
			MaxDate = cc.Date("maxDate");
			var el = cc.Child("datePickerElements");
			ShowsDate = el == null || el.GetAttribute("year") == "YES" || el.GetAttribute("day") == "YES";
			ShowsTime = el == null || el.GetAttribute("hour") == "YES";
			ShowsSeconds = el != null && el.GetAttribute("second") == "YES";
		}
		internal bool ShowsDate = true, ShowsTime = true, ShowsSeconds;
		public NSDate DateValue { get; set; } = NSDate.Now;
		public NSDate MinDate { get; set; }
		public NSDate MaxDate { get; set; }
		public override NSObject ObjectValue { get => DateValue; set => DateValue = value as NSDate ?? DateValue; }
		/// <summary>
		/// The text follows a fixed pattern in local time, with its parts picked by the decoded
		/// picker elements, such as "yyyy-MM-dd HH:mm" when date and time are shown without
		/// seconds. Setting it is ignored. AppKit formats by the user's locale and takes a date
		/// from a string that is set.
		/// </summary>
		public override string StringValue { get => ((DateTime)DateValue).ToLocalTime().ToString((ShowsDate ? "yyyy-MM-dd " : "") + (ShowsTime ? (ShowsSeconds ? "HH:mm:ss" : "HH:mm") : "")).Trim(); set { } }
		internal void UserPicks(DateTime local)
		{
			var d = (NSDate)local;
			if (MinDate != null && d.SecondsSinceReferenceDate < MinDate.SecondsSinceReferenceDate) d = MinDate;
			if (MaxDate != null && d.SecondsSinceReferenceDate > MaxDate.SecondsSinceReferenceDate) d = MaxDate;
			DateValue = d;
			SendAction(Action, Target);
		}
	}

	public class NSStepper : NSControl
	{
		public NSStepper() { }
		public NSStepper(NSCoder coder) : base(coder) { }
		internal override void DecodeNib(NibCoder c)
		{
			base.DecodeNib(c);
			var cc = c.In(c.Child("cell"));
			MinValue = cc.Double("minValue") ?? 0;
			MaxValue = cc.Double("maxValue") ?? 100;
			Increment = cc.Double("increment") ?? 1;
			DoubleValue = cc.Double("doubleValue") ?? MinValue;
		}
		public double MinValue { get; set; }
		public double MaxValue { get; set; } = 100;
		public double Increment { get; set; } = 1;
		internal void UserSets(double v) { DoubleValue = Math.Max(MinValue, Math.Min(MaxValue, v)); SendAction(Action, Target); }
	}

	public class NSImageView : NSControl
	{
		public NSImageView() { }
		public NSImageView(NSCoder coder) : base(coder) { }
		public NSImage Image { get => Cell.Image; set => Cell.Image = value; }
	}

	public class NSBox : NSView
	{
		public NSBox() { }
		public NSBox(NSCoder coder) : base(coder) { }
		internal override void DecodeNib(NibCoder c)
		{
			base.DecodeNib(c);
			Title = c.Attr("title") ?? "";
			if (c.Object("contentView") is NSView v) AddSubview(v);
		}
		public string Title { get; set; } = "";
	}

	public class NSTabViewItem : NSObject
	{
		public NSTabViewItem() { }
		public NSTabViewItem(NSCoder coder) : base(coder) { }
		internal override void DecodeNib(NibCoder c)
		{
			Label = c.Attr("label") ?? "";
			if (c.Attr("identifier") is string id) Identifier = new NSString(id);
			View = c.Object("view") as NSView;
		}
		public string Label { get; set; } = "";
		public NSObject Identifier { get; set; }
		public NSView View { get; set; }
	}

	public class NSTabView : NSView
	{
		readonly List<NSTabViewItem> items = new List<NSTabViewItem>();
		public NSTabView() { }
		public NSTabView(NSCoder coder) : base(coder) { }
		internal override void DecodeNib(NibCoder c)
		{
			base.DecodeNib(c);
			foreach (var i in c.Objects("tabViewItems").OfType<NSTabViewItem>()) Add(i);
		}
		public NSTabViewItem[] Items => items.ToArray();
		public NSTabViewItem Selected { get; private set; }
		[Export("delegate")] public NSObject WeakDelegate { get; set; }
		public void Add(NSTabViewItem item) { items.Add(item); if (Selected == null) Show(item); }
		void Show(NSTabViewItem item)
		{
			Selected?.View?.RemoveFromSuperview();
			Selected = item;
			if (item.View != null) AddSubview(item.View);
		}
		public void Select(NSTabViewItem item)
		{
			if (item == Selected || !Dispatch.Bool(WeakDelegate, "tabView:shouldSelectTabViewItem:", true, this, item)) return;
			Show(item);
			Dispatch.TrySend(WeakDelegate, "tabView:didSelectTabViewItem:", out _, this, item);
		}
	}

	public class NSMatrix : NSControl
	{
		readonly List<NSCell> cells = new List<NSCell>();
		public NSMatrix() { }
		public NSMatrix(NSCoder coder) : base(coder) { }
		internal override void DecodeNib(NibCoder c)
		{
			base.DecodeNib(c);
			foreach (var col in c.ValueElements("cells"))
				cells.AddRange(col.ChildNodes.OfType<System.Xml.XmlElement>().Select(c.Decode).OfType<NSCell>());
		}
		public NSCell[] Cells => cells.ToArray();
		public new NSCell SelectedCell => cells.FirstOrDefault(x => x.State == NSCellStateValue.On);
		internal void UserClicks(NSCell cell)
		{
			foreach (var x in cells) x.State = x == cell ? NSCellStateValue.On : NSCellStateValue.Off;
			// The action goes straight to the application, so handlers of the matrix's Activated
			// event are not raised, unlike NSControl.SendAction above and unlike Xamarin.Mac,
			// where Activated stands for the action.
			NSApplication.SharedApplication.SendAction(cell.Action ?? Action, cell.Target ?? Target, this);
		}
	}
}
