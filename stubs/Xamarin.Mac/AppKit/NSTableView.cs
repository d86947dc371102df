// Stand-in for the macOS host (Xamarin.Mac): table and outline views. Rows come from the data
// source (numberOfRowsInTableView:, tableView:objectValueForTableColumn:row:, or the view-based
// tableView:viewForTableColumn:row: of the delegate); selection changes are told to the delegate
// (tableViewSelectionDidChange:), and a click sends the table's action with ClickedRow/Column set.
using System;
using System.Collections.Generic;
using System.Linq;
using CoreGraphics;
using Foundation;
using MacHost;
using ObjCRuntime;

namespace AppKit
{
	public interface INSTableViewDataSource { }
	public interface INSTableViewDelegate { }
	public interface INSOutlineViewDataSource { }
	public interface INSOutlineViewDelegate { }

	[Model]
	public class NSTableViewDataSource : NSObject, INSTableViewDataSource
	{
		public NSTableViewDataSource () { }
		[Export ("numberOfRowsInTableView:")] public virtual nint GetRowCount (NSTableView tableView) => 0;
		[Export ("tableView:objectValueForTableColumn:row:")] public virtual NSObject GetObjectValue (NSTableView tableView, NSTableColumn tableColumn, nint row) => null;
		[Export ("tableView:setObjectValue:forTableColumn:row:")] public virtual void SetObjectValue (NSTableView tableView, NSObject theObject, NSTableColumn tableColumn, nint row) { }
		[Export ("tableView:sortDescriptorsDidChange:")] public virtual void SortDescriptorsChanged (NSTableView tableView, NSSortDescriptor [] oldDescriptors) { }
	}

	[Model]
	public class NSTableViewDelegate : NSObject, INSTableViewDelegate
	{
		public NSTableViewDelegate () { }
		[Export ("tableView:viewForTableColumn:row:")] public virtual NSView GetViewForItem (NSTableView tableView, NSTableColumn tableColumn, nint row) => null;
		[Export ("tableView:rowViewForRow:")] public virtual NSTableRowView CoreGetRowView (NSTableView tableView, nint row) => null;
		[Export ("tableView:willDisplayCell:forTableColumn:row:")] public virtual void WillDisplayCell (NSTableView tableView, NSObject cell, NSTableColumn tableColumn, nint row) { }
		[Export ("tableView:shouldSelectRow:")] public virtual bool ShouldSelectRow (NSTableView tableView, nint row) => true;
		[Export ("tableView:heightOfRow:")] public virtual nfloat GetRowHeight (NSTableView tableView, nint row) => 17;
		[Export ("tableViewSelectionDidChange:")] public virtual void SelectionDidChange (NSNotification notification) { }
		[Export ("tableViewSelectionIsChanging:")] public virtual void SelectionIsChanging (NSNotification notification) { }
		[Export ("tableView:shouldEditTableColumn:row:")] public virtual bool ShouldEditTableColumn (NSTableView tableView, NSTableColumn tableColumn, nint row) => false;
		[Export ("tableView:didClickTableColumn:")] public virtual void DidClickTableColumn (NSTableView tableView, NSTableColumn tableColumn) { }
	}

	[Model]
	public class NSTableViewSource : NSObject, INSTableViewDataSource, INSTableViewDelegate
	{
		public NSTableViewSource () { }
		[Export ("numberOfRowsInTableView:")] public virtual nint GetRowCount (NSTableView tableView) => 0;
		[Export ("tableView:objectValueForTableColumn:row:")] public virtual NSObject GetObjectValue (NSTableView tableView, NSTableColumn tableColumn, nint row) => null;
		[Export ("tableView:viewForTableColumn:row:")] public virtual NSView GetViewForItem (NSTableView tableView, NSTableColumn tableColumn, nint row) => null;
		[Export ("tableView:willDisplayCell:forTableColumn:row:")] public virtual void WillDisplayCell (NSTableView tableView, NSObject cell, NSTableColumn tableColumn, nint row) { }
		[Export ("tableView:shouldSelectRow:")] public virtual bool ShouldSelectRow (NSTableView tableView, nint row) => true;
		[Export ("tableViewSelectionDidChange:")] public virtual void SelectionDidChange (NSNotification notification) { }
	}

