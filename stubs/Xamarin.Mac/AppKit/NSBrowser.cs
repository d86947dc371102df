// Stand-in for the macOS host (Xamarin.Mac): the column browser. Columns come from the item-based
// delegate (browser:numberOfChildrenOfItem:, browser:child:ofItem:, browser:isLeafItem:,
// browser:objectValueForItem:, browser:willDisplayCell:atRow:column:); choosing an item opens the
// next column or, for a leaf, the delegate's preview view controller.
using System;
using System.Collections.Generic;
using System.Linq;
using CoreGraphics;
using Foundation;
using MacHost;
using ObjCRuntime;

namespace AppKit
{
	public interface INSBrowserDelegate { }

	[Model]
	public class NSBrowserDelegate : NSObject, INSBrowserDelegate
	{
		[Export ("browser:numberOfChildrenOfItem:")] public virtual nint CountChildren (NSBrowser browser, NSObject item) => 0;
		[Export ("browser:child:ofItem:")] public virtual NSObject GetChild (NSBrowser browser, nint index, NSObject item) => null;
		[Export ("browser:isLeafItem:")] public virtual bool IsLeafItem (NSBrowser browser, NSObject item) => false;
		[Export ("browser:objectValueForItem:")] public virtual NSObject ObjectValueForItem (NSBrowser browser, NSObject item) => null;
		[Export ("browser:willDisplayCell:atRow:column:")] public virtual void WillDisplayCell (NSBrowser sender, NSObject cell, nint row, nint column) { }
		[Export ("browser:didChangeLastColumn:toColumn:")] public virtual void ColumnConfigurationDidChange (NSBrowser browser, nint oldLastColumn, nint toColumn) { }
		[Export ("rootItemForBrowser:")] public virtual NSObject RootItemForBrowser (NSBrowser browser) => null;
		[Export ("browser:previewViewControllerForLeafItem:")] public virtual NSViewController PreviewViewControllerForLeafItem (NSBrowser browser, NSObject item) => null;
	}

	[Register ("NSBrowser", true)]
	public class NSBrowser : NSControl
	{
		sealed class Column
		{
			public NSObject Parent;
			public List<NSObject> Items;
			public readonly SortedSet<long> Selected = new SortedSet<long> ();
		}

		readonly List<Column> columns = new List<Column> ();
		NSViewController previewController;
		NSView previewView;

		public NSBrowser () { }
		public NSBrowser (CGRect frameRect) : base (frameRect) { }
		public NSBrowser (NSCoder coder) : base (coder) { }
		public NSBrowser (IntPtr handle) : base (handle) { }

		internal override void DecodeNib (NibCoder c)
		{
			base.DecodeNib (c);
			AllowsMultipleSelection = c.Bool ("allowsMultipleSelection");
			Titled = c.Bool ("titled");
			SeparatesColumns = c.Bool ("separatesColumns", true);
		}

		[Export ("delegate")] public NSObject WeakDelegate { get; set; }
		public INSBrowserDelegate Delegate { get => WeakDelegate as INSBrowserDelegate; set => WeakDelegate = (NSObject)value; }

		public NSCell CellPrototype { get; set; } = new NSBrowserCell ();
		public bool Titled { get; set; }
		public bool SeparatesColumns { get; set; } = true;
		public bool AllowsMultipleSelection { get; set; }
		public bool AllowsEmptySelection { get; set; } = true;
		public bool AllowsBranchSelection { get; set; } = true;
		public bool TakesTitleFromPreviousColumn { get; set; } = true;
		public bool HasHorizontalScroller { get; set; }
		public bool SendsActionOnArrowKeys { get; set; } = true;
		public bool ReusesColumns { get; set; }
		public nfloat MinColumnWidth { get; set; } = 100;
		public nint MaxVisibleColumns { get; set; } = 3;
		public NSBrowserColumnResizingType ColumnResizingType { get; set; }
		public string PathSeparator { get; set; } = "/";
		public Selector DoubleAction { get => DoubleActionSelector; set => DoubleActionSelector = value; }
		public nint ClickedRow { get; internal set; } = -1;
		public nint ClickedColumn { get; internal set; } = -1;

		bool Has (string sel) => WeakDelegate != null && Dispatch.RespondsTo (WeakDelegate, sel);
		bool ItemBased => Has ("browser:numberOfChildrenOfItem:");

		NSObject RootItem => Has ("rootItemForBrowser:") && Dispatch.TrySend (WeakDelegate, "rootItemForBrowser:", out var r, this) ? NSObject.FromObject (r) : null;

		List<NSObject> LoadItems (Column col, int index)
		{
			var items = new List<NSObject> ();
			if (ItemBased) {
				var n = Dispatch.TrySend (WeakDelegate, "browser:numberOfChildrenOfItem:", out var r, this, col.Parent) ? (long)(nint)Dispatch.Convert (r, typeof (nint)) : 0;
				for (long i = 0; i < n; i++)
					items.Add (Dispatch.TrySend (WeakDelegate, "browser:child:ofItem:", out var child, this, (nint)i, col.Parent) ? NSObject.FromObject (child) : null);
			} else if (Has ("browser:numberOfRowsInColumn:")) {
				var n = Dispatch.TrySend (WeakDelegate, "browser:numberOfRowsInColumn:", out var r, this, (nint)index) ? (long)(nint)Dispatch.Convert (r, typeof (nint)) : 0;
				for (long i = 0; i < n; i++)
					items.Add (new NSNumber (i));
			}
			return items;
		}

