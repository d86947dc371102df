// Stand-in for the macOS host (Xamarin.Mac): a window's toolbar and its items (label,
// identifier, tag, target/action). Items are validated through validateToolbarItem: of their
// target, as AppKit does.
using System;
using System.Collections.Generic;
using System.Linq;
using Foundation;
using MacHost;
using ObjCRuntime;

namespace AppKit
{
	[Model]
	public class NSToolbarDelegate : NSObject, INSToolbarDelegate
	{
		[Export ("toolbar:itemForItemIdentifier:willBeInsertedIntoToolbar:")] public virtual NSToolbarItem WillInsertItem (NSToolbar toolbar, string itemIdentifier, bool willBeInserted) => null;
		[Export ("toolbarDefaultItemIdentifiers:")] public virtual string [] DefaultItemIdentifiers (NSToolbar toolbar) => new string [0];
		[Export ("toolbarAllowedItemIdentifiers:")] public virtual string [] AllowedItemIdentifiers (NSToolbar toolbar) => new string [0];
		[Export ("toolbarSelectableItemIdentifiers:")] public virtual string [] SelectableItemIdentifiers (NSToolbar toolbar) => new string [0];
	}

	public interface INSToolbarDelegate { }

	[Register ("NSToolbar", true)]
	public class NSToolbar : NSObject
	{
		readonly List<NSToolbarItem> items = new List<NSToolbarItem> ();
		readonly List<NSToolbarItem> allowed = new List<NSToolbarItem> ();

		public NSToolbar () { }
		public NSToolbar (string identifier) { Identifier = identifier; }
		public NSToolbar (NSCoder coder) : base (coder) { }
		public NSToolbar (IntPtr handle) : base (handle) { }

		internal override void DecodeNib (NibCoder c)
		{
			base.DecodeNib (c);
			Identifier = c.Attr ("identifier") ?? c.Attr ("implicitIdentifier") ?? "";
			if (c.Attr ("displayMode") is string dm && Enum.TryParse<NSToolbarDisplayMode> (dm, true, out var d))
				DisplayMode = d;
			Visible = c.Bool ("visible", true);
			foreach (var o in c.Objects ("allowedToolbarItems"))
				if (o is NSToolbarItem i)
					allowed.Add (i);
			foreach (var o in c.Objects ("defaultToolbarItems"))
				if (o is NSToolbarItem i && !items.Contains (i)) {
					items.Add (i);
					i.Toolbar = this;
				}
			foreach (var i in allowed)
				i.Toolbar = this;
		}

		public string Identifier { get; set; } = "";
		public bool Visible { get; set; } = true;
		public bool AllowsUserCustomization { get; set; }
		public bool AutosavesConfiguration { get; set; }
		public bool ShowsBaselineSeparator { get; set; } = true;
		public NSToolbarDisplayMode DisplayMode { get; set; }
		public NSToolbarSizeMode SizeMode { get; set; }
		public string SelectedItemIdentifier { get; set; }

		[Export ("delegate")] public NSObject WeakDelegate { get; set; }
		public INSToolbarDelegate Delegate { get => WeakDelegate as INSToolbarDelegate; set => WeakDelegate = (NSObject)value; }

		public NSToolbarItem [] Items => items.ToArray ();
		public NSToolbarItem [] VisibleItems => Visible ? items.Where (i => !i.IsSpace).ToArray () : new NSToolbarItem [0];

		public void InsertItem (string itemIdentifier, nint index)
		{
			var item = allowed.FirstOrDefault (i => i.Identifier == itemIdentifier);
			if (item == null && WeakDelegate != null && Dispatch.TrySend (WeakDelegate, "toolbar:itemForItemIdentifier:willBeInsertedIntoToolbar:", out var r, this, itemIdentifier, true))
				item = r as NSToolbarItem;
			item = item ?? new NSToolbarItem (itemIdentifier);
			item.Toolbar = this;
			items.Insert ((int)Math.Min ((long)index, items.Count), item);
		}

		public void RemoveItem (nint index) => items.RemoveAt ((int)index);

		/// <summary>Asks each visible item's target whether it is enabled (validateToolbarItem:).</summary>
		public void ValidateVisibleItems ()
		{
			foreach (var item in VisibleItems)
				item.Validate ();
		}
	}

	[Register ("NSToolbarItem", true)]
	public class NSToolbarItem : NSObject
	{
		EventHandler activated;

		public NSToolbarItem () { }
		public NSToolbarItem (string itemIdentifier) { Identifier = itemIdentifier ?? ""; }
		public NSToolbarItem (NSCoder coder) : base (coder) { }
		public NSToolbarItem (IntPtr handle) : base (handle) { }

		internal override void DecodeNib (NibCoder c)
		{
			base.DecodeNib (c);
			Identifier = c.Attr ("identifier") ?? c.Attr ("implicitItemIdentifier") ?? "";
			Label = c.Attr ("label") ?? "";
			PaletteLabel = c.Attr ("paletteLabel") ?? Label;
			ToolTip = c.Attr ("toolTip");
			if (c.Attr ("tag") is string t && long.TryParse (t, out var tag))
				Tag = (nint)tag;
			if (c.Attr ("image") is string img)
				Image = NSImage.ImageNamed (img);
			Enabled = c.Bool ("enabled", true);
			Autovalidates = c.Bool ("autovalidates", true);
			Selectable = c.Bool ("selectable");
			if (c.Object ("view") is NSView v)
				View = v;
		}

		public string Identifier { get; internal set; } = "";
		public string Label { get; set; } = "";
		public string PaletteLabel { get; set; } = "";
		public string ToolTip { get; set; }
		public nint Tag { get; set; }
		public NSImage Image { get; set; }
		public bool Enabled { get; set; } = true;
		public bool Autovalidates { get; set; } = true;
		public bool Bordered { get; set; }
		public NSView View { get; set; }
		public NSObject Target { get; set; }
		public Selector Action { get; set; }
		public NSToolbar Toolbar { get; internal set; }
		public nint VisibilityPriority { get; set; }
		public NSMenuItem MenuFormRepresentation { get; set; }
		internal bool Selectable { get; set; }

		internal bool IsSpace => Identifier == "NSToolbarFlexibleSpaceItem" || Identifier == "NSToolbarSpaceItem" || Identifier == "NSToolbarSeparatorItem";

		public event EventHandler Activated {
			add => activated += value;
			remove => activated -= value;
		}

		/// <summary>Sets Enabled from the target's validateToolbarItem: (an item without a target answering its action is disabled).</summary>
		public virtual void Validate ()
		{
			if (!Autovalidates || activated != null || View != null)
				return;
			var target = Action == null ? null : Target ?? NSApplication.SharedApplication.TargetForAction (Action, null, this);
			if (target == null) {
				Enabled = Action == null && Selectable;
				return;
			}
			if (Dispatch.RespondsTo (target, "validateToolbarItem:") && Dispatch.TrySend (target, "validateToolbarItem:", out var ok, this))
				Enabled = ok is bool b && b;
			else
				Enabled = true;
		}

		/// <summary>A click on the item: selection (for selectable items), then the Activated event or the action.</summary>
		internal void UserClicks ()
		{
			if (Selectable && Toolbar != null)
				Toolbar.SelectedItemIdentifier = Identifier;
			if (activated != null)
				activated (this, EventArgs.Empty);
			else if (Action != null && !NSApplication.SharedApplication.SendAction (Action, Target, this))
				HostConsole.Warn ("nothing answers {0} for toolbar item \"{1}\"", Action.Name, Label);
		}

		public override string Description => Label;
	}
}
