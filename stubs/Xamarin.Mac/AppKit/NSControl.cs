// Stand-in for the macOS host (Xamarin.Mac): controls. A control keeps its value in its cell,
// sends its action to its target (or along the responder chain), and tells its delegate about
// text changes; the host's typed user actions drive them through PerformClick and friends.
using System;
using System.Collections.Generic;
using System.Linq;
using CoreGraphics;
using Foundation;
using MacHost;
using ObjCRuntime;

namespace AppKit
{
	[Register ("NSControl", true)]
	public class NSControl : NSView
	{
		NSCell cell;
		EventHandler activated;

		public NSControl () { }
		public NSControl (CGRect frameRect) : base (frameRect) { }
		public NSControl (NSCoder coder) : base (coder) { }
		public NSControl (NSObjectFlag t) : base (t) { }
		public NSControl (IntPtr handle) : base (handle) { }

		internal override void DecodeNib (NibCoder c)
		{
			base.DecodeNib (c);
			if (c.Object ("cell") is NSCell decoded)
				Cell = decoded;
			if (c.Attr ("enabled") == "NO")
				Enabled = false;
			if (c.Attr ("tag") is string tag && long.TryParse (tag, out var t))
				Tag = (nint)t;
			else if (cell != null && cell.Tag != 0)
				Tag = cell.Tag;
		}

		/// <summary>The cell class a control of this kind makes when none is given.</summary>
		internal virtual NSCell CreateDefaultCell () => new NSActionCell ();

		public virtual NSCell Cell {
			get {
				if (cell == null) {
					cell = CreateDefaultCell ();
					cell.ControlView = this;
				}
				return cell;
			}
			set {
				cell = value;
				if (cell != null)
					cell.ControlView = this;
			}
		}

		public static Class CellClass { get; set; }

		public NSCell SelectedCell => Cell;

		public virtual string StringValue { get => Cell.StringValue; set => Cell.StringValue = value; }
		public virtual NSObject ObjectValue { get => Cell.ObjectValue; set => Cell.ObjectValue = value; }
		public virtual NSAttributedString AttributedStringValue { get => Cell.AttributedStringValue; set => Cell.AttributedStringValue = value; }
		public virtual int IntValue { get => Cell.IntValue; set => Cell.IntValue = value; }
		public virtual nint IntegerValue { get => Cell.IntegerValue; set => Cell.IntegerValue = value; }
		public virtual double DoubleValue { get => Cell.DoubleValue; set => Cell.DoubleValue = value; }
		public virtual float FloatValue { get => Cell.FloatValue; set => Cell.FloatValue = value; }
		public virtual bool Enabled { get => Cell.Enabled; set => Cell.Enabled = value; }
		public virtual NSFont Font { get => Cell.Font; set => Cell.Font = value; }
		public virtual NSTextAlignment Alignment { get => Cell.Alignment; set => Cell.Alignment = value; }
		public virtual NSLineBreakMode LineBreakMode { get => Cell.LineBreakMode; set => Cell.LineBreakMode = value; }
		public virtual NSFormatter Formatter { get => Cell.Formatter; set => Cell.Formatter = value; }
		public virtual NSControlSize ControlSize { get => Cell.ControlSize; set => Cell.ControlSize = value; }
		public virtual bool Continuous { get => Cell.Continuous; set => Cell.Continuous = value; }
		public virtual bool Highlighted { get => Cell.Highlighted; set => Cell.Highlighted = value; }
		public virtual bool UsesSingleLineMode { get => Cell.UsesSingleLineMode; set => Cell.UsesSingleLineMode = value; }
		public virtual bool IgnoresMultiClick { get; set; }
		public virtual NSWritingDirection BaseWritingDirection { get; set; }

		nint tag;
		public new virtual nint Tag { get => tag; set => tag = value; }

		public virtual NSObject Target { get; set; }
		public virtual Selector Action { get; set; }
		internal Selector DoubleActionSelector { get; set; }

		/// <summary>Raised instead of sending the action, as Xamarin.Mac's Activated event does.</summary>
		public event EventHandler Activated {
			add => activated += value;
			remove => activated -= value;
		}

		internal bool HasActivatedHandlers => activated != null;

		public virtual bool SendAction (Selector theAction, NSObject theTarget)
		{
			if (activated != null) {
				activated (this, EventArgs.Empty);
				return true;
			}
			return theAction != null && NSApplication.SharedApplication.SendAction (theAction, theTarget, this);
		}

		/// <summary>What a click does: the control's own change (if any), then its action.</summary>
		public virtual void PerformClick (NSObject sender)
		{
			if (!Enabled)
				return;
			SendAction (Action, Target);
		}

		public void TakeStringValueFrom (NSObject sender) => StringValue = (sender as NSControl)?.StringValue ?? sender?.ToString () ?? "";
		public void TakeIntValueFrom (NSObject sender) => IntValue = (sender as NSControl)?.IntValue ?? 0;
		public void TakeDoubleValueFrom (NSObject sender) => DoubleValue = (sender as NSControl)?.DoubleValue ?? 0;
		public override void SizeToFit () => Frame = new CGRect (Frame.Location, Cell.CellSize);
		public virtual bool AbortEditing () => true;
		public virtual void ValidateEditing () { }
		public NSText CurrentEditor => null;
		public virtual void UpdateCell (NSCell aCell) { }
	}

	public class NSText : NSView
	{
		public virtual string Value { get; set; }
		public virtual NSRange SelectedRange { get; set; }
	}

	/// <summary>The text-editing notifications that a text field's delegate receives.</summary>
	[Model]
	public class NSTextFieldDelegate : NSObject, INSTextFieldDelegate
	{
		public NSTextFieldDelegate () { }
		[Export ("controlTextDidChange:")] public virtual void Changed (NSNotification notification) { }
		[Export ("controlTextDidBeginEditing:")] public virtual void EditingBegan (NSNotification notification) { }
		[Export ("controlTextDidEndEditing:")] public virtual void EditingEnded (NSNotification notification) { }
	}

	public interface INSTextFieldDelegate { }

	[Register ("NSTextField", true)]
	public class NSTextField : NSControl
	{
		public NSTextField () { }
		public NSTextField (CGRect frameRect) : base (frameRect) { }
		public NSTextField (NSCoder coder) : base (coder) { }
		public NSTextField (NSObjectFlag t) : base (t) { }
		public NSTextField (IntPtr handle) : base (handle) { }

		internal override NSCell CreateDefaultCell () => new NSTextFieldCell () { Editable = true, Selectable = true, Bezeled = true };

