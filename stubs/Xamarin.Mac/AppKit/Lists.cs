// Stand-in for the macOS host (Xamarin.Mac): menus, tables, outline views, browsers and toolbars.
// Their rows and items come from the program's data source and delegate selectors; menu items and
// toolbar items are enabled through validateMenuItem: / validateToolbarItem: of their target.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using CoreGraphics;
using Foundation;
using MacHost;
using ObjCRuntime;

namespace AppKit
{
	public class NSMenu : NSObject
	{
		readonly List<NSMenuItem> items = new List<NSMenuItem>();
		public NSMenu() { }
		public NSMenu(string title) { Title = title; }
		public NSMenu(NSCoder coder) : base(coder) { }
		internal override void DecodeNib(NibCoder c)
		{
			Title = c.Attr("title") ?? "";
			IsMain = c.Attr("systemMenu") == "main";
			foreach (var i in c.Objects("items").OfType<NSMenuItem>()) AddItem(i);
		}
		internal bool IsMain;
		public string Title { get; set; } = "";
		public nint Count => items.Count;
		public NSMenuItem[] ItemArray() => items.ToArray();
		public void AddItem(NSMenuItem item) { items.Add(item); item.Menu = this; }
		public void RemoveAllItems() => items.Clear();
	}

	public class NSMenuItem : NSObject
	{
		public NSMenuItem() { }
		public NSMenuItem(string title) { Title = title; }
		public NSMenuItem(string title, EventHandler handler) : this(title) { Activated += handler; }
		public NSMenuItem(string title, Selector action, string charCode) : this(title) { Action = action; KeyEquivalent = charCode; }
		public NSMenuItem(NSCoder coder) : base(coder) { }
		internal override void DecodeNib(NibCoder c)
		{
			Title = c.Attr("title") ?? "";
			KeyEquivalent = c.Attr("keyEquivalent") ?? "";
			if (long.TryParse(c.Attr("tag"), out var t)) Tag = (nint)t;
			State = c.Attr("state") == "on" ? NSCellStateValue.On : NSCellStateValue.Off;
			Hidden = c.Bool("hidden");
			separator = c.Bool("isSeparatorItem");
			Submenu = c.Object("submenu") as NSMenu;
		}
		bool separator;
		public static NSMenuItem SeparatorItem => new NSMenuItem { separator = true };
		public bool IsSeparatorItem => separator;
		public string Title { get; set; } = "";
		public string KeyEquivalent { get; set; } = "";
		public nint Tag { get; set; }
		public NSCellStateValue State { get; set; }
		public bool Hidden { get; set; }
		public bool Enabled { get; set; } = true;
		public NSObject Target { get; set; }
		public Selector Action { get; set; }
		public NSMenu Submenu { get; set; }
		public bool HasSubmenu => Submenu != null;
		public NSMenu Menu { get; internal set; }
		public event EventHandler Activated;
		// AppKit's auto-enabling: something must answer the action; its validateMenuItem: may say no.
		internal bool Validate()
		{
			if (separator || !Enabled) return false;
			if (Activated != null || (Submenu != null && Action == null)) return true;
			var target = Action == null ? null : NSApplication.SharedApplication.TargetForAction(Action, Target);
			return target != null && Dispatch.Bool(target, "validateMenuItem:", true, this);
		}

		internal void Fire()
		{
			if (Activated != null) Activated(this, EventArgs.Empty);
			else NSApplication.SharedApplication.SendAction(Action, Target, this);
		}
	}

	[Model] public class NSTableViewDataSource : NSObject
	{
		[Export("numberOfRowsInTableView:")] public virtual nint GetRowCount(NSTableView tableView) => 0;
		[Export("tableView:objectValueForTableColumn:row:")] public virtual NSObject GetObjectValue(NSTableView tableView, NSTableColumn column, nint row) => null;
	}

	[Model] public class NSTableViewDelegate : NSObject
	{
		[Export("tableView:viewForTableColumn:row:")] public virtual NSView GetViewForItem(NSTableView tableView, NSTableColumn column, nint row) => null;
		[Export("tableViewSelectionDidChange:")] public virtual void SelectionDidChange(NSNotification notification) { }
	}

