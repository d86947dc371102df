// Stand-in for the macOS host (Xamarin.Mac): menus and menu items (tags, states, key
// equivalents, submenus). An item is enabled when its target answers its action and, if the
// target validates menu items (validateMenuItem:), says yes, as with AppKit's auto-enabling.
using System;
using System.Collections.Generic;
using System.Linq;
using Foundation;
using MacHost;
using ObjCRuntime;

namespace AppKit
{
	[Model]
	public class NSMenuDelegate : NSObject, INSMenuDelegate
	{
		[Export ("menuWillOpen:")] public virtual void MenuWillOpen (NSMenu menu) { }
		[Export ("menuDidClose:")] public virtual void MenuDidClose (NSMenu menu) { }
		[Export ("menuNeedsUpdate:")] public virtual void MenuNeedsUpdate (NSMenu menu) { }
	}

	public interface INSMenuDelegate { }

	[Register ("NSMenu", true)]
	public class NSMenu : NSObject
	{
		readonly List<NSMenuItem> items = new List<NSMenuItem> ();

		public NSMenu () { }
		public NSMenu (string aTitle) { Title = aTitle ?? ""; }
		public NSMenu (NSCoder coder) : base (coder) { }
		public NSMenu (IntPtr handle) : base (handle) { }

		internal override void DecodeNib (NibCoder c)
		{
			base.DecodeNib (c);
			Title = c.Attr ("title") ?? "";
			AutoEnablesItems = c.Bool ("autoenablesItems", true);
			SystemMenu = c.Attr ("systemMenu");
			foreach (var o in c.Objects ("items"))
				if (o is NSMenuItem item)
					AddItem (item);
		}

		internal string SystemMenu { get; set; }
		public string Title { get; set; } = "";
		public bool AutoEnablesItems { get; set; } = true;
		public bool ShowsStateColumn { get; set; } = true;
		public NSFont Font { get; set; }
		public nfloat MinimumWidth { get; set; }
		public NSMenu Supermenu { get; internal set; }
		public NSMenuItem HighlightedItem => null;

		[Export ("delegate")] public NSObject WeakDelegate { get; set; }
		public INSMenuDelegate Delegate { get => WeakDelegate as INSMenuDelegate; set => WeakDelegate = (NSObject)value; }

		public nint Count => items.Count;
		public NSMenuItem [] Items { get => items.ToArray (); set { RemoveAllItems (); foreach (var i in value ?? new NSMenuItem [0]) AddItem (i); } }
		public NSMenuItem [] ItemArray () => items.ToArray ();
		public NSMenuItem ItemAt (nint index) => index >= 0 && index < items.Count ? items [(int)index] : null;
		public NSMenuItem ItemWithTag (nint tag) => items.FirstOrDefault (i => i.Tag == tag);
		public NSMenuItem ItemWithTitle (string title) => items.FirstOrDefault (i => i.Title == title);
		public nint IndexOf (NSMenuItem item) => items.IndexOf (item);
		public nint IndexOf (string title) => items.FindIndex (i => i.Title == title);
		public nint IndexOf (nint tag) => items.FindIndex (i => i.Tag == tag);
		public nint IndexOfItemWithSubmenu (NSMenu submenu) => items.FindIndex (i => i.Submenu == submenu);
		public nint IndexOfItem (NSObject target, Selector actionSelector) => items.FindIndex (i => i.Target == target && i.Action == actionSelector);
		public nint IndexOfItem (NSObject obj) => items.FindIndex (i => i.RepresentedObject != null && i.RepresentedObject.IsEqual (obj));

		public void AddItem (NSMenuItem newItem) => InsertItem (newItem, items.Count);

		public NSMenuItem AddItem (string title, Selector action, string charCode)
		{
			var item = new NSMenuItem (title, action, charCode);
			AddItem (item);
			return item;
		}

		public void InsertItem (NSMenuItem newItem, nint index)
		{
			if (newItem.Menu != null && newItem.Menu != this)
				throw new ObjCException ("NSInternalInconsistencyException: Item to be inserted into menu already is in another menu");
			items.Insert ((int)index, newItem);
			newItem.Menu = this;
		}

		public NSMenuItem InsertItem (string title, Selector action, string charCode, nint index)
		{
			var item = new NSMenuItem (title, action, charCode);
			InsertItem (item, index);
			return item;
		}

		public void RemoveItem (NSMenuItem item) { if (items.Remove (item)) item.Menu = null; }
		public void RemoveItemAt (nint index) { var item = items [(int)index]; items.RemoveAt ((int)index); item.Menu = null; }
		public void RemoveAllItems () { foreach (var i in items) i.Menu = null; items.Clear (); }
		public void SetSubmenu (NSMenu aMenu, NSMenuItem anItem) => anItem.Submenu = aMenu;
		public void ItemChanged (NSMenuItem item) { }
		public bool PerformKeyEquivalent (NSEvent theEvent) => false;
		public void PerformActionForItem (nint index) => items [(int)index].Fire ();
		public void CancelTracking () { }

		/// <summary>Updates the items' enabled state by validation, as AppKit does before showing the menu.</summary>
		public void Update ()
		{
			if (WeakDelegate != null)
				Dispatch.TrySend (WeakDelegate, "menuNeedsUpdate:", out _, this);
			if (!AutoEnablesItems)
				return;
			foreach (var i in items)
				i.Enabled = i.Validate ();
		}