		public static NSTextField CreateLabel (string stringValue) => new NSTextField { StringValue = stringValue, Editable = false, Selectable = false, Bezeled = false, DrawsBackground = false };
		public static NSTextField CreateTextField (string stringValue) => new NSTextField { StringValue = stringValue };

		public new NSTextFieldCell Cell { get => base.Cell as NSTextFieldCell; set => base.Cell = value; }

		NSTextFieldCell TextCell => base.Cell as NSTextFieldCell;

		public virtual bool Editable { get => base.Cell.Editable; set => base.Cell.Editable = value; }
		public virtual bool Selectable { get => base.Cell.Selectable; set => base.Cell.Selectable = value; }
		public virtual bool Bezeled { get => base.Cell.Bezeled; set => base.Cell.Bezeled = value; }
		public virtual bool Bordered { get => base.Cell.Bordered; set => base.Cell.Bordered = value; }
		public virtual bool DrawsBackground { get => TextCell?.DrawsBackground ?? false; set { if (TextCell != null) TextCell.DrawsBackground = value; } }
		public virtual NSColor TextColor { get => TextCell?.TextColor; set { if (TextCell != null) TextCell.TextColor = value; } }
		public virtual NSColor BackgroundColor { get => TextCell?.BackgroundColor; set { if (TextCell != null) TextCell.BackgroundColor = value; } }
		public virtual string PlaceholderString { get => TextCell?.PlaceholderString; set { if (TextCell != null) TextCell.PlaceholderString = value; } }
		public virtual NSAttributedString PlaceholderAttributedString { get => TextCell?.PlaceholderAttributedString; set { if (TextCell != null) TextCell.PlaceholderAttributedString = value; } }
		public virtual NSTextFieldBezelStyle BezelStyle { get => TextCell?.BezelStyle ?? 0; set { if (TextCell != null) TextCell.BezelStyle = value; } }
		public virtual bool AllowsEditingTextAttributes { get; set; }
		public virtual bool ImportsGraphics { get; set; }
		public virtual nint MaximumNumberOfLines { get; set; }
		public virtual nfloat PreferredMaxLayoutWidth { get; set; }
		public virtual bool AllowsDefaultTighteningForTruncation { get; set; }

		[Export ("delegate")]
		public NSObject WeakDelegate { get; set; }

		public INSTextFieldDelegate Delegate {
			get => WeakDelegate as INSTextFieldDelegate;
			set => WeakDelegate = (NSObject)value;
		}

		public event EventHandler Changed;
		public event EventHandler EditingBegan;
		public event EventHandler EditingEnded;

		public override bool AcceptsFirstResponder () => Editable;

		public virtual void SelectText (NSObject sender) { }

		/// <summary>Tells the delegate (and the events) about typed text, as the field editor does.</summary>
		internal void NotifyText (string selector, EventHandler handler)
		{
			var note = new NSNotification (new NSString (selector == "controlTextDidChange:" ? "NSControlTextDidChangeNotification" : selector == "controlTextDidEndEditing:" ? "NSControlTextDidEndEditingNotification" : "NSControlTextDidBeginEditingNotification"), this);
			if (WeakDelegate != null)
				Dispatch.TrySend (WeakDelegate, selector, out _, note);
			handler?.Invoke (this, new NSNotificationEventArgs (note));
			NSNotificationCenter.DefaultCenter.PostNotification (note);
		}

		/// <summary>The user types text into the field and leaves it (or presses Return).</summary>
		internal virtual void UserTypes (string text, bool pressReturn)
		{
			NotifyText ("controlTextDidBeginEditing:", EditingBegan);
			if (Formatter != null && !Formatter.IsPartialStringValid (ref text, out _, StringValue, new NSRange (0, StringValue.Length), out var err)) {
				HostConsole.Out ("  (the field refuses \"{0}\"{1})", text, string.IsNullOrEmpty (err) ? "" : ": " + err);
				return;
			}
			if (Formatter != null && Formatter.GetObjectValue (out var obj, text, out _))
				ObjectValue = obj;
			else
				StringValue = text;
			NotifyText ("controlTextDidChange:", Changed);
			NotifyText ("controlTextDidEndEditing:", EditingEnded);
			if (pressReturn || base.Cell.SendsActionOnEndEditing)
				SendAction (Action, Target);
		}
	}

	[Register ("NSSecureTextField", true)]
	public class NSSecureTextField : NSTextField
	{
		public NSSecureTextField () { }
		public NSSecureTextField (CGRect frameRect) : base (frameRect) { }
		public NSSecureTextField (NSCoder coder) : base (coder) { }
		public NSSecureTextField (IntPtr handle) : base (handle) { }
		internal override NSCell CreateDefaultCell () => new NSSecureTextFieldCell () { Editable = true, Selectable = true, Bezeled = true };
	}

	[Register ("NSSearchField", true)]
	public class NSSearchField : NSTextField
	{
		public NSSearchField () { }
		public NSSearchField (CGRect frameRect) : base (frameRect) { }
		public NSSearchField (NSCoder coder) : base (coder) { }
		public NSSearchField (IntPtr handle) : base (handle) { }
		internal override NSCell CreateDefaultCell () => new NSSearchFieldCell () { Editable = true, Selectable = true, Bezeled = true };
		public NSMenu SearchMenuTemplate { get; set; }
		public string [] RecentSearches { get; set; } = new string [0];
		public bool SendsSearchStringImmediately { get => (base.Cell as NSSearchFieldCell)?.SendsSearchStringImmediately ?? false; set { if (base.Cell is NSSearchFieldCell c) c.SendsSearchStringImmediately = value; } }
		public bool SendsWholeSearchString { get => (base.Cell as NSSearchFieldCell)?.SendsWholeSearchString ?? false; set { if (base.Cell is NSSearchFieldCell c) c.SendsWholeSearchString = value; } }

		/// <summary>A search field sends its action when the text is entered (or while typing if set).</summary>
		internal override void UserTypes (string text, bool pressReturn) => base.UserTypes (text, pressReturn || SendsSearchStringImmediately || !SendsWholeSearchString);
	}

	[Model]
	public class NSComboBoxDataSource : NSObject, INSComboBoxDataSource
	{
		[Export ("numberOfItemsInComboBox:")] public virtual nint ItemCount (NSComboBox comboBox) => 0;
		[Export ("comboBox:objectValueForItemAtIndex:")] public virtual NSObject ObjectValueForItem (NSComboBox comboBox, nint index) => null;
		[Export ("comboBox:indexOfItemWithStringValue:")] public virtual nint IndexOfItem (NSComboBox comboBox, string value) => -1;
		[Export ("comboBox:completedString:")] public virtual string CompletedString (NSComboBox comboBox, string uncompletedString) => null;
	}

