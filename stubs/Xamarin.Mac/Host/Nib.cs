// Stand-in for the macOS host (Xamarin.Mac): loads Interface Builder .xib files (XML) as AppKit
// loads a nib: each object is made (a customClass through its [Register] name, by its
// initWithCoder: constructor when it has one) and decodes its element; then outlets are set and
// target/action pairs wired, AwakeFromNib goes to every object and last to File's Owner, and
// windows "visible at launch" are shown. A nib is found by name anywhere under the program's folder.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;
using AppKit;
using CoreGraphics;
using Foundation;
using ObjCRuntime;

namespace MacHost
{
	/// <summary>
	/// NibLoader.Load parses the .xib, indexes every element that has an id, and decodes the
	/// top-level objects through NibLoad.Decode; id -1 is skipped, and ids -2 and -3 are bound to
	/// the owner and the shared application. Decode follows reference attributes and returns an
	/// object already made for the same id. It marks an id busy while its object is built, so a
	/// reference back to that object yields null instead of recursing. NibCoder.Create leaves
	/// itself in a thread-static pending slot for the constructor to claim with TakePending.
	/// Created records the object and queues its connections, which Connect applies once every
	/// object exists. Non-standard outlet names are kept per load, weakly referenced but alive as
	/// long as the owner is, so Script can find controls by name.
	/// </summary>
	sealed class NibLoad
	{
		public string Name;
		public NSObject Owner;
		public readonly Dictionary<string, XmlElement> Elements = new Dictionary<string, XmlElement>();
		public readonly Dictionary<string, NSObject> Objects = new Dictionary<string, NSObject>();
		public readonly List<NSObject> Created = new List<NSObject>();
		public readonly List<(NSObject Source, XmlElement Conn)> Connections = new List<(NSObject, XmlElement)>();
		public readonly List<(string Name, NSObject Target)> Outlets = new List<(string, NSObject)>();
		readonly HashSet<string> busy = new HashSet<string>();

		public NSObject Lookup(string id)
		{
			if (id == null) return null;
			if (Objects.TryGetValue(id, out var o)) return o;
			if (Elements.TryGetValue(id, out var e) && !busy.Contains(id)) return Decode(e);
			return null;
		}

		public NSObject Decode(XmlElement e)
		{
			if (e == null) return null;
			if (e.HasAttribute("reference")) return Lookup(e.GetAttribute("reference"));
			var id = e.GetAttribute("id");
			if (Objects.TryGetValue(id, out var done)) return done;
			var custom = e.GetAttribute("customClass");
			var type = custom.Length > 0 ? NibLoader.ClassNamed(custom) : null;
			if (custom.Length > 0 && type == null) HostConsole.Warn("{0}.xib: no class registered as '{1}'", Name, custom);
			type = type ?? NibLoader.DefaultClass(e.Name);
			if (type == null) return null;
			busy.Add(id);
			try { return NibCoder.Create(this, e, type); } finally { busy.Remove(id); }
		}
	}

	sealed class NibCoder : NSCoder
	{
		[ThreadStatic] static NibCoder pending;
		[ThreadStatic] static Type pendingType;
		readonly NibLoad load;
		readonly XmlElement element;
		NibCoder(NibLoad load, XmlElement e) { this.load = load; element = e; }

		public static NSObject Create(NibLoad load, XmlElement e, Type type)
		{
			var coder = new NibCoder(load, e);
			var (oc, ot) = (pending, pendingType);
			(pending, pendingType) = (coder, type);
			var f = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
			try {
				var c = type.GetConstructor(f, null, new[] { typeof(NSCoder) }, null);
				if (c != null) return (NSObject)c.Invoke(new object[] { coder });
				c = type.GetConstructor(f, null, new[] { typeof(IntPtr) }, null);
				if (c != null) return (NSObject)c.Invoke(new object[] { IntPtr.Zero });
				return (NSObject)Activator.CreateInstance(type, true);
			} catch (TargetInvocationException x) when (x.InnerException != null) {
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(x.InnerException).Throw();
				throw;
			} finally { (pending, pendingType) = (oc, ot); }
		}

		public static NibCoder TakePending(NSObject o)
		{
			if (pending == null || o.GetType() != pendingType) return null;
			var c = pending;
			pending = null;
			return c;
		}

		public static void ClearPending(NibCoder c) { if (pending == c) pending = null; }

		public void Created(NSObject o)
		{
			var id = element.GetAttribute("id");
			if (id.Length > 0) load.Objects[id] = o;
			load.Created.Add(o);
			foreach (var conn in element.ChildNodes.OfType<XmlElement>().Where(x => x.Name == "connections").SelectMany(x => x.ChildNodes.OfType<XmlElement>()))
				load.Connections.Add((o, conn));
		}