	public class NSSortDescriptor : NSObject
	{
		public NSSortDescriptor (string key, bool ascending) { Key = key; Ascending = ascending; }
		public string Key { get; }
		public bool Ascending { get; }
	}

	[Register ("NSTableRowView", true)]
	public class NSTableRowView : NSView
	{
		public NSTableRowView () { }
		public NSTableRowView (NSCoder coder) : base (coder) { }
		public bool Selected { get; set; }
	}

	[Register ("NSTableCellView", true)]
	public class NSTableCellView : NSView
	{
		public NSTableCellView () { }
		public NSTableCellView (CGRect frame) : base (frame) { }
		public NSTableCellView (NSCoder coder) : base (coder) { }
		public NSTableCellView (IntPtr handle) : base (handle) { }
		[Export ("textField")] public NSTextField TextField { get; set; }
		[Export ("imageView")] public NSImageView ImageView { get; set; }
		public NSObject ObjectValue { get; set; }
		public NSBackgroundStyle BackgroundStyle { get; set; }
	}

	[Register ("NSTableHeaderView", true)]
	public class NSTableHeaderView : NSView
	{
		public NSTableHeaderView () { }
		public NSTableHeaderView (NSCoder coder) : base (coder) { }
		public NSTableView TableView { get; set; }
	}

	[Register ("NSTableColumn", true)]
	public class NSTableColumn : NSObject
	{
		public NSTableColumn () { }
		public NSTableColumn (string identifier) { Identifier = identifier; }
		public NSTableColumn (NSCoder coder) : base (coder) { }
		public NSTableColumn (IntPtr handle) : base (handle) { }

		internal override void DecodeNib (NibCoder c)
		{
			base.DecodeNib (c);
			Identifier = c.Attr ("identifier") ?? "";
			Width = (nfloat)(c.Double ("width") ?? 100);
			MinWidth = (nfloat)(c.Double ("minWidth") ?? 10);
			MaxWidth = (nfloat)(c.Double ("maxWidth") ?? 1000);
			Hidden = c.Bool ("hidden");
			Editable = c.Bool ("editable");
			if (c.Object ("headerCell") is NSTableHeaderCell h)
				HeaderCell = h;
			if (c.Object ("dataCell") is NSCell d)
				DataCell = d;
			prototypeElement = c.ValueElements ("prototypeCellViews").FirstOrDefault ();
			prototypeCoder = c;
		}

		internal System.Xml.XmlElement prototypeElement;
		internal NibCoder prototypeCoder;

		public string Identifier { get; set; } = "";
		public string Title { get => HeaderCell.Title; set => HeaderCell.Title = value; }
		public NSTableHeaderCell HeaderCell { get; set; } = new NSTableHeaderCell ();
		public NSCell DataCell { get; set; } = new NSTextFieldCell ();
		public nfloat Width { get; set; } = 100;
		public nfloat MinWidth { get; set; } = 10;
		public nfloat MaxWidth { get; set; } = 1000;
		public bool Hidden { get; set; }
		public bool Editable { get; set; }
		public string HeaderToolTip { get; set; }
		public NSTableColumnResizing ResizingMask { get; set; }
		public NSSortDescriptor SortDescriptorPrototype { get; set; }
		public NSTableView TableView { get; internal set; }
		public virtual NSCell DataCellForRow (nint row) => DataCell;
		public void SizeToFit () { }
		public override string Description => Identifier;
	}

	[Register ("NSTableView", true)]
	public class NSTableView : NSControl
	{
		readonly List<NSTableColumn> columns = new List<NSTableColumn> ();
		internal readonly SortedSet<long> selection = new SortedSet<long> ();
		readonly Dictionary<string, Type> registeredViews = new Dictionary<string, Type> ();