	public class NSTableCellView : NSView
	{
		public NSTableCellView() { }
		public NSTableCellView(NSCoder coder) : base(coder) { }
		[Export("textField")] public NSTextField TextField { get; set; }
	}

	public class NSTableColumn : NSObject
	{
		public NSTableColumn() { }
		public NSTableColumn(string identifier) { Identifier = identifier; }
		public NSTableColumn(NSCoder coder) : base(coder) { }
		internal override void DecodeNib(NibCoder c)
		{
			Identifier = c.Attr("identifier") ?? "";
			HeaderCell = c.Object("headerCell") as NSTextFieldCell ?? HeaderCell;
			DataCell = c.Object("dataCell") as NSCell ?? DataCell;
		}
		public string Identifier { get; set; } = "";
		public string Title { get => HeaderCell.Title; set => HeaderCell.Title = value; }
		public NSTextFieldCell HeaderCell { get; set; } = new NSTextFieldCell();
		public NSCell DataCell { get; set; } = new NSTextFieldCell();
	}

	public class NSTableView : NSControl
	{
		readonly List<NSTableColumn> columns = new List<NSTableColumn>();
		internal readonly SortedSet<long> selection = new SortedSet<long>();
		public NSTableView() { }
		public NSTableView(NSCoder coder) : base(coder) { }
		internal override void DecodeNib(NibCoder c)
		{
			base.DecodeNib(c);
			foreach (var col in c.Objects("tableColumns").OfType<NSTableColumn>()) AddColumn(col);
			AllowsMultipleSelection = c.Bool("allowsMultipleSelection");
		}
		[Export("dataSource")] public NSObject WeakDataSource { get; set; }
		[Export("delegate")] public NSObject WeakDelegate { get; set; }
		public NSObject DataSource { get => WeakDataSource; set => WeakDataSource = value; }
		public NSObject Delegate { get => WeakDelegate; set => WeakDelegate = value; }
		public bool AllowsMultipleSelection { get; set; }
		public Selector DoubleAction { get; set; }
		public nint ClickedRow { get; private set; } = -1;
		public nint ClickedColumn { get; private set; } = -1;
		public NSTableColumn[] TableColumns() => columns.ToArray();
		public nint ColumnCount => columns.Count;
		public void AddColumn(NSTableColumn c) => columns.Add(c);
		public NSTableColumn FindTableColumn(NSString identifier) => columns.FirstOrDefault(c => c.Identifier == identifier);
		public virtual nint RowCount => (nint)Dispatch.Long(WeakDataSource, "numberOfRowsInTableView:", this);
		/// <summary>
		/// This stub keeps only rows below the new row count and posts the selection-changed
		/// message if any were dropped; it does not reload any views or cells of its own.
		/// </summary>
		public virtual void ReloadData() { var n = (long)RowCount; if (selection.RemoveWhere(r => r >= n) > 0) Changed(); }
		/// <summary>
		/// The body is empty, so no cell is reloaded here, unlike AppKit, which reloads the cells
		/// at the given rows and columns.
		/// </summary>
		public void ReloadData(NSIndexSet rows, NSIndexSet columns) { }
		public nint SelectedRow => selection.Count == 0 ? -1 : (nint)selection.Min;
		public nint SelectedRowCount => selection.Count;
		public NSIndexSet SelectedRows { get { var s = new NSIndexSet(); s.set.UnionWith(selection); return s; } }
		public bool IsRowSelected(nint row) => selection.Contains(row);
		public void SelectRow(nint row, bool extend)
		{
			var before = selection.ToArray();
			if (!extend || !AllowsMultipleSelection) selection.Clear();
			if (row >= 0) selection.Add(row);
			if (!before.SequenceEqual(selection)) Changed();
		}
		public void SelectRows(NSIndexSet rows, bool extend) { if (!extend) selection.Clear(); selection.UnionWith(rows.set); Changed(); }
		/// <summary>
		/// Nothing scrolls in this stub, unlike AppKit, which scrolls the enclosing clip view until
		/// the row shows.
		/// </summary>
		public void ScrollRowToVisible(nint row) { }
		/// <summary>
		/// Rows are a fixed 17 points high at y = 17 × row (row 3 starts at 51), ignoring row
		/// height and intercell spacing, which AppKit uses for this rectangle.
		/// </summary>
		public CGRect RectForRow(nint row) => new CGRect(0, 17.0 * row, Frame.Width, 17);
		/// <summary>
		/// Only the grandparent is checked, unlike AppKit, which returns the nearest ancestor
		/// scroll view at any depth.
		/// </summary>
		public NSScrollView EnclosingScrollView => Superview?.Superview as NSScrollView;
		void Changed() => Dispatch.TrySend(WeakDelegate, this is NSOutlineView ? "outlineViewSelectionDidChange:" : "tableViewSelectionDidChange:", out _, new NSNotification("NSTableViewSelectionDidChangeNotification", this));