		public NibCoder In(XmlElement e) => new NibCoder(load, e);
		public string Attr(string n) => element != null && element.HasAttribute(n) ? element.GetAttribute(n) : null;
		public bool Bool(string n, bool dflt = false) => Attr(n) is string v ? v == "YES" : dflt;
		public double? Double(string n) => double.TryParse(Attr(n), NumberStyles.Float, CultureInfo.InvariantCulture, out var d) ? d : (double?)null;
		public XmlElement Child(string key) => element?.ChildNodes.OfType<XmlElement>().FirstOrDefault(x => x.GetAttribute("key") == key);
		public CGRect? Rect(string key) { var c = In(Child(key)); return c.element == null ? (CGRect?)null : new CGRect(c.Double("x") ?? 0, c.Double("y") ?? 0, c.Double("width") ?? 0, c.Double("height") ?? 0); }
		public NSDate Date(string key) => In(Child(key)).Double("timeIntervalSinceReferenceDate") is double d ? NSDate.FromTimeIntervalSinceReferenceDate(d) : null;
		public NSObject Object(string key) => load.Decode(Child(key));
		public NSObject Decode(XmlElement e) => load.Decode(e);
		public NSObject Lookup(string id) => load.Lookup(id);
		public IEnumerable<XmlElement> ValueElements(string container) => element == null ? Enumerable.Empty<XmlElement>() : element.ChildNodes.OfType<XmlElement>().Where(x => x.Name == container).SelectMany(x => x.ChildNodes.OfType<XmlElement>()).ToList();
		public IEnumerable<NSObject> Objects(string container) => ValueElements(container).Select(load.Decode).Where(o => o != null).ToList();
	}

	static class NibLoader
	{
		static readonly ConcurrentDictionary<string, Type> classes = new ConcurrentDictionary<string, Type>();
		static readonly List<WeakReference<NibLoad>> loads = new List<WeakReference<NibLoad>>();
		// A nib's outlet names live as long as its File's Owner.
		static readonly System.Runtime.CompilerServices.ConditionalWeakTable<NSObject, List<NibLoad>> kept = new System.Runtime.CompilerServices.ConditionalWeakTable<NSObject, List<NibLoad>>();
		static readonly string[] standardOutlets = { "delegate", "dataSource", "view", "window", "nextKeyView", "initialFirstResponder", "menu", "textField", "contentViewController" };