		public static void PopUpContextMenu (NSMenu menu, NSEvent theEvent, NSView view) { }
		public bool PopUpMenu (NSMenuItem item, CoreGraphics.CGPoint location, NSView view) => true;
		public override string Description => Title;
	}

	[Register ("NSMenuItem", true)]
	public class NSMenuItem : NSObject
	{
		NSMenu submenu;
		EventHandler activated;

		public NSMenuItem () { }
		public NSMenuItem (string title) { Title = title ?? ""; }
		public NSMenuItem (string title, string charCode) : this (title) { KeyEquivalent = charCode ?? ""; }
		public NSMenuItem (string title, EventHandler handler) : this (title) { Activated += handler; }
		public NSMenuItem (string title, string charCode, EventHandler handler) : this (title, charCode) { Activated += handler; }
		public NSMenuItem (string title, string charCode, EventHandler handler, Func<NSMenuItem, bool> validator) : this (title, charCode, handler) { ValidateMenuItem = validator; }
		public NSMenuItem (string title, Selector selectorAction, string charCode) : this (title, charCode) { Action = selectorAction; }
		public NSMenuItem (NSCoder coder) : base (coder) { }
		public NSMenuItem (IntPtr handle) : base (handle) { }

		internal override void DecodeNib (NibCoder c)
		{
			base.DecodeNib (c);
			Title = c.Attr ("title") ?? "";
			KeyEquivalent = c.Attr ("keyEquivalent") ?? "";
			if (c.Attr ("tag") is string t && long.TryParse (t, out var tag))
				Tag = (nint)tag;
			State = c.Attr ("state") == "on" ? NSCellStateValue.On : c.Attr ("state") == "mixed" ? NSCellStateValue.Mixed : NSCellStateValue.Off;
			Hidden = c.Bool ("hidden");
			Enabled = c.Bool ("enabled", true);
			isSeparator = c.Bool ("isSeparatorItem");
			Identifier = c.Attr ("identifier");
			ToolTip = c.Attr ("toolTip");
			if (c.Object ("submenu") is NSMenu m)
				Submenu = m;
		}

		bool isSeparator;

		public static NSMenuItem SeparatorItem => new NSMenuItem { isSeparator = true };

		public string Title { get; set; } = "";
		public NSAttributedString AttributedTitle { get => new NSAttributedString (Title); set => Title = value?.Value ?? ""; }
		public nint Tag { get; set; }
		public NSCellStateValue State { get; set; }
		public bool Enabled { get; set; } = true;
		public bool Hidden { get; set; }
		public bool IsHiddenOrHasHiddenAncestor => Hidden;
		public bool IsSeparatorItem => isSeparator;
		public string KeyEquivalent { get; set; } = "";
		public NSEventModifierMask KeyEquivalentModifierMask { get; set; } = NSEventModifierMask.CommandKeyMask;
		public NSObject Target { get; set; }
		public Selector Action { get; set; }
		public NSObject RepresentedObject { get; set; }
		public NSImage Image { get; set; }
		public NSImage OnStateImage { get; set; }
		public NSImage OffStateImage { get; set; }
		public string ToolTip { get; set; }
		public string Identifier { get; set; }
		public nint IndentationLevel { get; set; }
		public NSView View { get; set; }
		public bool IsAlternate { get; set; }
		public bool AllowsKeyEquivalentWhenHidden { get; set; }
		public NSMenu Menu { get; internal set; }
		public NSMenuItem ParentItem => Menu?.Supermenu?.ItemArray ().FirstOrDefault (i => i.Submenu == Menu);
		public Func<NSMenuItem, bool> ValidateMenuItem { get; set; }

		public NSMenu Submenu {
			get => submenu;
			set {
				submenu = value;
				if (value != null)
					value.Supermenu = Menu;
			}
		}

		public bool HasSubmenu => submenu != null;

		public event EventHandler Activated {
			add => activated += value;
			remove => activated -= value;
		}

		internal bool HasActivatedHandlers => activated != null;

		/// <summary>The object that receives the item's action: its target, or the first responder along the chain.</summary>
		internal object ResolveTarget ()
		{
			if (Action == null)
				return null;
			return Target ?? NSApplication.SharedApplication.TargetForAction (Action, null, this);
		}

		/// <summary>AppKit's auto-enabling: a target must answer the action, and validateMenuItem: may veto.</summary>
		internal bool Validate ()
		{
			if (isSeparator)
				return false;
			if (ValidateMenuItem != null)
				return ValidateMenuItem (this);
			if (activated != null)
				return true;
			if (submenu != null && Action == null)
				return true;
			var target = ResolveTarget ();
			if (target == null)
				return false;
			if (Dispatch.RespondsTo (target, "validateMenuItem:") && Dispatch.TrySend (target, "validateMenuItem:", out var ok, this))
				return ok is bool b && b;
			if (Dispatch.RespondsTo (target, "validateUserInterfaceItem:") && Dispatch.TrySend (target, "validateUserInterfaceItem:", out var ok2, this))
				return ok2 is bool b2 && b2;
			return true;
		}

		internal bool IsEnabledNow => Menu != null && !Menu.AutoEnablesItems ? Enabled : Validate ();

		/// <summary>What choosing the item does: the Activated event, or the action sent to its target.</summary>
		internal void Fire ()
		{
			if (activated != null) {
				activated (this, EventArgs.Empty);
				return;
			}
			if (Action != null && !NSApplication.SharedApplication.SendAction (Action, Target, this))
				HostConsole.Warn ("nothing answers {0} for menu item \"{1}\"", Action.Name, Title);
		}

		public override string Description => Title;
	}
}