		public NSTableView () { }
		public NSTableView (CGRect frameRect) : base (frameRect) { }
		public NSTableView (NSCoder coder) : base (coder) { }
		public NSTableView (NSObjectFlag t) : base (t) { }
		public NSTableView (IntPtr handle) : base (handle) { }

		internal override void DecodeNib (NibCoder c)
		{
			base.DecodeNib (c);
			foreach (var o in c.Objects ("tableColumns"))
				if (o is NSTableColumn col)
					AddColumn (col);
			AllowsMultipleSelection = c.Bool ("allowsMultipleSelection");
			AllowsEmptySelection = c.Bool ("allowsEmptySelection", true);
			UsesAlternatingRowBackgroundColors = c.Bool ("alternatingRowBackgroundColors");
			RowHeight = (nfloat)(c.Double ("rowHeight") ?? 17);
			viewBased = c.Attr ("viewBased") == "YES";
		}

		internal bool viewBased;

		[Export ("dataSource")] public NSObject WeakDataSource { get; set; }
		[Export ("delegate")] public NSObject WeakDelegate { get; set; }
		public INSTableViewDataSource DataSource { get => WeakDataSource as INSTableViewDataSource; set => WeakDataSource = (NSObject)value; }
		public INSTableViewDelegate Delegate { get => WeakDelegate as INSTableViewDelegate; set => WeakDelegate = (NSObject)value; }
		public NSTableViewSource Source { get => WeakDataSource as NSTableViewSource; set { WeakDataSource = value; WeakDelegate = value; } }

		public bool AllowsMultipleSelection { get; set; }
		public bool AllowsEmptySelection { get; set; } = true;
		public bool AllowsColumnSelection { get; set; }
		public bool AllowsColumnReordering { get; set; }
		public bool AllowsColumnResizing { get; set; } = true;
		public bool UsesAlternatingRowBackgroundColors { get; set; }
		public nfloat RowHeight { get; set; } = 17;
		public CGSize IntercellSpacing { get; set; }
		public NSColor BackgroundColor { get; set; }
		public NSColor GridColor { get; set; }
		public NSTableViewGridStyle GridStyleMask { get; set; }
		public NSTableViewSelectionHighlightStyle SelectionHighlightStyle { get; set; }
		public NSTableViewColumnAutoresizingStyle ColumnAutoresizingStyle { get; set; }
		public NSTableViewRowSizeStyle RowSizeStyle { get; set; }
		public NSTableHeaderView HeaderView { get; set; } = new NSTableHeaderView ();
		public NSView CornerView { get; set; }
		public string AutosaveName { get; set; }
		public bool AutosaveTableColumns { get; set; }
		public NSSortDescriptor [] SortDescriptors { get; set; } = new NSSortDescriptor [0];
		public Selector DoubleAction { get => DoubleActionSelector; set => DoubleActionSelector = value; }
		public nint ClickedRow { get; internal set; } = -1;
		public nint ClickedColumn { get; internal set; } = -1;
		public nint EditedRow => -1;
		public nint EditedColumn => -1;

		public NSTableColumn [] TableColumns () => columns.ToArray ();
		public nint ColumnCount => columns.Count;
		public void AddColumn (NSTableColumn tableColumn) { columns.Add (tableColumn); tableColumn.TableView = this; }
		public void RemoveColumn (NSTableColumn tableColumn) { columns.Remove (tableColumn); tableColumn.TableView = null; }
		public void MoveColumn (nint oldIndex, nint newIndex) { var c = columns [(int)oldIndex]; columns.RemoveAt ((int)oldIndex); columns.Insert ((int)newIndex, c); }
		public NSTableColumn FindTableColumn (NSString identifier) => columns.FirstOrDefault (c => c.Identifier == identifier?.ToString ());
		public nint FindColumn (NSString identifier) => columns.FindIndex (c => c.Identifier == identifier?.ToString ());
		public nint ColumnWithIdentifier (string identifier) => columns.FindIndex (c => c.Identifier == identifier);