	public interface INSComboBoxDataSource { }

	[Model]
	public class NSComboBoxDelegate : NSTextFieldDelegate, INSComboBoxDelegate
	{
		[Export ("comboBoxSelectionDidChange:")] public virtual void SelectionChanged (NSNotification notification) { }
		[Export ("comboBoxSelectionIsChanging:")] public virtual void SelectionIsChanging (NSNotification notification) { }
		[Export ("comboBoxWillPopUp:")] public virtual void WillPopUp (NSNotification notification) { }
		[Export ("comboBoxWillDismiss:")] public virtual void WillDismiss (NSNotification notification) { }
	}

	public interface INSComboBoxDelegate { }

	[Register ("NSComboBox", true)]
	public class NSComboBox : NSTextField
	{
		readonly List<NSObject> values = new List<NSObject> ();
		nint selected = -1;

		public NSComboBox () { }
		public NSComboBox (CGRect frameRect) : base (frameRect) { }
		public NSComboBox (NSCoder coder) : base (coder) { }
		public NSComboBox (IntPtr handle) : base (handle) { }

		internal override NSCell CreateDefaultCell () => new NSComboBoxCell () { Editable = true, Selectable = true, Bezeled = true };

		internal override void DecodeNib (NibCoder c)
		{
			base.DecodeNib (c);
			if (base.Cell is NSComboBoxCell cc) {
				values.AddRange (cc.decodedValues.Select (s => (NSObject)new NSString (s)));
				UsesDataSource = cc.UsesDataSource;
				Completes = cc.Completes;
			}
		}

		public bool UsesDataSource { get; set; }
		public bool Completes { get; set; }
		public bool HasVerticalScroller { get; set; }
		public nint VisibleItems { get; set; } = 5;
		public nfloat ItemHeight { get; set; } = 16;
		public bool IsButtonBordered { get; set; } = true;

		[Export ("dataSource")]
		public NSObject WeakDataSource { get; set; }

		public INSComboBoxDataSource DataSource { get => WeakDataSource as INSComboBoxDataSource; set => WeakDataSource = (NSObject)value; }

		public event EventHandler SelectionChanged;

		public nint Count => UsesDataSource ? (WeakDataSource != null && Dispatch.TrySend (WeakDataSource, "numberOfItemsInComboBox:", out var r, this) ? (nint)Dispatch.Convert (r, typeof (nint)) : 0) : values.Count;

		public NSObject [] Values => UsesDataSource ? Enumerable.Range (0, (int)Count).Select (i => GetItemObject (i)).ToArray () : values.ToArray ();

		public NSObject GetItemObject (nint index)
		{
			if (UsesDataSource)
				return WeakDataSource != null && Dispatch.TrySend (WeakDataSource, "comboBox:objectValueForItemAtIndex:", out var r, this, index) ? NSObject.FromObject (r) : null;
			return values [(int)index];
		}

		public void Add (NSObject aObject) => values.Add (aObject);
		public void Add (NSObject [] items) => values.AddRange (items.Where (i => i != null));
		public void Insert (NSObject aObject, nint index) => values.Insert ((int)index, aObject);
		public void RemoveAll () { values.Clear (); selected = -1; }
		public void RemoveAt (nint index) => values.RemoveAt ((int)index);
		public void Remove (NSObject aObject) => values.RemoveAll (v => v.IsEqual (aObject));
		public nint IndexOf (NSObject aObject) => values.FindIndex (v => v.IsEqual (aObject));
		public nint SelectedIndex => selected;
		public NSObject SelectedValue => selected >= 0 && selected < Count ? GetItemObject (selected) : null;
		public void ReloadData () { }
		public void NoteNumberOfItemsChanged () { }
		public void ScrollItemAtIndexToTop (nint scrollItemIndex) { }
		public void ScrollItemAtIndexToVisible (nint scrollItemIndex) { }

		/// <summary>Selects the item and shows it as the text (selectItemAtIndex:).</summary>
		public void SelectItem (nint itemIndex)
		{
			selected = itemIndex >= 0 && itemIndex < Count ? itemIndex : -1;
			if (selected >= 0)
				StringValue = GetItemObject (selected)?.ToString () ?? "";
		}

		public void DeselectItem (nint itemIndex)
		{
			if (selected == itemIndex)
				selected = -1;
		}

		/// <summary>Selects the item equal to the object and shows it (selectItemWithObjectValue:).</summary>
		public void SelectText (NSObject aObject) => Select (aObject);

		public void Select (NSObject aObject)
		{
			var all = Values;
			int i = Array.FindIndex (all, v => v != null && (v.IsEqual (aObject) || v.ToString () == aObject?.ToString ()));
			SelectItem (i);
		}

		/// <summary>The user picks an item from the list.</summary>
		internal void UserPicks (nint index)
		{
			SelectItem (index);
			var note = new NSNotification (new NSString ("NSComboBoxSelectionDidChangeNotification"), this);
			if (WeakDelegate != null)
				Dispatch.TrySend (WeakDelegate, "comboBoxSelectionDidChange:", out _, note);
			SelectionChanged?.Invoke (this, EventArgs.Empty);
			SendAction (Action, Target);
		}
	}

	[Register ("NSButton", true)]
	public class NSButton : NSControl
	{
		public NSButton () { }
		public NSButton (CGRect frameRect) : base (frameRect) { }
		public NSButton (NSCoder coder) : base (coder) { }
		public NSButton (NSObjectFlag t) : base (t) { }
		public NSButton (IntPtr handle) : base (handle) { }

		internal override NSCell CreateDefaultCell () => new NSButtonCell ();

		public static NSButton CreateButton (string title, Action action)
		{
			var b = new NSButton { Title = title };
			b.Activated += (s, e) => action ();
			return b;
		}

		public static NSButton CreateCheckbox (string title, Action action)
		{
			var b = CreateButton (title, action);
			b.SetButtonType (NSButtonType.Switch);
			return b;
		}

		public static NSButton CreateRadioButton (string title, Action action)
		{
			var b = CreateButton (title, action);
			b.SetButtonType (NSButtonType.Radio);
			return b;
		}

		NSButtonCell ButtonCell => base.Cell as NSButtonCell;

