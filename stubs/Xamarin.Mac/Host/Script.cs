// Stand-in for the macOS host (Xamarin.Mac): the typed user actions (see README.md).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using AppKit;
using Foundation;
using ObjCRuntime;

namespace MacHost
{
	/// <summary>
	/// A background thread reads lines from the file named by MAC_HOST_SCRIPT, then from standard
	/// input, into a queue. After each line it posts an empty task to MainLoop, so the main loop
	/// wakes and drains the queue through TryTake and Execute. Execute splits a line into words,
	/// keeping double-quoted runs whole with their backslash escapes undone, and Run dispatches on
	/// the lower-cased first word; UserError messages print in parentheses, and other failures
	/// print as warnings. Find looks through shown windows front first, by outlet name, then by
	/// identifier, title, label or placeholder, trying exact case before any case. Once input ends
	/// after at least one line, a null marker becomes the end-of-input command: it terminates the
	/// application, waits up to 60 seconds for idle, and exits.
	/// </summary>
	static class Script
	{
		public sealed class UserError : Exception { public UserError(string m) : base(m) { } }
		static readonly BlockingCollection<(string Text, bool Echo)?> lines = new BlockingCollection<(string, bool)?>();
		static int started;
		static volatile bool eof;
		public static bool Ended => eof && lines.Count == 0;

		public static void Start()
		{
			if (Interlocked.Exchange(ref started, 1) == 1) return;
			new Thread(() => {
				var file = Environment.GetEnvironmentVariable("MAC_HOST_SCRIPT");
				if (!string.IsNullOrEmpty(file)) foreach (var l in File.ReadAllLines(file)) Add(l, true);
				string s;
				while ((s = Console.In.ReadLine()) != null) Add(s, Console.IsInputRedirected);
				// An empty input (launchd starts a scheduled run with /dev/null) leaves the program running until it quits itself.
				if (read == 0) return;
				eof = true;
				lines.Add(null);
				MainLoop.Post(() => { });
			}) { IsBackground = true }.Start();
		}

		static int read;
		static void Add(string s, bool echo) { read++; lines.Add((s, echo)); MainLoop.Post(() => { }); }

		public static bool TryTake(out object cmd) { cmd = null; if (started == 0 || !lines.TryTake(out var l)) return false; cmd = l ?? (object)"\0eof"; return true; }

		public static void Execute(object cmd)
		{
			if (cmd is string s && s == "\0eof") {
				HostConsole.Out("[host] end of input: quitting");
				NSApplication.SharedApplication.Terminate(null);
				MainLoop.WaitIdle(60);
				Environment.Exit(0);
			}
			var (text, echo) = ((string, bool))cmd;
			text = text.Trim();
			if (text.Length == 0 || text[0] == '#') return;
			if (echo) HostConsole.Out("> " + text);
			var w = Regex.Matches(text, "\"((?:[^\"\\\\]|\\\\.)*)\"|(\\S+)").Cast<Match>().Select(m => m.Groups[1].Success ? Regex.Unescape(m.Groups[1].Value) : m.Groups[2].Value).ToList();
			try { Run(w[0].ToLowerInvariant(), w); } catch (UserError e) { HostConsole.Out("  ({0})", e.Message); } catch (Exception e) { HostConsole.Warn("\"{0}\" failed: {1}", text, e); }
		}

		static string Arg(List<string> w, int i) => w.Count > i ? w[i] : Rest(w, i);
		static string Rest(List<string> w, int i) => w.Count > i ? string.Join(" ", w.Skip(i)) : throw new UserError("usage: " + Usage.Split('\n').FirstOrDefault(l => l.TrimStart().StartsWith(w[0]))?.Trim());