		/// <summary>The number of rows, asked from the data source.</summary>
		public virtual nint RowCount => WeakDataSource != null && Dispatch.TrySend (WeakDataSource, "numberOfRowsInTableView:", out var r, this) ? (nint)Dispatch.Convert (r, typeof (nint)) : 0;

		public virtual void ReloadData ()
		{
			// Rows that no longer exist leave the selection, as in AppKit.
			var count = (long)RowCount;
			if (selection.RemoveWhere (r => r >= count) > 0)
				NotifySelectionChanged ();
		}

		public virtual void ReloadData (NSIndexSet rowIndexes, NSIndexSet columnIndexes) { }
		public void NoteNumberOfRowsChanged () => ReloadData ();
		public void NoteHeightOfRowsWithIndexesChanged (NSIndexSet indexSet) { }
		public void BeginUpdates () { }
		public void EndUpdates () { }
		public void InsertRows (NSIndexSet indexes, NSTableViewAnimation withAnimation) { }
		public void RemoveRows (NSIndexSet indexes, NSTableViewAnimation withAnimation) { var count = (long)RowCount; selection.RemoveWhere (r => r >= count); }
		public void ScrollRowToVisible (nint row) { }
		public void ScrollColumnToVisible (nint column) { }
		public void SizeLastColumnToFit () { }
		public override void SizeToFit () { }
		public void EditColumn (nint column, nint row, NSEvent theEvent, bool select) { }
		public void SetIndicatorImage (NSImage anImage, NSTableColumn tableColumn) { }
		public CGRect RectForRow (nint row) => new CGRect (0, row * RowHeight, Frame.Width, RowHeight);
		public nint RowAtPoint (CGPoint point) => (nint)(long)(point.Y / RowHeight);
		public nint GetRow (NSView view) => -1;
		public nint GetColumn (NSView view) => -1;

		public nint SelectedRow => selection.Count == 0 ? -1 : (nint)selection.Min;
		public nint SelectedRowCount => selection.Count;
		public nint SelectedColumn => -1;
		public NSIndexSet SelectedRows => NSIndexSet.FromArray (selection.Select (r => (nuint)(ulong)r).ToArray ());
		public bool IsRowSelected (nint row) => selection.Contains (row);

		public void SelectRow (nint row, bool byExtendingSelection)
		{
			var before = selection.ToArray ();
			if (!byExtendingSelection || !AllowsMultipleSelection)
				selection.Clear ();
			if (row >= 0)
				selection.Add (row);
			if (!before.SequenceEqual (selection))
				NotifySelectionChanged ();
		}

		public void SelectRows (NSIndexSet indexes, bool byExtendingSelection)
		{
			var before = selection.ToArray ();
			if (!byExtendingSelection)
				selection.Clear ();
			foreach (var i in indexes)
				selection.Add ((long)(ulong)i);
			if (!before.SequenceEqual (selection))
				NotifySelectionChanged ();
		}

		public void DeselectRow (nint row) { if (selection.Remove (row)) NotifySelectionChanged (); }
		public void DeselectAll (NSObject sender) { if (selection.Count > 0) { selection.Clear (); NotifySelectionChanged (); } }
		public void SelectAll (NSObject sender) { if (AllowsMultipleSelection) SelectRows (NSIndexSet.FromNSRange (new NSRange (0, RowCount)), false); }

		internal virtual void NotifySelectionChanged ()
		{
			var note = new NSNotification (new NSString (this is NSOutlineView ? "NSOutlineViewSelectionDidChangeNotification" : "NSTableViewSelectionDidChangeNotification"), this);
			if (WeakDelegate != null)
				Dispatch.TrySend (WeakDelegate, this is NSOutlineView ? "outlineViewSelectionDidChange:" : "tableViewSelectionDidChange:", out _, note);
			SelectionDidChange?.Invoke (this, EventArgs.Empty);
			NSNotificationCenter.DefaultCenter.PostNotification (note);
		}

		public event EventHandler SelectionDidChange;