		// A click on a row: the selection changes, then the action goes out with ClickedRow/Column set.
		internal void UserClicks(nint row, nint column, bool extend, bool twice)
		{
			SelectRow(row, extend);
			ClickedRow = row;
			ClickedColumn = column;
			try { NSApplication.SharedApplication.SendAction(twice ? DoubleAction : Action, Target, this); } finally { ClickedRow = ClickedColumn = -1; }
		}

		internal virtual object Item(nint row) => row;
		internal virtual NSObject ValueFor(NSTableColumn c, nint row) => Dispatch.TrySend(WeakDataSource, "tableView:objectValueForTableColumn:row:", out var v, this, c, row) ? NSObject.FromObject(v) : null;
		internal virtual NSView ViewFor(NSTableColumn c, nint row) => Dispatch.TrySend(WeakDelegate, "tableView:viewForTableColumn:row:", out var v, this, c, row) ? v as NSView : null;
		internal virtual string WillDisplay => "tableView:willDisplayCell:forTableColumn:row:";

		// The text a user sees in a cell: a view's text, or the value shown through a copy of the column's cell.
		internal string Text(NSTableColumn c, nint row)
		{
			var view = ViewFor(c, row);
			if (view != null) return Describe.TextOf(view);
			var value = ValueFor(c, row);
			var cell = (NSCell)c.DataCell.Copy(null);
			cell.ObjectValue = value;
			Dispatch.TrySend(WeakDelegate, WillDisplay, out _, this, cell, c, Item(row));
			return Describe.TextOf(cell, value);
		}
	}

	public class NSOutlineView : NSTableView
	{
		/// <summary>
		/// Nothing in this stub adds to this set, so Rows lists only top-level items and
		/// IsItemExpanded stays false, unlike AppKit, where expanding an item shows its children.
		/// </summary>
		readonly HashSet<NSObject> expanded = new HashSet<NSObject>();
		public NSOutlineView() { }
		public NSOutlineView(NSCoder coder) : base(coder) { }
		List<(NSObject Item, int Level)> Rows()
		{
			var rows = new List<(NSObject, int)>();
			void Add(NSObject parent, int level)
			{
				var n = Dispatch.Long(WeakDataSource, "outlineView:numberOfChildrenOfItem:", this, parent);
				for (long i = 0; i < n; i++) {
					var child = NSObject.FromObject(Dispatch.Send(WeakDataSource, "outlineView:child:ofItem:", this, (nint)i, parent));
					rows.Add((child, level));
					if (child != null && expanded.Contains(child)) Add(child, level + 1);
				}
			}
			Add(null, 0);
			return rows;
		}
		public override nint RowCount => Rows().Count;
		public NSObject ItemAtRow(nint row) => row >= 0 && row < RowCount ? Rows()[(int)row].Item : null;
		internal int LevelOf(nint row) => Rows()[(int)row].Level;
		public bool IsExpandable(NSObject item) => Dispatch.Bool(WeakDataSource, "outlineView:isItemExpandable:", false, this, item);
		public bool IsItemExpanded(NSObject item) => item != null && expanded.Contains(item);
		internal override object Item(nint row) => ItemAtRow(row);
		internal override NSObject ValueFor(NSTableColumn c, nint row) => Dispatch.TrySend(WeakDataSource, "outlineView:objectValueForTableColumn:byItem:", out var v, this, c, ItemAtRow(row)) ? NSObject.FromObject(v) : null;
		internal override NSView ViewFor(NSTableColumn c, nint row) => Dispatch.TrySend(WeakDelegate, "outlineView:viewForTableColumn:item:", out var v, this, c, ItemAtRow(row)) ? v as NSView : null;
		internal override string WillDisplay => "outlineView:willDisplayCell:forTableColumn:item:";
	}

