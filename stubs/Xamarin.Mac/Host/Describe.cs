// Stand-in for the macOS host (Xamarin.Mac): prints what a user would see: a window's controls
// (named by outlet where a nib gives one) with their values, table rows and browser columns read
// through the program's data source and delegate, the toolbar and the menus.
using System.Collections.Generic;
using System.Linq;
using AppKit;
using Foundation;

namespace MacHost
{
	static class Describe
	{
		static string Q(string s) => "\"" + (s ?? "").Replace("\n", "\\n") + "\"";

		static string Named(object o, string kind)
		{
			var names = NibLoader.Outlets().Where(p => p.Target == o).Select(p => p.Name).Distinct().ToList();
			var off = o is NSControl c && !c.Enabled ? " (disabled)" : "";
			return (names.Count > 0 ? kind + " " + string.Join("/", names) : kind) + off;
		}

		public static void Window(NSWindow w)
		{
			HostConsole.Out("=== {0}{1} ===", Q(w.Title), w.IsKeyWindow ? " (key)" : w.SheetParent != null ? " (sheet on " + Q(w.SheetParent.Title) + ")" : "");
			if (w.Toolbar != null) {
				w.Toolbar.ValidateVisibleItems();
				HostConsole.Out("  toolbar: " + string.Join(" ", w.Toolbar.VisibleItems.Select(i => "[" + i.Label + "]" + (i.Identifier == w.Toolbar.SelectedItemIdentifier ? "*" : "") + (i.Enabled ? "" : "(disabled)"))));
			}
			var lines = new List<string>();
			Walk(w.ContentView, "  ", lines);
			foreach (var l in lines) HostConsole.Out(l);
		}

		static void Walk(NSView v, string ind, List<string> lines)
		{
			if (v == null || v.Hidden) return;
			var line = Line(v);
			if (line != null) lines.Add(ind + line);
			var inner = line != null ? ind + "  " : ind;
			switch (v) {
			case NSTableView t:
				var cols = t.TableColumns();
				lines.Add(inner + "   # | " + string.Join(" | ", cols.Select(c => c.Title.Length > 0 ? c.Title : c.Identifier)));
				for (int r = 0; r < t.RowCount && r < 50; r++) {
					var pre = t is NSOutlineView o ? new string(' ', 2 * o.LevelOf(r)) + (o.IsExpandable(o.ItemAtRow(r)) ? (o.IsItemExpanded(o.ItemAtRow(r)) ? "v " : "> ") : "") : "";
					lines.Add(string.Format("{0}{1}{2,3} | {3}{4}", inner, t.IsRowSelected(r) ? "*" : " ", r, pre, string.Join(" | ", cols.Select(c => t.Text(c, r)))));
				}
				return;
			case NSBrowser b:
				for (int c = 0; c <= b.LastColumn; c++)
					lines.Add(inner + "column " + c + ": " + string.Join(" | ", Enumerable.Range(0, b.Rows(c)).Select(r => (b.SelectedRowIndexes(c).Contains(r) ? "*" : "") + b.Text(r, c) + (b.IsLeafItem(b.GetItem(r, c)) ? "" : " >"))));
				if (b.Preview != null) { lines.Add(inner + "preview:"); foreach (var s in b.Preview.subviews.ToList()) Walk(s, inner + "  ", lines); }
				return;
			case NSControl _ when !(v is NSMatrix):
				return;
			case NSTabView tv:
				Walk(tv.Selected?.View, inner, lines);
				return;
			}
			foreach (var s in v.subviews.ToList()) Walk(s, inner, lines);
		}