		/// <summary>The user clicks a row (and a column): the delegate may refuse, then the selection changes and the action is sent.</summary>
		internal virtual bool UserClicks (nint row, nint column, bool extend, bool doubleClick)
		{
			if (row >= 0 && WeakDelegate != null && Dispatch.TrySend (WeakDelegate, ShouldSelectSelector, out var ok, ShouldSelectArgs (row)) && ok is bool b && !b)
				return false;
			SelectRow (row, extend);
			ClickedRow = row;
			ClickedColumn = column;
			if (doubleClick && DoubleAction != null)
				NSApplication.SharedApplication.SendAction (DoubleAction, Target, this);
			else
				SendAction (Action, Target);
			ClickedRow = -1;
			ClickedColumn = -1;
			return true;
		}

		internal virtual string ShouldSelectSelector => "tableView:shouldSelectRow:";
		internal virtual object [] ShouldSelectArgs (nint row) => new object [] { this, row };

		#region View-based tables
		public void RegisterNib (NSNib nib, string identifier) { }
		public void RegisterClassForView (Type itemClass, string identifier) => registeredViews [identifier] = itemClass;

		/// <summary>A cell view for the identifier: the column's prototype from the nib, or a plain NSTableCellView with a text field.</summary>
		public NSView MakeView (string identifier, NSObject owner)
		{
			if (identifier != null && registeredViews.TryGetValue (identifier, out var t))
				return (NSView)Activator.CreateInstance (t);
			foreach (var col in columns)
				if (col.prototypeElement != null) {
					foreach (System.Xml.XmlNode n in col.prototypeElement.ChildNodes)
						if (n is System.Xml.XmlElement e && (identifier == null || e.GetAttribute ("identifier") == identifier))
							return col.prototypeCoder.Instantiate (e, owner) as NSView;
				}
			var cell = new NSTableCellView { Identifier = identifier };
			cell.TextField = new NSTextField { Editable = false, Bezeled = false };
			cell.AddSubview (cell.TextField);
			return cell;
		}

		public NSView GetView (nint column, nint row, bool makeIfNecessary) => makeIfNecessary ? ViewFor (columns [(int)column], row) : null;
		public NSTableRowView GetRowView (nint row, bool makeIfNecessary) => makeIfNecessary ? new NSTableRowView { Selected = IsRowSelected (row) } : null;
		#endregion

		#region What the host shows
		internal virtual NSObject ValueFor (NSTableColumn column, nint row)
		{
			return WeakDataSource != null && Dispatch.TrySend (WeakDataSource, "tableView:objectValueForTableColumn:row:", out var v, this, column, row) ? NSObject.FromObject (v) : null;
		}

		internal virtual NSView ViewFor (NSTableColumn column, nint row)
		{
			return WeakDelegate != null && Dispatch.TrySend (WeakDelegate, "tableView:viewForTableColumn:row:", out var v, this, column, row) ? v as NSView : null;
		}

		internal virtual void WillDisplay (NSCell cell, NSTableColumn column, nint row)
		{
			if (WeakDelegate != null)
				Dispatch.TrySend (WeakDelegate, "tableView:willDisplayCell:forTableColumn:row:", out _, this, cell, column, row);
		}

		/// <summary>The text a user sees in a cell: the view's text, or the value through a copy of the column's cell.</summary>
		internal string DisplayedText (NSTableColumn column, nint row)
		{
			var view = ViewFor (column, row);
			if (view != null)
				return Describe.TextOfView (view);
			var value = ValueFor (column, row);
			var cell = (column.DataCellForRow (row)?.Copy (null) as NSCell) ?? new NSTextFieldCell ();
			cell.ObjectValue = value;
			WillDisplay (cell, column, row);
			return Describe.TextOfCell (cell, value);
		}
		#endregion
	}

	public enum NSTableViewAnimation : ulong { None = 0, Fade = 1, Gap = 2, SlideUp = 16, SlideDown = 32, SlideLeft = 48, SlideRight = 64 }