	// Columns come from the item-based delegate (browser:numberOfChildrenOfItem:, browser:child:ofItem:,
	// browser:isLeafItem:, browser:objectValueForItem:); choosing a branch opens the next column, a
	// leaf shows the delegate's preview view controller.
	public class NSBrowser : NSControl
	{
		readonly List<(NSObject Parent, List<NSObject> Items, SortedSet<long> Selected)> columns = new List<(NSObject, List<NSObject>, SortedSet<long>)>();
		public NSBrowser() { }
		public NSBrowser(NSCoder coder) : base(coder) { }
		internal override void DecodeNib(NibCoder c) { base.DecodeNib(c); AllowsMultipleSelection = c.Bool("allowsMultipleSelection"); }
		[Export("delegate")] public NSObject WeakDelegate { get; set; }
		public NSObject Delegate { get => WeakDelegate; set => WeakDelegate = value; }
		public NSCell CellPrototype { get; set; } = new NSCell();
		public bool Titled { get; set; }
		public bool SeparatesColumns { get; set; }
		public bool AllowsMultipleSelection { get; set; }
		internal NSView Preview;

		List<NSObject> Load(NSObject parent)
		{
			var n = Dispatch.Long(WeakDelegate, "browser:numberOfChildrenOfItem:", this, parent);
			var list = new List<NSObject>();
			for (long i = 0; i < n; i++) list.Add(NSObject.FromObject(Dispatch.Send(WeakDelegate, "browser:child:ofItem:", this, (nint)i, parent)));
			return list;
		}

		void EnsureColumnZero() { if (columns.Count == 0) columns.Add((null, Load(null), new SortedSet<long>())); }
		public nint LastColumn { get { EnsureColumnZero(); return columns.Count - 1; } }
		public nint SelectedColumn() { for (int i = columns.Count - 1; i >= 0; i--) if (columns[i].Selected.Count > 0) return i; return -1; }
		public NSObject ParentForItems(nint col) { EnsureColumnZero(); return col < columns.Count ? columns[(int)col].Parent : null; }
		public NSObject GetItem(nint row, nint col) { EnsureColumnZero(); return col < columns.Count && row >= 0 && row < columns[(int)col].Items.Count ? columns[(int)col].Items[(int)row] : null; }
		internal int Rows(nint col) { EnsureColumnZero(); return col < columns.Count ? columns[(int)col].Items.Count : 0; }
		public NSIndexSet SelectedRowIndexes(nint col) { var s = new NSIndexSet(); if (col >= 0 && col < columns.Count) s.set.UnionWith(columns[(int)col].Selected); return s; }
		public bool IsLeafItem(NSObject item) => Dispatch.Bool(WeakDelegate, "browser:isLeafItem:", false, this, item);

		// reloadColumn: reloads the column and makes it the last one.
		public void ReloadColumn(nint col)
		{
			if (col < 0 || col >= columns.Count) return;
			var c = columns[(int)col];
			var items = Load(c.Parent);
			c.Selected.RemoveWhere(r => r >= items.Count);
			columns[(int)col] = (c.Parent, items, c.Selected);
			Select((int)col, c.Selected.ToList());
		}