		public virtual string Title { get => base.Cell.Title; set => base.Cell.Title = value; }
		public virtual NSAttributedString AttributedTitle { get => base.Cell.AttributedTitle; set => base.Cell.AttributedTitle = value; }
		public virtual string AlternateTitle { get => ButtonCell?.AlternateTitle ?? ""; set { if (ButtonCell != null) ButtonCell.AlternateTitle = value; } }
		public virtual NSCellStateValue State { get => base.Cell.State; set => base.Cell.State = value; }
		public virtual NSImage Image { get => base.Cell.Image; set => base.Cell.Image = value; }
		public virtual NSImage AlternateImage { get => ButtonCell?.AlternateImage; set { if (ButtonCell != null) ButtonCell.AlternateImage = value; } }
		public virtual NSCellImagePosition ImagePosition { get => ButtonCell?.ImagePosition ?? 0; set { if (ButtonCell != null) ButtonCell.ImagePosition = value; } }
		public virtual NSBezelStyle BezelStyle { get => ButtonCell?.BezelStyle ?? NSBezelStyle.Rounded; set { if (ButtonCell != null) ButtonCell.BezelStyle = value; } }
		public virtual bool Bordered { get => base.Cell.Bordered; set => base.Cell.Bordered = value; }
		public virtual bool Transparent { get; set; }
		public virtual string KeyEquivalent { get => base.Cell.KeyEquivalent; set => base.Cell.KeyEquivalent = value; }
		public virtual NSEventModifierMask KeyEquivalentModifierMask { get; set; }
		public virtual bool AllowsMixedState { get => base.Cell.AllowsMixedState; set => base.Cell.AllowsMixedState = value; }
		public virtual bool ShowsBorderOnlyWhileMouseInside { get; set; }
		public virtual NSColor ContentTintColor { get; set; }
		public virtual bool IsSpringLoaded { get; set; }
		public void SetButtonType (NSButtonType aType) => ButtonCell?.SetButtonType (aType);
		public void SetNextState () => base.Cell.SetNextState ();
		public void Highlight (bool flag) => Highlighted = flag;

		internal string KindName => ButtonCell?.KindName ?? "button";
		internal bool IsToggle => ButtonCell?.toggles ?? false;
		internal bool IsRadio => ButtonCell?.xibType == "radio";

		/// <summary>A click: toggles (checkbox, radio, toggle button) as AppKit does, then sends the action.</summary>
		public override void PerformClick (NSObject sender)
		{
			if (!Enabled)
				return;
			if (IsRadio) {
				State = NSCellStateValue.On;
				// Radio buttons with the same superview and action form one group.
				if (Superview != null)
					foreach (var other in Superview.Subviews.OfType<NSButton> ())
						if (other != this && other.IsRadio && other.Action == Action)
							other.State = NSCellStateValue.Off;
			} else if (IsToggle) {
				State = State == NSCellStateValue.On ? (AllowsMixedState ? NSCellStateValue.Mixed : NSCellStateValue.Off) : NSCellStateValue.On;
			}
			SendAction (Action, Target);
		}
	}

	[Register ("NSPopUpButton", true)]
	public class NSPopUpButton : NSButton
	{
		NSMenu menu;
		nint selected = -1;

		public NSPopUpButton () { if (menu == null) menu = new NSMenu (); }
		public NSPopUpButton (CGRect frameRect, bool pullsDown) : base (frameRect) { if (menu == null) menu = new NSMenu (); PullsDown = pullsDown; }
		public NSPopUpButton (NSCoder coder) : base (coder) { if (menu == null) menu = new NSMenu (); }
		public NSPopUpButton (IntPtr handle) : base (handle) { if (menu == null) menu = new NSMenu (); }

		internal override NSCell CreateDefaultCell () => new NSPopUpButtonCell ();

		internal override void DecodeNib (NibCoder c)
		{
			base.DecodeNib (c);
			if (base.Cell is NSPopUpButtonCell pc) {
				menu = pc.decodedMenu ?? new NSMenu ();
				PullsDown = pc.pullsDown;
				var items = menu.ItemArray ();
				selected = items.Length > 0 ? 0 : -1;
				if (pc.selectedItemId != null) {
					var item = c.Lookup (pc.selectedItemId) as NSMenuItem;
					if (item != null && Array.IndexOf (items, item) >= 0)
						selected = Array.IndexOf (items, item);
				} else {
					int on = Array.FindIndex (items, i => i.State == NSCellStateValue.On);
					if (on >= 0)
						selected = on;
				}
			}
		}

		public override NSMenu Menu { get => menu; set { menu = value ?? new NSMenu (); selected = menu.Count > 0 ? 0 : -1; } }
		public bool PullsDown { get; set; }
		public bool AutoenablesItems { get; set; } = true;
		public NSRectEdge PreferredEdge { get; set; }

		public NSMenuItem [] Items () => menu.ItemArray ();
		public string [] ItemTitles () => menu.ItemArray ().Select (i => i.Title).ToArray ();
		public nint ItemCount => menu.Count;
		public NSMenuItem ItemAtIndex (nint index) => index >= 0 && index < menu.Count ? menu.ItemAt (index) : null;
		public NSMenuItem ItemWithTitle (string title) => menu.ItemWithTitle (title);
		public string ItemTitle (nint index) => ItemAtIndex (index)?.Title;
		public NSMenuItem LastItem => menu.Count > 0 ? menu.ItemAt (menu.Count - 1) : null;
		public nint IndexOfItem (string title) => Array.FindIndex (Items (), i => i.Title == title);
		public nint IndexOfItem (NSMenuItem item) => Array.IndexOf (Items (), item);
		public nint IndexOfItemWithTag (nint tag) => Array.FindIndex (Items (), i => i.Tag == tag);
		public nint IndexOfItemWithRepresentedObject (NSObject obj) => Array.FindIndex (Items (), i => i.RepresentedObject != null && i.RepresentedObject.IsEqual (obj));

		public void AddItem (string title) { RemoveItem (title); menu.AddItem (new NSMenuItem (title)); if (selected < 0) selected = 0; }
		public void AddItems (string [] itemTitles) { foreach (var t in itemTitles) AddItem (t); }
		public void InsertItem (string title, nint index) { menu.InsertItem (new NSMenuItem (title), index); if (selected < 0) selected = 0; else if (index <= selected) selected++; }
		public void RemoveItem (string title) { var i = IndexOfItem (title); if (i >= 0) RemoveItem (i); }
		public void RemoveItem (nint index)
		{
			menu.RemoveItemAt (index);
			if (selected == index) selected = menu.Count > 0 ? 0 : -1;
			else if (selected > index) selected--;
		}
		public void RemoveAllItems () { menu.RemoveAllItems (); selected = -1; }