	[Model]
	public class NSOutlineViewDataSource : NSObject, INSOutlineViewDataSource
	{
		[Export ("outlineView:numberOfChildrenOfItem:")] public virtual nint GetChildrenCount (NSOutlineView outlineView, NSObject item) => 0;
		[Export ("outlineView:child:ofItem:")] public virtual NSObject GetChild (NSOutlineView outlineView, nint childIndex, NSObject item) => null;
		[Export ("outlineView:isItemExpandable:")] public virtual bool ItemExpandable (NSOutlineView outlineView, NSObject item) => false;
		[Export ("outlineView:objectValueForTableColumn:byItem:")] public virtual NSObject GetObjectValue (NSOutlineView outlineView, NSTableColumn tableColumn, NSObject item) => null;
	}

	[Model]
	public class NSOutlineViewDelegate : NSObject, INSOutlineViewDelegate
	{
		[Export ("outlineView:viewForTableColumn:item:")] public virtual NSView GetView (NSOutlineView outlineView, NSTableColumn tableColumn, NSObject item) => null;
		[Export ("outlineView:willDisplayCell:forTableColumn:item:")] public virtual void WillDisplayCell (NSOutlineView outlineView, NSObject cell, NSTableColumn tableColumn, NSObject item) { }
		[Export ("outlineView:shouldSelectItem:")] public virtual bool ShouldSelectItem (NSOutlineView outlineView, NSObject item) => true;
		[Export ("outlineViewSelectionDidChange:")] public virtual void SelectionDidChange (NSNotification notification) { }
		[Export ("outlineViewItemDidExpand:")] public virtual void ItemDidExpand (NSNotification notification) { }
		[Export ("outlineViewItemDidCollapse:")] public virtual void ItemDidCollapse (NSNotification notification) { }
	}

	/// <summary>An outline view: the rows are the expanded tree, flattened.</summary>
	[Register ("NSOutlineView", true)]
	public class NSOutlineView : NSTableView
	{
		readonly HashSet<NSObject> expanded = new HashSet<NSObject> ();
		List<(NSObject Item, int Level, NSObject Parent)> rows;

		public NSOutlineView () { }
		public NSOutlineView (CGRect frameRect) : base (frameRect) { }
		public NSOutlineView (NSCoder coder) : base (coder) { }
		public NSOutlineView (IntPtr handle) : base (handle) { }

		internal override void DecodeNib (NibCoder c)
		{
			base.DecodeNib (c);
			outlineColumnId = c.Attr ("outlineTableColumn");
			coder = c;
		}

		string outlineColumnId;
		NibCoder coder;

		public NSTableColumn OutlineTableColumn {
			get => outlineColumn ?? (outlineColumnId != null ? coder?.Lookup (outlineColumnId) as NSTableColumn : null) ?? TableColumns ().FirstOrDefault ();
			set => outlineColumn = value;
		}
		NSTableColumn outlineColumn;
		public nfloat IndentationPerLevel { get; set; } = 16;
		public bool AutosaveExpandedItems { get; set; }

		public new INSOutlineViewDataSource DataSource { get => WeakDataSource as INSOutlineViewDataSource; set => WeakDataSource = (NSObject)value; }
		public new INSOutlineViewDelegate Delegate { get => WeakDelegate as INSOutlineViewDelegate; set => WeakDelegate = (NSObject)value; }

		nint ChildCount (NSObject item) => WeakDataSource != null && Dispatch.TrySend (WeakDataSource, "outlineView:numberOfChildrenOfItem:", out var r, this, item) ? (nint)Dispatch.Convert (r, typeof (nint)) : 0;
		NSObject Child (nint i, NSObject item) => WeakDataSource != null && Dispatch.TrySend (WeakDataSource, "outlineView:child:ofItem:", out var r, this, i, item) ? NSObject.FromObject (r) : null;
		public bool IsExpandable (NSObject item) => WeakDataSource != null && Dispatch.TrySend (WeakDataSource, "outlineView:isItemExpandable:", out var r, this, item) && r is bool b && b;