		public static Type ClassNamed(string name) => classes.GetOrAdd(name, n => AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null).ToArray(); } })
			.Where(t => typeof(NSObject).IsAssignableFrom(t)).OrderBy(t => t.GetCustomAttribute<RegisterAttribute>(false)?.Name == n ? 0 : 1).FirstOrDefault(t => t.GetCustomAttribute<RegisterAttribute>(false)?.Name == n || t.Name == n));

		public static Type DefaultClass(string element)
		{
			switch (element) {
			case "window": return typeof(NSWindow);
			case "panel": return typeof(NSPanel);
			case "view": case "customView": case "clipView": case "stackView": case "splitView": return typeof(NSView);
			case "scrollView": return typeof(NSScrollView);
			case "textField": return typeof(NSTextField);
			case "secureTextField": return typeof(NSSecureTextField);
			case "searchField": return typeof(NSSearchField);
			case "comboBox": return typeof(NSComboBox);
			case "button": return typeof(NSButton);
			case "popUpButton": return typeof(NSPopUpButton);
			case "segmentedControl": return typeof(NSSegmentedControl);
			case "progressIndicator": return typeof(NSProgressIndicator);
			case "datePicker": return typeof(NSDatePicker);
			case "stepper": return typeof(NSStepper);
			case "imageView": return typeof(NSImageView);
			case "box": return typeof(NSBox);
			case "tabView": return typeof(NSTabView);
			case "tabViewItem": return typeof(NSTabViewItem);
			case "matrix": return typeof(NSMatrix);
			case "tableView": return typeof(NSTableView);
			case "outlineView": return typeof(NSOutlineView);
			case "tableColumn": return typeof(NSTableColumn);
			case "tableCellView": return typeof(NSTableCellView);
			case "browser": return typeof(NSBrowser);
			case "toolbar": return typeof(NSToolbar);
			case "toolbarItem": return typeof(NSToolbarItem);
			case "menu": return typeof(NSMenu);
			case "menuItem": return typeof(NSMenuItem);
			case "viewController": return typeof(NSViewController);
			case "popover": return typeof(NSPopover);
			case "customObject": return typeof(NSObject);
			case "numberFormatter": return typeof(NSNumberFormatter);
			case "buttonCell": case "popUpButtonCell": return typeof(NSButtonCell);
			case "textFieldCell": case "secureTextFieldCell": case "searchFieldCell": case "comboBoxCell": case "tableHeaderCell": return typeof(NSTextFieldCell);
			case "sliderCell": return typeof(NSSliderCell);
			case "segmentedCell": case "datePickerCell": case "stepperCell": case "imageCell": case "actionCell": case "browserCell": return typeof(NSActionCell);
			default: return null;
			}
		}

		// name.xib anywhere under the program's folder (nearest first).
		public static string Find(string name) => Directory.EnumerateFiles(HostPaths.ProgramFolder, Path.GetFileName(name) + ".xib", SearchOption.AllDirectories).OrderBy(f => f.Length).FirstOrDefault();

		public static List<NSObject> Load(string name, NSObject owner)
		{
			var path = Find(name);
			if (path == null) { HostConsole.Warn("no nib file {0}.xib under {1}", name, HostPaths.ProgramFolder); return null; }
			var doc = new XmlDocument { XmlResolver = null };
			doc.Load(path);
			var load = new NibLoad { Name = name, Owner = owner };
			foreach (XmlElement e in doc.SelectNodes("//*[@id]")) load.Elements[e.GetAttribute("id")] = e;
			var top = new List<NSObject>();
			foreach (var e in doc.DocumentElement["objects"].ChildNodes.OfType<XmlElement>()) {
				var id = e.GetAttribute("id");
				if (id == "-1") continue;
				if (id == "-2" || id == "-3") {
					var o = id == "-2" ? owner : NSApplication.SharedApplication;
					load.Objects[id] = o;
					foreach (var conn in e.ChildNodes.OfType<XmlElement>().Where(x => x.Name == "connections").SelectMany(x => x.ChildNodes.OfType<XmlElement>()))
						load.Connections.Add((o, conn));
				} else if (load.Decode(e) is NSObject obj) {
					top.Add(obj);
				}
			}
			Connect(load);
			foreach (var o in load.Created.ToList()) o.AwakeFromNib();
			if (!(owner is NSApplication)) owner?.AwakeFromNib();
			if (owner is NSApplication app) app.MainMenu = app.MainMenu ?? top.OfType<NSMenu>().OrderBy(m => m.IsMain ? 0 : 1).FirstOrDefault();
			foreach (var w in top.OfType<NSWindow>().Where(w => w.visibleAtLaunch)) w.MakeKeyAndOrderFront(null);
			lock (loads) { loads.RemoveAll(r => !r.TryGetTarget(out _)); loads.Add(new WeakReference<NibLoad>(load)); if (owner != null) kept.GetOrCreateValue(owner).Add(load); }
			return top;
		}

		static void Connect(NibLoad load)
		{
			foreach (var (src, conn) in load.Connections) {
				try {
					if (conn.Name == "outlet") {
						var name = conn.GetAttribute("property");
						var dest = load.Lookup(conn.GetAttribute("destination"));
						SetOutlet(src, name, dest, load.Name);
						if (dest != null && !standardOutlets.Contains(name)) load.Outlets.Add((name, dest));
					} else if (conn.Name == "action") {
						var target = conn.GetAttribute("target") == "-1" ? null : load.Lookup(conn.GetAttribute("target"));
						var sel = new Selector(conn.GetAttribute("selector"));
						switch (src) {
						case NSTableView t when conn.GetAttribute("trigger") == "doubleAction": t.Target = target; t.DoubleAction = sel; break;
						case NSControl c: c.Target = target; c.Action = sel; break;
						case NSMenuItem m: m.Target = target; m.Action = sel; break;
						case NSToolbarItem ti: ti.Target = target; ti.Action = sel; break;
						case NSCell cell: cell.Target = target; cell.Action = sel; break;
						}
					}
				} catch (Exception x) when (!(x is OutOfMemoryException)) {
					// A failing connection is only reported, and loading goes on with the next
					// one; in AppKit an exception raised while connecting ends the load.
					HostConsole.Warn("{0}.xib: {1} {2} of {3} failed: {4}", load.Name, conn.Name, conn.GetAttribute("property") + conn.GetAttribute("selector"), src?.GetType().Name, x.Message);
				}
			}
		}

		// The property or field with [Outlet] (or [Connect], or [Export] of that name) gets the object.
		static void SetOutlet(NSObject src, string name, NSObject dest, string nib)
		{
			// An outlet name that matches no [Export] or [Connect] property with a setter, and no
			// [Outlet] field, is skipped here without a word; AppKit raises NSUnknownKeyException
			// when a nib sets a key the object does not have.
			var f = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for (var t = src?.GetType(); t != null && t != typeof(object); t = t.BaseType) {
				foreach (var p in t.GetProperties(f)) {
					var n = p.GetCustomAttribute<ExportAttribute>(false) is ExportAttribute e ? e.Selector ?? p.Name : p.GetCustomAttribute<ConnectAttribute>(false) is ConnectAttribute c ? c.Name ?? p.Name : null;
					if (n != name || p.GetSetMethod(true) == null) continue;
					if (dest != null && !p.PropertyType.IsInstanceOfType(dest))
						throw new InvalidCastException($"the outlet is a {p.PropertyType.Name} and the nib gives a {dest.GetType().Name} (customClass?)");
					p.GetSetMethod(true).Invoke(src, new object[] { dest });
					return;
				}
				var field = t.GetFields(f).FirstOrDefault(x => x.GetCustomAttribute<OutletAttribute>() != null && x.Name == name);
				if (field != null) { field.SetValue(src, dest); return; }
			}
		}

		// The outlets that loaded nibs gave, by name (for finding controls by name).
		public static List<(string Name, NSObject Target)> Outlets()
		{
			lock (loads) return loads.SelectMany(r => r.TryGetTarget(out var l) && !(l.Owner?.IsDisposed ?? false) ? l.Outlets : new List<(string, NSObject)>()).ToList();
		}
	}
}