		public nint IndexOfSelectedItem => selected < menu.Count ? selected : -1;
		public NSMenuItem SelectedItem => IndexOfSelectedItem >= 0 ? menu.ItemAt (selected) : null;
		public string TitleOfSelectedItem => SelectedItem?.Title;
		public nint SelectedTag => SelectedItem?.Tag ?? -1;
		public override string Title { get => TitleOfSelectedItem ?? ""; set => SelectItem (value); }
		public override string StringValue { get => TitleOfSelectedItem ?? ""; set => SelectItem (value); }
		public override int IntValue { get => (int)IndexOfSelectedItem; set => SelectItem (value); }
		public override NSObject ObjectValue { get => new NSNumber ((long)IndexOfSelectedItem); set { if (value is NSNumber n) SelectItem (n.NIntValue); } }

		public void SelectItem (nint index)
		{
			selected = index >= 0 && index < menu.Count ? index : -1;
			int i = 0;
			foreach (var item in menu.ItemArray ())
				item.State = !PullsDown && i++ == selected ? NSCellStateValue.On : NSCellStateValue.Off;
		}

		public void SelectItem (string title) => SelectItem (IndexOfItem (title));
		public void SelectItem (NSMenuItem item) => SelectItem (IndexOfItem (item));
		public bool SelectItemWithTag (nint tag) { var i = IndexOfItemWithTag (tag); SelectItem (i); return i >= 0; }
		public void SynchronizeTitleAndSelectedItem () { }

		/// <summary>The user picks an item: it is selected, its own action (if any) and then the popup's action are sent.</summary>
		internal void UserPicks (nint index)
		{
			var item = ItemAtIndex (index);
			if (!PullsDown)
				SelectItem (index);
			if (item != null && (item.Action != null || item.HasActivatedHandlers))
				item.Fire ();
			SendAction (Action, Target);
		}
	}

	[Register ("NSSegmentedControl", true)]
	public class NSSegmentedControl : NSControl
	{
		internal sealed class Segment
		{
			public string Label = "";
			public NSImage Image;
			public string ToolTip;
			public bool Selected;
			public bool Enabled = true;
			public nint Tag;
			public nfloat Width;
			public NSMenu Menu;
		}

		internal readonly List<Segment> segments = new List<Segment> ();

		public NSSegmentedControl () { }
		public NSSegmentedControl (CGRect frameRect) : base (frameRect) { }
		public NSSegmentedControl (NSCoder coder) : base (coder) { }
		public NSSegmentedControl (IntPtr handle) : base (handle) { }

		internal override NSCell CreateDefaultCell () => new NSSegmentedCell ();

		internal override void DecodeNib (NibCoder c)
		{
			base.DecodeNib (c);
			if (base.Cell is NSSegmentedCell sc)
				segments.AddRange (sc.decoded);
		}

		public new NSSegmentedCell Cell { get => base.Cell as NSSegmentedCell; set => base.Cell = value; }

		public nint SegmentCount {
			get => segments.Count;
			set {
				while (segments.Count < value) segments.Add (new Segment ());
				while (segments.Count > value) segments.RemoveAt (segments.Count - 1);
			}
		}

		public NSSegmentSwitchTracking TrackingMode { get => Cell?.TrackingMode ?? 0; set { if (Cell != null) Cell.TrackingMode = value; } }
		public NSSegmentStyle SegmentStyle { get; set; }

		public nint SelectedSegment {
			get => segments.FindIndex (s => s.Selected);
			set {
				for (int i = 0; i < segments.Count; i++)
					if (TrackingMode != NSSegmentSwitchTracking.SelectAny || i == value)
						segments [i].Selected = i == value;
			}
		}

		public nint SelectedSegmentTag => SelectedSegment >= 0 ? segments [(int)SelectedSegment].Tag : -1;

		Segment At (nint i) => segments [(int)i];
		public void SetLabel (string label, nint segment) => At (segment).Label = label ?? "";
		public string GetLabel (nint segment) => At (segment).Label;
		public void SetImage (NSImage image, nint segment) => At (segment).Image = image;
		public NSImage GetImage (nint segment) => At (segment).Image;
		public void SetEnabled (bool enabled, nint segment) => At (segment).Enabled = enabled;
		public bool IsEnabled (nint segment) => At (segment).Enabled;
		public void SetSelected (bool selected, nint segment) { if (selected && TrackingMode != NSSegmentSwitchTracking.SelectAny) SelectedSegment = segment; else At (segment).Selected = selected; }
		public bool IsSelectedForSegment (nint segment) => At (segment).Selected;
		public void SetWidth (nfloat width, nint segment) => At (segment).Width = width;
		public nfloat GetWidth (nint segment) => At (segment).Width;
		public void SetTag (nint tag, nint segment) => At (segment).Tag = tag;
		public nint GetTag (nint segment) => At (segment).Tag;
		public void SetToolTip (string toolTip, nint segment) => At (segment).ToolTip = toolTip;
		public void SetMenu (NSMenu menu, nint segment) => At (segment).Menu = menu;
		public bool SelectSegment (nint tag) { var i = segments.FindIndex (s => s.Tag == tag); if (i >= 0) SelectedSegment = i; return i >= 0; }
		public void UnselectAllSegments () { foreach (var s in segments) s.Selected = false; }

		/// <summary>The user clicks a segment: it becomes the selected one while the action is sent.</summary>
		internal void UserClicks (int index)
		{
			if (TrackingMode == NSSegmentSwitchTracking.SelectAny)
				segments [index].Selected = !segments [index].Selected;
			else
				SelectedSegment = index;
			SendAction (Action, Target);
		}
	}

	[Register ("NSProgressIndicator", true)]
	public class NSProgressIndicator : NSView
	{
		public NSProgressIndicator () { }
		public NSProgressIndicator (CGRect frameRect) : base (frameRect) { }
		public NSProgressIndicator (NSCoder coder) : base (coder) { }
		public NSProgressIndicator (IntPtr handle) : base (handle) { }