		List<(NSObject Item, int Level, NSObject Parent)> Rows {
			get {
				if (rows == null) {
					rows = new List<(NSObject, int, NSObject)> ();
					Flatten (null, 0);
				}
				return rows;
			}
		}

		void Flatten (NSObject parent, int level)
		{
			var n = ChildCount (parent);
			for (nint i = 0; i < n; i++) {
				var child = Child (i, parent);
				rows.Add ((child, level, parent));
				if (child != null && expanded.Contains (child))
					Flatten (child, level + 1);
			}
		}

		public override nint RowCount => Rows.Count;
		public override void ReloadData () { rows = null; base.ReloadData (); }
		public override void ReloadData (NSIndexSet rowIndexes, NSIndexSet columnIndexes) => rows = null;
		public void ReloadItem (NSObject item, bool reloadChildren) => rows = null;
		public void ReloadItem (NSObject item) => rows = null;
		public NSObject ItemAtRow (nint row) => row >= 0 && row < Rows.Count ? Rows [(int)row].Item : null;
		public nint RowForItem (NSObject item) => Rows.FindIndex (r => r.Item != null && r.Item.IsEqual (item));
		public nint LevelForItem (NSObject item) => Rows.FirstOrDefault (r => r.Item != null && r.Item.IsEqual (item)).Level;
		public nint LevelForRow (nint row) => Rows [(int)row].Level;
		public NSObject GetParent (NSObject item) => Rows.FirstOrDefault (r => r.Item != null && r.Item.IsEqual (item)).Parent;
		public bool IsItemExpanded (NSObject item) => item != null && expanded.Contains (item);

		public void ExpandItem (NSObject item, bool expandChildren)
		{
			if (item == null || !IsExpandable (item))
				return;
			expanded.Add (item);
			rows = null;
			if (WeakDelegate != null)
				Dispatch.TrySend (WeakDelegate, "outlineViewItemDidExpand:", out _, new NSNotification (new NSString ("NSOutlineViewItemDidExpandNotification"), this));
			if (expandChildren)
				for (nint i = 0; i < ChildCount (item); i++)
					ExpandItem (Child (i, item), true);
		}

		public void ExpandItem (NSObject item) => ExpandItem (item, false);
		public void CollapseItem (NSObject item, bool collapseChildren) { expanded.Remove (item); rows = null; }
		public void CollapseItem (NSObject item) => CollapseItem (item, false);

		internal override NSObject ValueFor (NSTableColumn column, nint row)
			=> WeakDataSource != null && Dispatch.TrySend (WeakDataSource, "outlineView:objectValueForTableColumn:byItem:", out var v, this, column, ItemAtRow (row)) ? NSObject.FromObject (v) : null;

		internal override NSView ViewFor (NSTableColumn column, nint row)
			=> WeakDelegate != null && Dispatch.TrySend (WeakDelegate, "outlineView:viewForTableColumn:item:", out var v, this, column, ItemAtRow (row)) ? v as NSView : null;

		internal override void WillDisplay (NSCell cell, NSTableColumn column, nint row)
		{
			if (WeakDelegate != null)
				Dispatch.TrySend (WeakDelegate, "outlineView:willDisplayCell:forTableColumn:item:", out _, this, cell, column, ItemAtRow (row));
		}

		internal override string ShouldSelectSelector => "outlineView:shouldSelectItem:";
		internal override object [] ShouldSelectArgs (nint row) => new object [] { this, ItemAtRow (row) };
	}

	public class NSNib : NSObject
	{
		public NSNib (string nibName, NSBundle bundle) { Name = nibName; Bundle = bundle; }
		internal string Name { get; }
		internal NSBundle Bundle { get; }

		public bool InstantiateNibWithOwner (NSObject owner, out NSArray topLevelObjects)
		{
			var objs = NibLoader.Load (Name, owner);
			topLevelObjects = objs == null ? null : new NSArray (objs);
			return objs != null;
		}
	}
}