		const string Usage = @"show [window]                  what is on screen (all shown windows, or one)
  menu [item | Menu > Item]      the menu bar, or choose an item
  set <field> <text>             type text into a field and leave it (stepper/date picker: its value)
  enter <field> [text]           type text and press Return
  check <box> / uncheck <box>    tick or clear a checkbox
  click <control> [link text]    click a button or toolbar item, or the link text in a label
  pick <list> <item>             choose a popup/combo item, table row (#n or text) [column], segment, tab, radio, browser path a/b/c
  doubleclick <table> <row>      double-click a table row
  date <picker> <yyyy-MM-dd> [HH:mm[:ss]]   choose a date
  alert [button]                 answer the alert (its first button when none is named)
  open <path>[|<path>] | open cancel   answer the open panel
  close [window]                 the window's close button
  wait [seconds]                 until the program is idle (at most MAC_HOST_WAIT, 120 s), or N seconds
  quit                           the application's Quit";

		static void Run(string verb, List<string> w)
		{
			switch (verb) {
			case "help": HostConsole.Out("  " + Usage); break;
			case "show": Show(w.Count > 1 ? Rest(w, 1) : null); break;
			case "menu": if (w.Count == 1) Describe.Menu(NSApplication.SharedApplication.MainMenu, "  "); else ChooseMenu(Rest(w, 1)); break;
			case "set": {
					var o = Find(Arg(w, 1), x => x is NSTextField t && t.Editable || x is NSStepper || x is NSDatePicker);
					var v = Rest(w, 2);
					if (o is NSTextField t2) Type(t2, v, false);
					else if (o is NSStepper s) s.UserSets(double.Parse(v, CultureInfo.InvariantCulture));
					else ((NSDatePicker)o).UserPicks(Date(v, (NSDatePicker)o));
					break;
				}
			case "enter": { var t = (NSTextField)Find(Arg(w, 1), x => x is NSTextField f && f.Editable); Type(t, w.Count > 2 ? Rest(w, 2) : t.StringValue, true); break; }
			case "check":
			case "uncheck": {
					var b = (NSButton)Find(Rest(w, 1), x => x is NSButton y && y.Cell.Toggles);
					if ((b.State == NSCellStateValue.On) == (verb == "check")) HostConsole.Out("  (already {0}ed)", verb);
					else Click(b);
					break;
				}
			case "click": {
					var o = Find(w.Count > 2 ? w[1] : Rest(w, 1), x => x is NSButton || x is NSToolbarItem || x is NSTextField);
					if (w.Count > 2 && o is NSTextField t) ClickLink(t, Rest(w, 2)); else Click(o);
					break;
				}
			case "pick":
			case "doubleclick": Pick(Find(Arg(w, 1), x => x is NSPopUpButton || x is NSComboBox || x is NSTableView || x is NSSegmentedControl || x is NSTabView || x is NSMatrix || x is NSBrowser), w.Skip(2).ToList(), verb == "doubleclick"); break;
			case "date": { var d = (NSDatePicker)Find(Arg(w, 1), x => x is NSDatePicker); d.UserPicks(Date(Rest(w, 2), d)); break; }
			case "alert": Prompts.Answer(w.Count > 1 ? Rest(w, 1) : null); break;
			case "open": Prompts.Choose(Rest(w, 1)); break;
			case "close": {
					var win = w.Count > 1 ? Windows().FirstOrDefault(x => string.Equals(x.Title, Rest(w, 1), StringComparison.OrdinalIgnoreCase)) : NSApplication.SharedApplication.KeyWindow;
					if (win == null) throw new UserError("no such window is shown");
					if (win.popover != null) win.popover.PerformClose(null); else win.PerformClose(null);
					break;
				}
			case "wait":
				if (w.Count > 1) MainLoop.Sleep(double.Parse(w[1], CultureInfo.InvariantCulture));
				else if (!MainLoop.WaitIdle(double.TryParse(Environment.GetEnvironmentVariable("MAC_HOST_WAIT"), out var max) ? max : 120)) HostConsole.Out("  (still busy)");
				break;
			case "quit": NSApplication.SharedApplication.Terminate(null); break;
			default: throw new UserError("unknown action " + w[0] + "; type help");
			}
		}

		static void Show(string which)
		{
			var wins = Windows().Where(x => which == null || string.Equals(x.Title, which, StringComparison.OrdinalIgnoreCase)).ToList();
			if (wins.Count == 0) HostConsole.Out("(no window is shown)");
			foreach (var win in wins) {
				var p = Prompts.open.FirstOrDefault(x => x.Window == win);
				if (p.Alert != null) Prompts.Print(p.Alert);
				else if (p.Panel != null) HostConsole.Out("[open panel] waits for `open`");
				else Describe.Window(win);
			}
		}

		static void Type(NSTextField t, string text, bool pressReturn)
		{
			if (!t.Enabled) throw new UserError("the field is disabled");
			ClosePopovers(t);
			t.UserTypes(text, pressReturn);
		}

		static void Click(object o)
		{
			ClosePopovers(o);
			switch (o) {
			case NSButton b: if (!b.Enabled) throw new UserError("\"" + b.Title + "\" is disabled"); b.PerformClick(null); break;
			case NSToolbarItem i: i.Validate(); if (!i.Enabled) throw new UserError("\"" + i.Label + "\" is disabled"); i.UserClicks(); break;
			case NSView v: v.MouseDown(new NSEvent { Type = NSEventType.LeftMouseDown, Window = v.Window }); v.MouseUp(new NSEvent { Type = NSEventType.LeftMouseUp, Window = v.Window }); break;
			}
		}

		// A click on a link in a label: the label (or its delegate) hears textView:clickedOnLink:atIndex:
		// as from its field editor; when nothing answers, the URL opens as in AppKit.
		static void ClickLink(NSTextField t, string text)
		{
			var s = t.AttributedStringValue;
			var i = s.Value.IndexOf(text, StringComparison.OrdinalIgnoreCase);
			var link = i < 0 ? null : s.GetAttribute("NSLink", i, out _);
			if (link == null) throw new UserError("no link \"" + text + "\" in \"" + s.Value + "\"");
			ClosePopovers(t);
			if (!Dispatch.TrySend(t, "textView:clickedOnLink:atIndex:", out _, null, link, (nuint)(ulong)i) && !Dispatch.TrySend(t.WeakDelegate, "textView:clickedOnLink:atIndex:", out _, null, link, (nuint)(ulong)i))
				NSWorkspace.SharedWorkspace.OpenUrl(link as NSUrl ?? new NSUrl(link.ToString()));
		}

		static DateTime Date(string text, NSDatePicker d)
		{
			if (!DateTime.TryParseExact(text.Trim(), new[] { "yyyy-MM-dd HH:mm:ss", "yyyy-MM-dd HH:mm", "yyyy-MM-dd", "HH:mm:ss", "HH:mm" }, CultureInfo.InvariantCulture, DateTimeStyles.NoCurrentDateDefault, out var dt))
				throw new UserError("dates are yyyy-MM-dd [HH:mm[:ss]] or HH:mm[:ss]");
			var now = ((DateTime)d.DateValue).ToLocalTime();
			return DateTime.SpecifyKind(dt.Year == 1 ? now.Date + dt.TimeOfDay : text.Contains(":") ? dt : dt.Date + now.TimeOfDay, DateTimeKind.Local);
		}

		// #n is the item's index; otherwise the text (exact, any case, then contained).
		static int Index(IList<string> items, string spec)
		{
			if (spec.StartsWith("#") && int.TryParse(spec.Substring(1), out var n) && n >= 0 && n < items.Count) return n;
			var i = items.IndexOf(spec);
			if (i < 0) i = items.ToList().FindIndex(x => string.Equals(x, spec, StringComparison.OrdinalIgnoreCase));
			if (i < 0) i = items.ToList().FindIndex(x => x != null && x.IndexOf(spec, StringComparison.OrdinalIgnoreCase) >= 0);
			return i >= 0 ? i : throw new UserError("no item \"" + spec + "\" (items: " + string.Join(" | ", items.Take(20)) + ")");
		}

		static void Pick(object o, List<string> args, bool twice)
		{
			var spec = string.Join(" ", args);
			if (spec.Length == 0) throw new UserError("say which item");
			if (o is NSControl c && !c.Enabled) throw new UserError("it is disabled");
			ClosePopovers(o);
			switch (o) {
			case NSPopUpButton p: p.UserPicks(Index(p.ItemTitles(), spec)); break;
			case NSComboBox cb: cb.UserPicks(Index(cb.Values.Select(x => x.ToString()).ToList(), spec)); break;
			case NSSegmentedControl s: {
					var i = Index(s.segments.Select(x => x.Label).ToList(), spec);
					if (!s.IsEnabled(i)) throw new UserError("that segment is disabled");
					s.UserClicks(i);
					break;
				}
			case NSTabView tv: tv.Select(tv.Items[Index(tv.Items.Select(x => x.Label).ToList(), spec)]); break;
			case NSMatrix m: m.UserClicks(m.Cells[Index(m.Cells.Select(x => x.Title).ToList(), spec)]); break;
			case NSTableView t: {
					var cols = t.TableColumns().ToList();
					var col = args.Count > 1 ? cols.FindIndex(x => x.Identifier == args.Last() || x.Title == args.Last()) : -1;
					if (col >= 0) spec = string.Join(" ", args.Take(args.Count - 1));
					var rows = Enumerable.Range(0, (int)t.RowCount).Select(r => string.Join(" | ", cols.Select(x => t.Text(x, r)))).ToList();
					t.UserClicks(Index(rows, spec), Math.Max(0, col), false, twice);
					break;
				}
			case NSBrowser b: {
					var col = 0;
					foreach (var part in spec.Split('/').Where(x => x.Length > 0)) {
						if (col > 0 && b.Rows(col) == 0) MainLoop.WaitIdle(30); // the column fills in when the delegate has its items
						var items = Enumerable.Range(0, b.Rows(col)).Select(r => b.Text(r, col)).ToList();
						b.UserSelects(col, part.Split('|').Select(x => (long)Index(items, x)).ToList());
						col++;
					}
					break;
				}
			}
		}

		static void ChooseMenu(string path)
		{
			var parts = path.Split('>').Select(x => x.Trim()).ToList();
			NSMenuItem Search(NSMenu m, int k)
			{
				foreach (var i in m?.ItemArray() ?? new NSMenuItem[0]) {
					if (string.Equals(i.Title, parts[k], StringComparison.OrdinalIgnoreCase) || string.Equals(i.Title.TrimEnd('.', '\u2026'), parts[k].TrimEnd('.', '\u2026'), StringComparison.OrdinalIgnoreCase))
						if (k == parts.Count - 1) return i; else if (Search(i.Submenu, k + 1) is NSMenuItem f) return f;
					if (parts.Count == 1 && Search(i.Submenu, k) is NSMenuItem g) return g;
				}
				return null;
			}
			var item = Search(NSApplication.SharedApplication.MainMenu, 0) ?? throw new UserError("no menu item \"" + path + "\"; type menu to see them");
			if (item.HasSubmenu && item.Action == null) { Describe.Menu(item.Submenu, "  "); return; }
			if (item.Hidden || !item.Validate()) throw new UserError("menu item \"" + item.Title + "\" is disabled");
			ClosePopovers(null);
			item.Fire();
		}

		// Shown windows, front first: alerts and panels, sheets and popovers, the key window, the rest.
		public static List<NSWindow> Windows() => Prompts.open.Select(p => p.Window).Reverse().Concat(NSWindow.All.Where(x => x.SheetParent != null || x.popover != null))
			.Concat(new[] { NSApplication.SharedApplication.KeyWindow }).Concat(NSWindow.All).Where(x => x != null && x.IsVisible).Distinct().ToList();

		static IEnumerable<object> Objects(NSView v)
		{
			if (v == null || v.Hidden) yield break;
			yield return v;
			foreach (var s in v.subviews.ToList().SelectMany(Objects)) yield return s;
		}

		static IEnumerable<string> Titles(object o)
		{
			if (o is NSButton b && !(o is NSPopUpButton)) yield return b.Title;
			if (o is NSToolbarItem i) { yield return i.Label; yield return i.Identifier; }
			if (o is NSTextField t) { yield return t.PlaceholderString; if (!t.Editable) yield return t.StringValue; }
			if (o is NSView v) yield return v.Identifier;
		}

		// The control a name means, front window first: an outlet name, then an identifier, title, label or placeholder.
		static object Find(string name, Func<object, bool> usable)
		{
			var all = Windows().SelectMany(win => (win.Toolbar?.VisibleItems ?? new NSToolbarItem[0]).Cast<object>().Concat(Objects(win.ContentView))).Where(usable).ToList();
			var outlets = NibLoader.Outlets();
			foreach (var eq in new Func<string, bool>[] { x => x == name, x => string.Equals(x, name, StringComparison.OrdinalIgnoreCase) }) {
				var o = all.FirstOrDefault(x => outlets.Any(p => p.Target == x && eq(p.Name))) ?? all.FirstOrDefault(x => Titles(x).Any(eq));
				if (o != null) return o;
			}
			throw new UserError(outlets.Any(p => p.Name == name) ? name + " is not on screen now" : "nothing named \"" + name + "\" on screen");
		}

		// Transient popovers close when the user acts outside them.
		static void ClosePopovers(object target)
		{
			var win = (target as NSView)?.Window;
			foreach (var p in NSWindow.All.Where(x => x.IsVisible && x.popover != null && x != win && x.popover.Behavior != NSPopoverBehavior.ApplicationDefined).ToList()) p.popover.Close();
		}
	}
}