		internal override void DecodeNib (NibCoder c)
		{
			base.DecodeNib (c);
			Style = c.Attr ("style") == "spinning" ? NSProgressIndicatorStyle.Spinning : NSProgressIndicatorStyle.Bar;
			Indeterminate = c.Bool ("indeterminate", Style == NSProgressIndicatorStyle.Spinning);
			MinValue = c.Double ("minValue") ?? 0;
			MaxValue = c.Double ("maxValue") ?? 100;
			DoubleValue = c.Double ("doubleValue") ?? 0;
			DisplayedWhenStopped = c.Bool ("displayedWhenStopped", true);
		}

		public NSProgressIndicatorStyle Style { get; set; }
		public bool Indeterminate { get; set; } = true;
		public double MinValue { get; set; } = 0;
		public double MaxValue { get; set; } = 100;
		public double DoubleValue { get; set; }
		public bool DisplayedWhenStopped { get; set; } = true;
		public bool UsesThreadedAnimation { get; set; }
		public bool Bezeled { get; set; } = true;
		public NSControlSize ControlSize { get; set; }
		public NSProgressIndicatorThickness ControlTint { get; set; }
		internal bool Animating { get; private set; }
		public void StartAnimation (NSObject sender) => Animating = true;
		public void StopAnimation (NSObject sender) => Animating = false;
		public void IncrementBy (double delta) => DoubleValue += delta;
	}

	[Register ("NSDatePicker", true)]
	public class NSDatePicker : NSControl
	{
		public NSDatePicker () { }
		public NSDatePicker (CGRect frameRect) : base (frameRect) { }
		public NSDatePicker (NSCoder coder) : base (coder) { }
		public NSDatePicker (IntPtr handle) : base (handle) { }

		NSDate date = NSDate.Now;

		internal override NSCell CreateDefaultCell () => new NSDatePickerCell ();

		internal override void DecodeNib (NibCoder c)
		{
			base.DecodeNib (c);
			if (base.Cell is NSDatePickerCell dc) {
				if (dc.decodedDate != null) date = dc.decodedDate;
				MinDate = dc.decodedMin;
				MaxDate = dc.decodedMax;
				if (dc.Elements.HasValue) DatePickerElements = dc.Elements.Value;
				DatePickerStyle = dc.StyleName == "clockAndCalendar" ? NSDatePickerStyle.ClockAndCalendar : dc.StyleName == "textField" ? NSDatePickerStyle.TextField : NSDatePickerStyle.TextFieldAndStepper;
			}
		}

		public NSDate DateValue { get => date; set => date = value ?? NSDate.Now; }
		public NSDate MinDate { get; set; }
		public NSDate MaxDate { get; set; }
		public NSDatePickerElementFlags DatePickerElements { get; set; } = NSDatePickerElementFlags.YearMonthDate | NSDatePickerElementFlags.HourMinuteSecond;
		public NSDatePickerStyle DatePickerStyle { get; set; }
		public NSDatePickerMode DatePickerMode { get; set; }
		public NSLocale Locale { get; set; }
		public NSTimeZone TimeZone { get; set; }
		public NSCalendar Calendar { get; set; }
		public double TimeInterval { get; set; }
		public bool Bezeled { get; set; } = true;
		public bool Bordered { get; set; }
		public bool DrawsBackground { get; set; }
		public NSColor TextColor { get; set; }
		public NSColor BackgroundColor { get; set; }
		[Export ("delegate")] public NSObject WeakDelegate { get; set; }

		public override NSObject ObjectValue { get => date; set => date = value as NSDate ?? date; }
		public override string StringValue { get => FormatDate (); set { if (DateTime.TryParse (value, out var d)) date = (NSDate)d; } }

		internal string FormatDate ()
		{
			var local = ((DateTime)date).ToLocalTime ();
			bool hasDate = (DatePickerElements & NSDatePickerElementFlags.YearMonthDate) != 0;
			bool hasTime = (DatePickerElements & NSDatePickerElementFlags.HourMinute) != 0;
			bool secs = (DatePickerElements & NSDatePickerElementFlags.HourMinuteSecond) == NSDatePickerElementFlags.HourMinuteSecond;
			var parts = new List<string> ();
			if (hasDate) parts.Add (local.ToString ("yyyy-MM-dd"));
			if (hasTime) parts.Add (local.ToString (secs ? "HH:mm:ss" : "HH:mm"));
			return parts.Count == 0 ? local.ToString ("yyyy-MM-dd HH:mm") : string.Join (" ", parts);
		}

		/// <summary>The user picks a date (clamped to the allowed range); the action follows.</summary>
		internal void UserPicks (DateTime local)
		{
			var d = (NSDate)DateTime.SpecifyKind (local, DateTimeKind.Local);
			if (MinDate != null && d.SecondsSinceReferenceDate < MinDate.SecondsSinceReferenceDate) d = MinDate;
			if (MaxDate != null && d.SecondsSinceReferenceDate > MaxDate.SecondsSinceReferenceDate) d = MaxDate;
			date = d;
			SendAction (Action, Target);
		}
	}

	public class NSTimeZone : NSObject
	{
		public static NSTimeZone LocalTimeZone => new NSTimeZone ();
		public static NSTimeZone SystemTimeZone => new NSTimeZone ();
		public string Name => TimeZoneInfo.Local.Id;
	}

	public class NSCalendar : NSObject
	{
		public static NSCalendar CurrentCalendar => new NSCalendar ();
	}

	[Register ("NSStepper", true)]
	public class NSStepper : NSControl
	{
		public NSStepper () { }
		public NSStepper (CGRect frameRect) : base (frameRect) { }
		public NSStepper (NSCoder coder) : base (coder) { }
		public NSStepper (IntPtr handle) : base (handle) { }
		internal override NSCell CreateDefaultCell () => new NSStepperCell ();
		NSStepperCell StepperCell => base.Cell as NSStepperCell ?? new NSStepperCell ();
		public double MinValue { get => StepperCell.MinValue; set => StepperCell.MinValue = value; }
		public double MaxValue { get => StepperCell.MaxValue; set => StepperCell.MaxValue = value; }
		public double Increment { get => StepperCell.Increment; set => StepperCell.Increment = value; }
		public bool ValueWraps { get => StepperCell.ValueWraps; set => StepperCell.ValueWraps = value; }
		public bool Autorepeat { get => StepperCell.Autorepeat; set => StepperCell.Autorepeat = value; }

		/// <summary>The user clicks the up (+1) or down (-1) arrow, or sets a value.</summary>
		internal void UserSteps (int direction)
		{
			var v = DoubleValue + direction * Increment;
			if (v > MaxValue) v = ValueWraps ? MinValue : MaxValue;
			if (v < MinValue) v = ValueWraps ? MaxValue : MinValue;
			DoubleValue = v;
			SendAction (Action, Target);
		}
	}