		void Select(int col, List<long> rows)
		{
			var c = columns[col];
			c.Selected.Clear();
			c.Selected.UnionWith(rows);
			columns.RemoveRange(col + 1, columns.Count - col - 1);
			var item = rows.Count == 1 ? c.Items[(int)rows[0]] : null;
			if (item != null && !IsLeafItem(item)) columns.Add((item, Load(item), new SortedSet<long>()));
			Preview?.RemoveFromSuperview();
			Preview = null;
			if (item != null && IsLeafItem(item) && Dispatch.TrySend(WeakDelegate, "browser:previewViewControllerForLeafItem:", out var vc, this, item) && vc is NSViewController pvc) {
				pvc.RepresentedObject = item;
				Preview = pvc.View;
				if (Preview != null) AddSubview(Preview);
			}
		}

		public void SelectRow(nint row, nint col) { EnsureColumnZero(); Select((int)col, new List<long> { row }); }

		internal void UserSelects(int col, List<long> rows)
		{
			var old = LastColumn;
			Select(col, rows);
			Dispatch.TrySend(WeakDelegate, "browser:didChangeLastColumn:toColumn:", out _, this, old, LastColumn);
			SendAction(Action, Target);
		}

		internal string Text(nint row, nint col)
		{
			var item = GetItem(row, col);
			var cell = (NSCell)CellPrototype.Copy(null);
			if (Dispatch.TrySend(WeakDelegate, "browser:objectValueForItem:", out var v, this, item)) cell.ObjectValue = NSObject.FromObject(v) ?? NSString.Empty;
			Dispatch.TrySend(WeakDelegate, "browser:willDisplayCell:atRow:column:", out _, this, cell, row, col);
			return cell.StringValue;
		}
	}

	public class NSToolbar : NSObject
	{
		readonly List<NSToolbarItem> items = new List<NSToolbarItem>();
		public NSToolbar() { }
		public NSToolbar(NSCoder coder) : base(coder) { }
		internal override void DecodeNib(NibCoder c)
		{
			c.Objects("allowedToolbarItems").ToList();
			foreach (var i in c.Objects("defaultToolbarItems").OfType<NSToolbarItem>().Distinct()) { items.Add(i); i.Toolbar = this; }
		}
		public NSToolbarItem[] Items => items.ToArray();
		/// <summary>
		/// The same list as Items, unlike AppKit, where items moved to the overflow menu are left
		/// out of the visible items.
		/// </summary>
		public NSToolbarItem[] VisibleItems => items.ToArray();
		public string SelectedItemIdentifier { get; set; }
		public void ValidateVisibleItems() { foreach (var i in items) i.Validate(); }
	}

	public class NSToolbarItem : NSObject
	{
		public NSToolbarItem() { }
		public NSToolbarItem(string identifier) { Identifier = identifier; }
		public NSToolbarItem(NSCoder coder) : base(coder) { }
		internal override void DecodeNib(NibCoder c)
		{
			Identifier = c.Attr("identifier") ?? c.Attr("implicitItemIdentifier") ?? "";
			Label = c.Attr("label") ?? "";
			if (long.TryParse(c.Attr("tag"), out var t)) Tag = (nint)t;
			Selectable = c.Bool("selectable");
		}
		public string Identifier { get; private set; } = "";
		public string Label { get; set; } = "";
		public nint Tag { get; set; }
		public bool Enabled { get; set; } = true;
		public NSObject Target { get; set; }
		public Selector Action { get; set; }
		internal bool Selectable;
		internal NSToolbar Toolbar;

		public virtual void Validate()
		{
			var target = Action == null ? null : NSApplication.SharedApplication.TargetForAction(Action, Target);
			Enabled = target != null && Dispatch.Bool(target, "validateToolbarItem:", true, this);
		}

		internal void UserClicks()
		{
			if (Selectable && Toolbar != null) Toolbar.SelectedItemIdentifier = Identifier;
			NSApplication.SharedApplication.SendAction(Action, Target, this);
		}
	}
}
