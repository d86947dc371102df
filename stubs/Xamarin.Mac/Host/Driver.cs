// Stand-in for the macOS host (Xamarin.Mac): NSApplication.Main and the typed user actions that
// drive the program (README.md): read line by line from the file in MAC_HOST_SCRIPT, then from
// standard input, and run on the main loop as user events. Alerts and open panels wait for the
// `alert` and `open` actions; an answer typed before its prompt is kept for the next one.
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
	static class HostScreen
	{
		static string Name(NSWindow w) => w.popover != null ? "[popover]" : w.SheetParent != null ? $"[sheet] \"{w.Title}\" on \"{w.SheetParent.Title}\"" : $"[window] \"{w.Title}\"";
		public static void Shown(NSWindow w) { if (!w.prompt) HostConsole.Out(Name(w) + " opened"); }
		public static void Gone(NSWindow w, string how) { if (!w.prompt) HostConsole.Out(Name(w) + " " + how); }
	}

	static class Prompts
	{
		internal static readonly List<(NSWindow Window, NSAlert Alert, NSOpenPanel Panel)> open = new List<(NSWindow, NSAlert, NSOpenPanel)>();
		static readonly Queue<string> keptAlert = new Queue<string>(), keptPanel = new Queue<string>();

		public static nint Alert(NSAlert a, NSWindow parent, Action<nint> handler = null)
		{
			if (a.Buttons.Length == 0) a.AddButton("OK");
			a.Window.ContentView = new NSView();
			foreach (var v in new NSView[] { new NSTextField { StringValue = a.MessageText }, new NSTextField { StringValue = a.InformativeText } }
				.Concat(a.ShowsSuppressionButton ? new[] { a.SuppressionButton } : new NSButton[0]).Concat(a.Buttons))
				a.Window.ContentView.AddSubview(v);
			nint? result = null;
			a.answered = code => { Close(a.Window); result = code; handler?.Invoke(code); };
			open.Add((a.Window, a, null));
			a.Window.SheetParent = parent;
			a.Window.MakeKeyAndOrderFront(null);
			Print(a);
			if (keptAlert.Count > 0) Answer(keptAlert.Dequeue());
			if (handler == null) Wait(() => result.HasValue);
			return result ?? 0;
		}

		public static void Print(NSAlert a)
		{
			HostConsole.Out("[alert{0}] {1}", a.AlertStyle == NSAlertStyle.Critical ? " (critical)" : "", a.MessageText);
			foreach (var l in a.InformativeText.Split('\n').Where(l => l.Trim().Length > 0)) HostConsole.Out("        " + l);
			if (a.ShowsSuppressionButton) HostConsole.Out("        [{0}] {1}", a.SuppressionButton.State == NSCellStateValue.On ? "x" : " ", a.SuppressionButton.Title);
			HostConsole.Out("        buttons: " + string.Join(" ", a.Buttons.Select(b => "[" + b.Title + "]")));
		}

		public static void Answer(string spec)
		{
			var a = open.LastOrDefault(p => p.Alert != null).Alert;
			if (a == null) { keptAlert.Enqueue(spec); HostConsole.Out("  (no alert is open; the next one will be answered with {0})", spec ?? "its first button"); return; }
			var b = spec == null ? a.Buttons[0] : a.Buttons.FirstOrDefault(x => x.Title == spec) ?? a.Buttons.FirstOrDefault(x => string.Equals(x.Title, spec, StringComparison.OrdinalIgnoreCase));
			if (b == null) throw new Script.UserError("the alert has no button " + spec);
			b.PerformClick(null);
		}

		public static nint Panel(NSOpenPanel p)
		{
			nint? result = null;
			open.Add((p, null, p));
			p.Urls = new NSUrl[0];
			p.answered = code => { Close(p); result = code; };
			p.MakeKeyAndOrderFront(null);
			var kinds = string.Join(" or ", new[] { p.CanChooseFiles ? "a file" : null, p.CanChooseDirectories ? "a folder" : null }.Where(s => s != null));
			HostConsole.Out("[open panel] {0} (choose {1}{2}; button [{3}])", p.Message ?? p.Title, kinds, p.AllowsMultipleSelection ? ", several allowed" : "", p.Prompt);
			if (keptPanel.Count > 0) Choose(keptPanel.Dequeue());
			Wait(() => result.HasValue);
			return result.Value;
		}

		// open <path>[|<path>...]: checked as the panel would; "cancel" cancels.
		public static void Choose(string answer)
		{
			var p = open.LastOrDefault(x => x.Panel != null).Panel;
			if (p == null) { keptPanel.Enqueue(answer); HostConsole.Out("  (no open panel is shown; the next one will be answered with {0})", answer); return; }
			if (answer == "cancel") { p.answered(0); return; }
			var paths = answer.Split('|').Select(s => Path.GetFullPath(s.Trim().StartsWith("~/") ? HostPaths.Home + s.Trim().Substring(1) : s.Trim())).ToArray();
			foreach (var path in paths) {
				var err = Directory.Exists(path) ? (p.CanChooseDirectories ? null : "it chooses files, and this is a folder") : File.Exists(path) ? (p.CanChooseFiles ? null : "it chooses folders, and this is a file") : "no such file or folder";
				if (err != null) throw new Script.UserError(path + ": " + err + "; the panel stays open");
			}
			if (paths.Length > 1 && !p.AllowsMultipleSelection) throw new Script.UserError("the panel takes one item");
			p.Urls = paths.Select(x => new NSUrl(x, Directory.Exists(x))).ToArray();
			p.answered(1);
		}

		static void Close(NSWindow w)
		{
			open.RemoveAll(p => p.Window == w);
			w.SheetParent = null;
			w.OrderOut(null);
		}

		static void Wait(Func<bool> done)
		{
			if (Script.Ended) { HostConsole.Out("[host] no more input to answer it: the program ends"); Environment.Exit(3); }
			MainLoop.RunUntil(done, true);
		}
	}

	static class Driver
	{
		// NSApplication.Main: MainMenu.xib (or NSMainNibFile) with the application as File's Owner,
		// applicationDidFinishLaunching:, then the main loop until the application terminates.
		public static void Run(NSApplication app)
		{
			app.running = true;
			NibLoader.Load(NSBundle.MainBundle.ObjectForInfoDictionary("NSMainNibFile")?.ToString() ?? "MainMenu", app);
			MainLoop.Post(() => {
				Dispatch.TrySend(app.WeakDelegate, "applicationDidFinishLaunching:", out _, new NSNotification("NSApplicationDidFinishLaunchingNotification", app));
				Script.Start();
			});
			MainLoop.RunUntil(() => false, true);
		}
	}
}