	[Register ("NSSlider", true)]
	public class NSSlider : NSControl
	{
		public NSSlider () { }
		public NSSlider (CGRect frameRect) : base (frameRect) { }
		public NSSlider (NSCoder coder) : base (coder) { }
		public NSSlider (IntPtr handle) : base (handle) { }
		internal override NSCell CreateDefaultCell () => new NSSliderCell ();
		NSSliderCell SliderCell => base.Cell as NSSliderCell ?? new NSSliderCell ();
		public double MinValue { get => SliderCell.MinValue; set => SliderCell.MinValue = value; }
		public double MaxValue { get => SliderCell.MaxValue; set => SliderCell.MaxValue = value; }
		public nint TickMarksCount { get; set; }
		public bool IsVertical { get; set; }
	}

	[Register ("NSLevelIndicator", true)]
	public class NSLevelIndicator : NSControl
	{
		public NSLevelIndicator () { }
		public NSLevelIndicator (NSCoder coder) : base (coder) { }
		public double MinValue { get; set; }
		public double MaxValue { get; set; } = 1;
		public double WarningValue { get; set; }
		public double CriticalValue { get; set; }
	}

	[Register ("NSImageView", true)]
	public class NSImageView : NSControl
	{
		public NSImageView () { }
		public NSImageView (CGRect frameRect) : base (frameRect) { }
		public NSImageView (NSCoder coder) : base (coder) { }
		public NSImageView (IntPtr handle) : base (handle) { }
		internal override NSCell CreateDefaultCell () => new NSImageCell ();
		public static NSImageView FromImage (NSImage image) => new NSImageView { Image = image };
		public NSImage Image { get => base.Cell.Image; set => base.Cell.Image = value; }
		public NSImageScaling ImageScaling { get; set; }
		public NSImageAlignment ImageAlignment { get; set; }
		public NSImageFrameStyle ImageFrameStyle { get; set; }
		public bool Editable { get; set; }
		public bool Animates { get; set; }
	}

	[Register ("NSBox", true)]
	public class NSBox : NSView
	{
		NSView contentView;

		public NSBox () { }
		public NSBox (CGRect frameRect) : base (frameRect) { }
		public NSBox (NSCoder coder) : base (coder) { }
		public NSBox (IntPtr handle) : base (handle) { }

		internal override void DecodeNib (NibCoder c)
		{
			base.DecodeNib (c);
			Title = c.Attr ("title") ?? "";
			if (c.Attr ("boxType") is string bt && Enum.TryParse<NSBoxType> (bt, true, out var t))
				BoxType = t;
			if (c.Attr ("titlePosition") is string tp && Enum.TryParse<NSTitlePosition> (tp, true, out var p))
				TitlePosition = p;
			if (c.Object ("contentView") is NSView v)
				ContentView = v;
		}

		public string Title { get; set; } = "Box";
		public NSBoxType BoxType { get; set; }
		public NSTitlePosition TitlePosition { get; set; } = NSTitlePosition.AtTop;
		public NSBorderType BorderType { get; set; }
		public NSColor FillColor { get; set; }
		public NSColor BorderColor { get; set; }
		public nfloat BorderWidth { get; set; }
		public nfloat CornerRadius { get; set; }
		public bool Transparent { get; set; }
		public NSFont TitleFont { get; set; }
		public CGSize ContentViewMargins { get; set; }
		public NSCell TitleCell => new NSTextFieldCell (Title);

		public NSView ContentView {
			get {
				if (contentView == null)
					ContentView = new NSView (Bounds);
				return contentView;
			}
			set {
				contentView?.RemoveFromSuperview ();
				contentView = value;
				if (value != null)
					AddSubview (value);
			}
		}
	}

	[Model]
	public class NSTabViewDelegate : NSObject, INSTabViewDelegate
	{
		[Export ("tabView:shouldSelectTabViewItem:")] public virtual bool ShouldSelectTabViewItem (NSTabView tabView, NSTabViewItem item) => true;
		[Export ("tabView:willSelectTabViewItem:")] public virtual void WillSelect (NSTabView tabView, NSTabViewItem item) { }
		[Export ("tabView:didSelectTabViewItem:")] public virtual void DidSelect (NSTabView tabView, NSTabViewItem item) { }
	}

	public interface INSTabViewDelegate { }

	[Register ("NSTabViewItem", true)]
	public class NSTabViewItem : NSObject
	{
		NSView view;

		public NSTabViewItem () { }
		public NSTabViewItem (NSObject identifier) { Identifier = identifier; }
		public NSTabViewItem (NSCoder coder) : base (coder) { }
		public NSTabViewItem (IntPtr handle) : base (handle) { }

		internal override void DecodeNib (NibCoder c)
		{
			base.DecodeNib (c);
			Label = c.Attr ("label") ?? "";
			if (c.Attr ("identifier") is string id)
				Identifier = new NSString (id);
			if (c.Object ("view") is NSView v)
				view = v;
		}

		public static NSTabViewItem GetTabViewItem (NSViewController viewController) => new NSTabViewItem { ViewController = viewController, View = viewController.View, Label = viewController.Title ?? "" };

		public string Label { get; set; } = "";
		public NSObject Identifier { get; set; }
		public string ToolTip { get; set; }
		public NSImage Image { get; set; }
		public NSColor Color { get; set; }
		public NSViewController ViewController { get; set; }
		public NSTabView TabView { get; internal set; }
		public NSTabState TabState => TabView?.Selected == this ? NSTabState.Selected : NSTabState.Background;
		public NSView InitialFirstResponder { get; set; }

		public NSView View {
			get => view;
			set {
				var shown = TabView != null && TabView.Selected == this;
				if (shown) view?.RemoveFromSuperview ();
				view = value;
				if (shown && view != null) TabView.AddSubview (view);
			}
		}
	}

	[Register ("NSTabView", true)]
	public class NSTabView : NSView
	{
		readonly List<NSTabViewItem> items = new List<NSTabViewItem> ();
		NSTabViewItem selected;

		public NSTabView () { }
		public NSTabView (CGRect frameRect) : base (frameRect) { }
		public NSTabView (NSCoder coder) : base (coder) { }
		public NSTabView (IntPtr handle) : base (handle) { }