		void EnsureColumnZero ()
		{
			if (columns.Count == 0)
				columns.Add (new Column { Parent = RootItem });
		}

		Column ColumnAt (nint col)
		{
			EnsureColumnZero ();
			if (col < 0 || col >= columns.Count)
				return null;
			var c = columns [(int)col];
			if (c.Items == null)
				c.Items = LoadItems (c, (int)col);
			return c;
		}

		public bool IsLeafItem (NSObject item)
		{
			if (Has ("browser:isLeafItem:"))
				return Dispatch.TrySend (WeakDelegate, "browser:isLeafItem:", out var r, this, item) && r is bool b && b;
			return false;
		}

		public nint LastColumn { get { EnsureColumnZero (); return columns.Count - 1; } set => SetLastColumn (value); }
		public nint FirstVisibleColumn => Math.Max (0, (long)LastColumn - (long)MaxVisibleColumns + 1);
		public nint LastVisibleColumn => LastColumn;
		public nint NumberOfVisibleColumns => Math.Min ((long)LastColumn + 1, (long)MaxVisibleColumns);
		public nint SelectedColumn ()
		{
			for (int i = columns.Count - 1; i >= 0; i--)
				if (columns [i].Selected.Count > 0)
					return i;
			return -1;
		}

		public NSObject ParentForItems (nint column) => ColumnAt (column)?.Parent;
		public NSObject GetItem (nint row, nint column)
		{
			var c = ColumnAt (column);
			return c == null || row < 0 || row >= c.Items.Count ? null : c.Items [(int)row];
		}
		public nint GetSelectedRow (nint column) { var c = ColumnAt (column); return c == null || c.Selected.Count == 0 ? -1 : (nint)c.Selected.Min; }
		public NSIndexSet SelectedRowIndexes (nint column) { var c = ColumnAt (column); return c == null ? new NSIndexSet () : NSIndexSet.FromArray (c.Selected.Select (r => (nuint)(ulong)r).ToArray ()); }
		public nint RowsInColumn (nint column) => ColumnAt (column)?.Items.Count ?? 0;
		public bool IsLoaded => columns.Count > 0;
		public NSCell SelectedCell => SelectedCellInColumn (SelectedColumn ());
		public NSCell SelectedCellInColumn (nint column)
		{
			var row = GetSelectedRow (column);
			return row < 0 ? null : CellFor (row, column);
		}
		public NSObject ItemAtIndexPath (NSIndexPath path) => null;
		public string ColumnTitle (nint column) => TakesTitleFromPreviousColumn && column > 0 ? TextFor (GetSelectedRow (column - 1), column - 1) : "";
		public void SetTitle (string title, nint column) { }

		public void LoadColumnZero ()
		{
			columns.Clear ();
			EnsureColumnZero ();
			ColumnAt (0);
			UpdatePreview ();
		}

		/// <summary>Reloads the column (if it exists) and makes it the last one, as AppKit does.</summary>
		public void ReloadColumn (nint column)
		{
			if (column < 0 || column >= columns.Count)
				return;
			var c = columns [(int)column];
			c.Items = LoadItems (c, (int)column);
			c.Selected.RemoveWhere (r => r >= c.Items.Count);
			var selected = c.Selected.Count == 1 ? c.Items [(int)c.Selected.Min] : null;
			TruncateAfter ((int)column);
			if (selected != null && !IsLeafItem (selected))
				columns.Add (new Column { Parent = selected });
			UpdatePreview ();
		}

		public void ValidateVisibleColumns () { }
		public void ScrollColumnToVisible (nint column) { }
		public void ScrollRowToVisible (nint row, nint column) { }
		public void ScrollColumnsLeftBy (nint shiftAmount) { }
		public void ScrollColumnsRightBy (nint shiftAmount) { }
		public void NoteHeightOfRows (NSIndexSet indexSet, nint columnIndex) { }
		public void SetWidth (nfloat columnWidth, nint columnIndex) { }
		public nfloat GetWidth (nint columnIndex) => MinColumnWidth;
		public void SetDefaultColumnWidth (nfloat columnWidth) { }

		void TruncateAfter (int column)
		{
			while (columns.Count > column + 1)
				columns.RemoveAt (columns.Count - 1);
		}

		void SetLastColumn (nint column)
		{
			EnsureColumnZero ();
			TruncateAfter ((int)Math.Max (0, (long)column));
			UpdatePreview ();
		}

		public void SelectRow (nint row, nint column) => SelectRowIndexes (new NSIndexSet (row), column);