		static string Line(NSView v)
		{
			switch (v) {
			case NSComboBox c: return Named(c, "combo box") + ": " + Q(c.StringValue) + "  [" + string.Join(" | ", c.Values.Select(x => x.ToString())) + "]";
			case NSSecureTextField s: return Named(s, "secure field") + ": " + (s.StringValue.Length == 0 ? "(empty)" : new string('\u2022', s.StringValue.Length));
			case NSTextField t:
				var links = t.AttributedStringValue.runs.Where(r => r.Key == "NSLink").Select(r => Q(t.AttributedStringValue.Value.Substring(r.Start, r.Length))).ToList();
				if (!t.Editable && t.StringValue.Length == 0) return null;
				return Named(t, t.Editable ? "text field" : "label") + ": " + Q(t.StringValue) + (t.Editable && t.StringValue.Length == 0 && t.PlaceholderString != null ? " (placeholder " + Q(t.PlaceholderString) + ")" : "")
					+ (t.TextColor?.Description == "red" ? " (red)" : "") + (links.Count > 0 ? "  links: " + string.Join(", ", links) : "");
			case NSPopUpButton p: return Named(p, "popup") + ": " + Q(p.TitleOfSelectedItem) + "  [" + string.Join(" | ", p.ItemTitles()) + "]";
			case NSButton b: return Named(b, b.KindName) + " " + Q(b.Title) + (b.Cell.Toggles ? ": " + (b.State == NSCellStateValue.On ? "on" : "off") : "");
			case NSSegmentedControl sc: return Named(sc, "segments") + ": " + string.Join(" ", sc.segments.Select((x, i) => "[" + x.Label + "]" + (i == sc.SelectedSegment && sc.tracking != NSSegmentSwitchTracking.Momentary ? "*" : "") + (x.Enabled ? "" : "(disabled)")));
			case NSDatePicker d: return Named(d, "date picker") + ": " + d.StringValue;
			case NSStepper st: return Named(st, "stepper") + ": " + st.DoubleValue;
			case NSMatrix m: return Named(m, "choices") + ": " + string.Join(" ", m.Cells.Select(x => "(" + (x.State == NSCellStateValue.On ? "*" : " ") + ") " + x.Title));
			case NSProgressIndicator pi:
				return pi.Style == NSProgressIndicatorStyle.Spinning || pi.Indeterminate ? (pi.Animating || pi.DisplayedWhenStopped ? Named(pi, "spinner") + ": " + (pi.Animating ? "busy" : "idle") : null)
					: Named(pi, "progress bar") + ": " + (int)(pi.DoubleValue * 100 / pi.MaxValue) + "%";
			case NSTableView t: return Named(t, t is NSOutlineView ? "outline" : "table") + " (" + t.RowCount + " rows)";
			case NSBrowser br: return Named(br, "browser");
			case NSBox box: return Named(box, "box") + " " + Q(box.Title) + ":";
			case NSTabView tv: return Named(tv, "tabs") + ": " + string.Join(" ", tv.Items.Select(i => "[" + i.Label + "]" + (i == tv.Selected ? "*" : "")));
			case NSImageView _: return null;
			case NSControl c: return Named(c, "control") + ": " + Q(c.StringValue);
			default: return null;
			}
		}

		// The text a cell shows for a value (a checkbox cell shows [x] or [ ]).
		public static string TextOf(NSCell cell, NSObject value) => value is NSNumber n && cell is NSButtonCell ? (n.Int32Value == 1 ? "[x]" : "[ ]") : value is NSImage ? "(" + value + ")" : cell.StringValue;

		public static string TextOf(NSView v) => v is NSTableCellView c && c.TextField != null ? c.TextField.StringValue : v is NSControl k ? k.StringValue : string.Join(" ", v.subviews.Select(TextOf).Where(s => s.Length > 0));

		public static void Menu(NSMenu menu, string ind)
		{
			foreach (var i in menu?.ItemArray() ?? new NSMenuItem[0]) {
				if (i.Hidden) continue;
				HostConsole.Out(ind + (i.IsSeparatorItem ? "-----" : (i.State == NSCellStateValue.On ? "\u2713 " : "") + i.Title + (i.HasSubmenu || i.Validate() ? "" : "  (disabled)")));
				if (i.HasSubmenu) Menu(i.Submenu, ind + "    ");
			}
		}
	}
}