		internal override void DecodeNib (NibCoder c)
		{
			base.DecodeNib (c);
			foreach (var o in c.Objects ("tabViewItems"))
				if (o is NSTabViewItem item)
					Add (item);
			if (c.Attr ("type") is string t && t.StartsWith ("noTabs", StringComparison.Ordinal))
				TabViewType = NSTabViewType.NoTabsNoBorder;
			if (c.Attr ("initialItem") is string init && c.Lookup (init) is NSTabViewItem first)
				Show (first);
		}

		public NSTabViewItem [] Items => items.ToArray ();
		public nint Count => items.Count;
		public NSTabViewItem Selected => selected;
		public NSTabViewType TabViewType { get; set; }
		public bool DrawsBackground { get; set; } = true;
		public bool AllowsTruncatedLabels { get; set; }
		public NSFont Font { get; set; }
		public NSControlSize ControlSize { get; set; }
		public CGRect ContentRect => Bounds;

		[Export ("delegate")] public NSObject WeakDelegate { get; set; }
		public INSTabViewDelegate Delegate { get => WeakDelegate as INSTabViewDelegate; set => WeakDelegate = (NSObject)value; }

		public void Add (NSTabViewItem tabViewItem) => Insert (tabViewItem, items.Count);

		public void Insert (NSTabViewItem tabViewItem, nint index)
		{
			items.Insert ((int)index, tabViewItem);
			tabViewItem.TabView = this;
			if (selected == null)
				Show (tabViewItem);
		}

		public void Remove (NSTabViewItem tabViewItem)
		{
			items.Remove (tabViewItem);
			if (selected == tabViewItem) {
				tabViewItem.View?.RemoveFromSuperview ();
				selected = null;
				if (items.Count > 0)
					Show (items [0]);
			}
			tabViewItem.TabView = null;
		}

		public nint IndexOf (NSTabViewItem tabViewItem) => items.IndexOf (tabViewItem);
		public nint IndexOf (NSObject identifier) => items.FindIndex (i => i.Identifier != null && i.Identifier.IsEqual (identifier));
		public NSTabViewItem Item (nint index) => items [(int)index];

		void Show (NSTabViewItem item)
		{
			if (selected?.View != null)
				selected.View.RemoveFromSuperview ();
			selected = item;
			if (item?.View != null)
				AddSubview (item.View);
		}

		/// <summary>Selects the item, asking and telling the delegate as AppKit does.</summary>
		public void Select (NSTabViewItem tabViewItem)
		{
			if (tabViewItem == null || tabViewItem == selected)
				return;
			if (WeakDelegate != null && Dispatch.TrySend (WeakDelegate, "tabView:shouldSelectTabViewItem:", out var ok, this, tabViewItem) && ok is bool b && !b)
				return;
			if (WeakDelegate != null) Dispatch.TrySend (WeakDelegate, "tabView:willSelectTabViewItem:", out _, this, tabViewItem);
			Show (tabViewItem);
			if (WeakDelegate != null) Dispatch.TrySend (WeakDelegate, "tabView:didSelectTabViewItem:", out _, this, tabViewItem);
		}

		public void SelectAt (nint index) => Select (items [(int)index]);
		public void Select (NSObject identifier) { var i = IndexOf (identifier); if (i >= 0) SelectAt (i); }
		public void SelectFirst (NSObject sender) { if (items.Count > 0) SelectAt (0); }
		public void SelectLast (NSObject sender) { if (items.Count > 0) SelectAt (items.Count - 1); }
		public void SelectNext (NSObject sender) { var i = IndexOf (selected); if (i + 1 < items.Count) SelectAt (i + 1); }
		public void SelectPrevious (NSObject sender) { var i = IndexOf (selected); if (i > 0) SelectAt (i - 1); }
	}

	[Register ("NSMatrix", true)]
	public class NSMatrix : NSControl
	{
		readonly List<List<NSCell>> columns = new List<List<NSCell>> ();
		NSCell selectedCell;

		public NSMatrix () { }
		public NSMatrix (CGRect frameRect) : base (frameRect) { }
		public NSMatrix (NSCoder coder) : base (coder) { }
		public NSMatrix (IntPtr handle) : base (handle) { }

		internal override void DecodeNib (NibCoder c)
		{
			base.DecodeNib (c);
			Mode = c.Attr ("mode") == "highlight" ? NSMatrixMode.Highlight : c.Attr ("mode") == "list" ? NSMatrixMode.List : c.Attr ("mode") == "track" ? NSMatrixMode.Track : NSMatrixMode.Radio;
			foreach (var col in c.ValueElements ("cells")) {
				var list = new List<NSCell> ();
				foreach (System.Xml.XmlNode n in col.ChildNodes)
					if (n is System.Xml.XmlElement e && c.Decode (e) is NSCell cell) {
						cell.ControlView = this;
						list.Add (cell);
					}
				columns.Add (list);
			}
			selectedCell = Cells.FirstOrDefault (x => x.State == NSCellStateValue.On) ?? (Mode == NSMatrixMode.Radio ? Cells.FirstOrDefault () : null);
		}

		public NSMatrixMode Mode { get; set; }
		public NSCell [] Cells => columns.SelectMany (x => x).ToArray ();
		public nint Rows => columns.Count == 0 ? 0 : columns.Max (c => c.Count);
		public nint Columns => columns.Count;
		public new NSCell SelectedCell => selectedCell;
		public nint SelectedRow => selectedCell == null ? -1 : columns.Select (c => c.IndexOf (selectedCell)).FirstOrDefault (i => i >= 0);
		public nint SelectedColumn => columns.FindIndex (c => c.Contains (selectedCell));
		public NSCell CellAt (nint row, nint column) => columns [(int)column] [(int)row];
		public NSCell CellWithTag (nint anInt) => Cells.FirstOrDefault (x => x.Tag == anInt);
		public void SelectCell (NSCell aCell)
		{
			selectedCell = aCell;
			if (Mode == NSMatrixMode.Radio)
				foreach (var x in Cells)
					x.State = x == aCell ? NSCellStateValue.On : NSCellStateValue.Off;
		}
		public bool SelectCellWithTag (nint anInt) { var x = CellWithTag (anInt); if (x != null) SelectCell (x); return x != null; }
		public void SelectCell (nint row, nint column) => SelectCell (CellAt (row, column));

		internal void UserClicks (NSCell cell)
		{
			if (!cell.Enabled)
				return;
			if (Mode == NSMatrixMode.Radio) SelectCell (cell); else { cell.SetNextState (); selectedCell = cell; }
			if (cell.Action != null) NSApplication.SharedApplication.SendAction (cell.Action, cell.Target, this);
			else SendAction (Action, Target);
		}
	}
}