		/// <summary>Selects rows in a column: later columns go, and a single selected branch opens the next column.</summary>
		public void SelectRowIndexes (NSIndexSet indexes, nint column)
		{
			var c = ColumnAt (column);
			if (c == null)
				return;
			c.Selected.Clear ();
			foreach (var i in indexes)
				if ((long)(ulong)i < c.Items.Count)
					c.Selected.Add ((long)(ulong)i);
			for (int i = 0; i < column; i++)
				if (columns [i].Selected.Count == 0)
					return;
			TruncateAfter ((int)column);
			if (c.Selected.Count == 1) {
				var item = c.Items [(int)c.Selected.Min];
				if (!IsLeafItem (item) && !(LeafCell ((int)c.Selected.Min, (int)column)))
					columns.Add (new Column { Parent = item });
			}
			UpdatePreview ();
		}

		bool LeafCell (int row, int column)
		{
			if (ItemBased)
				return false;
			return CellFor (row, column) is NSBrowserCell bc && bc.Leaf;
		}

		public string Path ()
		{
			var parts = new List<string> ();
			for (int i = 0; i < columns.Count; i++) {
				var row = GetSelectedRow (i);
				if (row < 0)
					break;
				parts.Add (TextFor (row, i));
			}
			return PathSeparator + string.Join (PathSeparator, parts);
		}

		public bool SetPath (string path)
		{
			LoadColumnZero ();
			int col = 0;
			foreach (var part in (path ?? "").Split (new [] { PathSeparator }, StringSplitOptions.RemoveEmptyEntries)) {
				var c = ColumnAt (col);
				if (c == null)
					return false;
				int row = Enumerable.Range (0, c.Items.Count).FirstOrDefault (r => TextFor (r, col) == part, -1);
				if (row < 0)
					return false;
				SelectRow (row, col++);
			}
			return true;
		}

		/// <summary>The cell the browser shows for a row: a copy of the prototype, filled by the delegate.</summary>
		internal NSCell CellFor (nint row, nint column)
		{
			var item = GetItem (row, column);
			var cell = (CellPrototype?.Copy (null) as NSCell) ?? new NSBrowserCell ();
			if (ItemBased && Has ("browser:objectValueForItem:") && Dispatch.TrySend (WeakDelegate, "browser:objectValueForItem:", out var v, this, item))
				cell.ObjectValue = NSObject.FromObject (v);
			if (Has ("browser:willDisplayCell:atRow:column:"))
				Dispatch.TrySend (WeakDelegate, "browser:willDisplayCell:atRow:column:", out _, this, cell, row, column);
			return cell;
		}

		internal string TextFor (nint row, nint column)
		{
			if (row < 0)
				return "";
			var item = GetItem (row, column);
			var cell = CellFor (row, column);
			var text = cell.StringValue;
			if (string.IsNullOrEmpty (text) && ItemBased && Dispatch.TrySend (WeakDelegate, "browser:objectValueForItem:", out var v, this, item))
				text = v?.ToString ();
			return text ?? "";
		}

		internal bool IsLeafAt (nint row, nint column) => ItemBased ? IsLeafItem (GetItem (row, column)) : LeafCell ((int)row, (int)column);

		internal NSView PreviewView => previewView;

		void UpdatePreview ()
		{
			var col = SelectedColumn ();
			var row = col >= 0 ? GetSelectedRow (col) : -1;
			var item = row >= 0 ? GetItem (row, col) : null;
			NSViewController vc = null;
			if (item != null && col == LastColumn && columns [(int)col].Selected.Count == 1 && IsLeafItem (item) && Has ("browser:previewViewControllerForLeafItem:"))
				vc = Dispatch.TrySend (WeakDelegate, "browser:previewViewControllerForLeafItem:", out var r, this, item) ? r as NSViewController : null;
			if (vc != null) {
				vc.RepresentedObject = item;
				var view = vc.View;
				if (view != previewView) {
					previewView?.RemoveFromSuperview ();
					previewView = view;
					if (view != null)
						AddSubview (view);
				}
			} else {
				previewView?.RemoveFromSuperview ();
				previewView = null;
			}
			previewController = vc;
		}

		/// <summary>The user chooses rows in a column: selection, the delegate's last-column notice, then the action.</summary>
		internal void UserSelects (nint column, IEnumerable<nint> rows, bool doubleClick)
		{
			var old = LastColumn;
			var set = new NSMutableIndexSet ();
			foreach (var r in rows)
				set.Add ((nuint)(ulong)(long)r);
			SelectRowIndexes (set, column);
			ClickedColumn = column;
			ClickedRow = rows.FirstOrDefault ();
			if (Has ("browser:didChangeLastColumn:toColumn:"))
				Dispatch.TrySend (WeakDelegate, "browser:didChangeLastColumn:toColumn:", out _, this, old, LastColumn);
			if (doubleClick && DoubleAction != null)
				NSApplication.SharedApplication.SendAction (DoubleAction, Target, this);
			else
				SendAction (Action, Target);
			ClickedColumn = -1;
			ClickedRow = -1;
		}
	}

	public class NSIndexPath : NSObject
	{
		public nuint [] IndexPath { get; set; } = new nuint [0];
	}
}
