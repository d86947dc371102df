/*
 * Localizes an AppKit user interface from a resource manager and lets the user pick the UI
 * language. On first use, the static constructor picks a culture and sets it on the current
 * thread. That culture is either the name saved in the app config or the best match for the macOS
 * preferred languages, taken from the cultures that have satellite assemblies next to the
 * executing assembly. FillLanguages builds a language menu whose items map back to cultures
 * through a shared dictionary; choosing one only saves the name and asks for a restart. The
 * Localize methods walk views, menus and toolbars and replace any text starting with the "i18n."
 * prefix with the resource string for the rest of that text.
 */
namespace DorbeVex.Client.Mac.Misc
{
    using AppKit;
    using Mono.Posix;
    using Operations.Logger;
    using VALSAFEN.Client.Mac.Properties;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Globalization;
    using System.Linq;
    using System.IO;
    using System.Reflection;
    using System.Resources;
    using System.Threading;

    public static class I18N
    {
        /// <summary>
        /// Fallback culture, kept when nothing else matches and always listed first among the
        /// available cultures.
        /// </summary>
        const string DefaultLocale = "en-US";

        /// <summary>
        /// A missing key yields the key itself, so an untranslated label shows its key instead of
        /// going blank.
        /// </summary>
        public static string Get(string key) => ResourceManager.GetString(key) ?? key;

        private static readonly ResourceManager _resourceManager = Resources.ResourceManager;

        public static ResourceManager ResourceManager => _resourceManager;
        
        /// <summary>
        /// Maps each language menu item built by FillLanguages to its culture, so
        /// SetLanguageByMenuItem can find the culture from the clicked sender.
        /// </summary>
        static readonly Dictionary<NSMenuItem, CultureInfo> locales = new Dictionary<NSMenuItem, CultureInfo>();
        /// <summary>
        /// Static field initializers run before the static constructor body, so this logger is
        /// ready when SetLanguage reaches LoadAvailableAppCultures and logs a skipped folder.
        /// </summary>
        static ILog _log = Context.I.LogManager.GetLog<LoginWindowController>();

        static I18N()
        {
            // The culture is already on the current thread when CultureKeeper.KeepCurrentCulture
            // runs next.
            SetLanguage();
            CultureKeeper.KeepCurrentCulture();
        }

        /// <summary>
        /// A null or empty saved name means follow the OS languages; otherwise the saved name is
        /// used directly. Both formatting (CurrentCulture) and resource lookup (CurrentUICulture)
        /// are set, on the calling thread only.
        /// </summary>
        public static void SetLanguage()
        {
            string cultureName = ThisApp.Config.SelectedLocaleName;
            // Starts as en-US so the OS lookup keeps it when no preferred language matches.
            CultureInfo newCulture = new CultureInfo(DefaultLocale);

            if (string.IsNullOrEmpty(cultureName))
            {
                GetLocaleFromPreferredLanguages(ref newCulture);
            }
            else
            {
                // A saved name that is not a valid culture makes the CultureInfo constructor
                // throw; it is not checked against the available cultures.
                newCulture = new CultureInfo(cultureName);
            }

            Thread.CurrentThread.CurrentCulture = newCulture;
            Thread.CurrentThread.CurrentUICulture = newCulture;
        }

        /// <summary>
        /// Walks the OS preferred languages in order and stops at the first that matches, exactly
        /// by name or by its language part. Example: for preferred "de-AT" with only "de-DE"
        /// available, the exact test fails, "de" equals de-DE's parent name, so de-DE is chosen.
        /// Because en-US is always available, an "en-GB" preference falls back to en-US. With no
        /// match the ref argument is left unchanged.
        /// </summary>
        static void GetLocaleFromPreferredLanguages(ref CultureInfo cultureInfo)
        {
            // Materialized once because the list is searched for every preferred language.
            var availableCultures = LoadAvailableAppCultures().ToList();

            foreach (var preferred in Foundation.NSLocale.PreferredLanguages)
            {
                // Ordinal, case-sensitive comparison of the full culture name.
                if (availableCultures.Any(it => it.Name == preferred))
                {
                    cultureInfo = new CultureInfo(preferred);
                    break;
                }
                else
                {
                    var preferredLanguage = preferred.Split('-').FirstOrDefault();

                    // Matches a culture named just the language, or a specific culture whose
                    // parent is that language; the first in list order wins.
                    var parent = availableCultures.FirstOrDefault(it => it.Name == preferredLanguage || it.Parent.Name == preferredLanguage);

                    if (parent != null)
                    {
                        cultureInfo = parent;
                        break;
                    }
                }
            }
        }

        static void SaveSelectedLanguage(CultureInfo cultureInfo)
        {
            // A null culture stores an empty name, which SetLanguage reads as "follow the OS".
            // Only the config changes; the thread culture stays until the next start, hence the
            // restart alert.
            ThisApp.Config.SelectedLocaleName = cultureInfo == null ? string.Empty : cultureInfo.Name;

            CultureKeeper.KeepCurrentCulture();
        }

        internal static void FillLanguages(NSMenuItem languagesMenuItem)
        {
            // The item map is rebuilt on each call.
            locales.Clear();
            
            NSMenuItem item;

            var selectedLocaleName = ThisApp.Config.SelectedLocaleName;

            foreach (CultureInfo cultureInfo in LoadAvailableAppCultures())
            {
                item = new NSMenuItem(GetNativeName(cultureInfo), SetLanguageByMenuItem);
                // Only the culture whose name equals the saved name gets a check mark.
                item.State = cultureInfo.Name == selectedLocaleName ? NSCellStateValue.On : NSCellStateValue.Off;

                languagesMenuItem.Submenu.AddItem(item);

                locales.Add(item, cultureInfo);                
            }

            languagesMenuItem.Submenu.AddItem(NSMenuItem.SeparatorItem);

            // Trailing item, after a separator, selects the OS languages; it is checked when the
            // saved name is empty.
            item = new NSMenuItem(Resources.I18N_os_language, SetLanguageByOS);
            item.State = string.IsNullOrEmpty(selectedLocaleName) ? NSCellStateValue.On : NSCellStateValue.Off;

            languagesMenuItem.Submenu.AddItem(item);
        }

        /// <summary>
        /// Upper-cases the first character of the native name, e.g. "español (España)" becomes
        /// "Español (España)"; ToUpper uses the current culture.
        /// </summary>
        static string GetNativeName(CultureInfo cultureInfo) => cultureInfo.NativeName[0].ToString().ToUpper() + cultureInfo.NativeName.Substring(1);

        static void SetLanguageByOS(object sender, EventArgs e)
        {
            SaveSelectedLanguage(null);

            ShowRestartAlert();
        }

        static void SetLanguageByMenuItem(object sender, EventArgs e)
        {
            // The sender is the clicked menu item; the cast and lookup rely on FillLanguages
            // having registered it.
            SaveSelectedLanguage(locales[(NSMenuItem)sender]);

            ShowRestartAlert();
        }

        /// <summary>
        /// Lists en-US plus each culture that has a satellite assembly in a subfolder of the
        /// executing assembly's folder.
        /// </summary>
        static IEnumerable<CultureInfo> LoadAvailableAppCultures()
        {
            var cultures = new List<CultureInfo>
            {
                new CultureInfo(DefaultLocale)
            };

            Assembly assembly = Assembly.GetExecutingAssembly();
            
            string assemblyDirectoryName = Path.GetDirectoryName(assembly.Location);

            // No folder can be derived from the location, so only the default culture is offered.
            if (assemblyDirectoryName == null)
            {
                return cultures;
            }

            string[] subDirectoryNames = Directory.GetDirectories(assemblyDirectoryName);

            foreach (string subDirectoryName in subDirectoryNames)
            {
                try
                {
                    //subDirectoryName = ${AppBundleLocation}/Contents/MonoBundle/en-US
                    //lastFolder ist Culture

                    var directory = new DirectoryInfo(subDirectoryName);

                    // Folder names that are not cultures make GetCultureInfo throw
                    // CultureNotFoundException, and a missing satellite makes GetSatelliteAssembly
                    // throw; the catch below skips such folders.
                    var cultureInfo = CultureInfo.GetCultureInfo(directory.Name);

                    if (assembly.GetSatelliteAssembly(cultureInfo) != null)
                    {
                        cultures.Add(cultureInfo);
                    }
                }
                catch (Exception ex)
                {
                    // Failures are only logged at debug level and the folder is ignored.
                    _log.Debug(ex);
                    
					continue;
                }

            }

            return cultures;
        }

        static void ShowRestartAlert()
        {
            // The using block disposes the alert once RunSheetModal returns.
            using (var alert = new NSAlert())
            {
                alert.AlertStyle = NSAlertStyle.Informational;
                alert.MessageText = Resources.I18N_restart_for_take_effect;
                alert.RunSheetModal(null);
            }
        }

        /// <summary>
        /// Localizes one view by its type, then recurses depth-first into all subviews, including
        /// those of handled views. NSPopUpButton is tested before NSButton because it derives from
        /// it; reversed, pop-up items would only get their title handled.
        /// </summary>
        public static void LocalizeNSView(NSView view)
        {
            if (view == null)
                return;
            
            if (view is NSTextField)
            {
                LocalizeNSTextField(view as NSTextField);
            }
            else if (view is NSPopUpButton)
            {
                LocalizeNSPopupButton(view as NSPopUpButton);
            }
            else if (view is NSButton)
            {
                LocalizeNSButton(view as NSButton);
            }
            else if (view is NSTableView)
            {
                LocalizeNSTableView(view as NSTableView);
            }
            else if (view is NSMatrix)
            {
                LocalizeNSMatrix(view as NSMatrix);
            }
            else if (view is NSBox)
            {
                LocalizeNSBox(view as NSBox);
            }
            else if (view is NSTabView)
            {
                LocalizeNSTabView(view as NSTabView);
            }
            else
            {
                // Unhandled view types are only written to the console; their subviews are still
                // visited.
                Console.WriteLine(view.GetType().Name);
            }

            foreach (NSView subview in view.Subviews)
            {
                LocalizeNSView(subview);
            }
        }

        public static void LocalizeNSToolbar(NSToolbar toolbar)
        {
            

            foreach (NSToolbarItem item in toolbar.Items)
            {
                var label = item.Label;

                if (!string.IsNullOrEmpty(label) && label.StartsWith(Prefix))
                    item.Label = Get(label.Substring(Prefix.Length));
            }
        }
        
        public static void LocalizeNSTabView(NSTabView tabView)
        {
            foreach (NSTabViewItem item in tabView.Items)
            {
                var label = item.Label;

                if (!string.IsNullOrEmpty(label) && label.StartsWith(Prefix))
                    item.Label = Get(label.Substring(Prefix.Length));
            }
        }

        /// <summary>
        /// Marker for text to translate: "i18n.Login.Title" is replaced by Get("Login.Title"),
        /// which gives "Login.Title" if that key is missing. Null, empty or unprefixed text is left
        /// as is.
        /// </summary>
        const string Prefix = "i18n.";

        /// <summary>
        /// The visible value and the cell's placeholder are checked independently.
        /// </summary>
        public static void LocalizeNSTextField(NSTextField textField)
        {
            var text = textField.StringValue;

            if (!string.IsNullOrEmpty(text) && text.StartsWith(Prefix))
                textField.StringValue = Get(text.Substring(Prefix.Length));

            NSTextFieldCell cell = textField.Cell;

            text = cell.PlaceholderString;

            if (!string.IsNullOrEmpty(text) && text.StartsWith(Prefix))
                cell.PlaceholderString = Get(text.Substring(Prefix.Length));
        }

        public static void LocalizeNSButton(NSButton button)
        {
            var text = button.Title;

            if (!string.IsNullOrEmpty(text) && text.StartsWith(Prefix))
                button.Title = Get(text.Substring(Prefix.Length));
        }

        public static void LocalizeNSPopupButton(NSPopUpButton button)
        {
            foreach(NSMenuItem item in button.Items())
            {
                var title = item.Title;

                if (!string.IsNullOrEmpty(title) && title.StartsWith(Prefix))
                    item.Title = Get(title.Substring(Prefix.Length));
            }
        }
        public static void LocalizeNSMatrix(NSMatrix matrix)
        {
            foreach (NSCell item in matrix.Cells)
            {
                var title = item.Title;

                if (!string.IsNullOrEmpty(title) && title.StartsWith(Prefix))
                    item.Title = Get(title.Substring(Prefix.Length));
            }
        }

        /// <summary>
        /// Only column header titles are localized, not cell contents.
        /// </summary>
        public static void LocalizeNSTableView(NSTableView table)
        {
            foreach (NSTableColumn column in table.TableColumns())
            {
                var title = column.HeaderCell.Title;
            
                if (!string.IsNullOrEmpty(title) && title.StartsWith(Prefix))
                    column.HeaderCell.Title = Get(title.Substring(Prefix.Length));
            }
        }

        public static void LocalizeNSBox(NSBox box)
        {
            var title = box.Title;

            if (!string.IsNullOrEmpty(title) && title.StartsWith(Prefix))
                box.Title = Get(title.Substring(Prefix.Length));
        }

        /// <summary>
        /// Handles the menu title and each item title, recursing into submenus, so one call on a
        /// top menu covers its whole tree.
        /// </summary>
        public static void LocalizeNSMenu(NSMenu menu)
        {
            var title = menu.Title;

            if (!string.IsNullOrEmpty(title) && title.StartsWith(Prefix))
                menu.Title = Get(title.Substring(Prefix.Length));

            foreach (NSMenuItem nsMenuItem in menu.ItemArray())
            {
                title = nsMenuItem.Title;

                if (!string.IsNullOrEmpty(title) && title.StartsWith(Prefix))
                    nsMenuItem.Title = Get(title.Substring(Prefix.Length));

                if (nsMenuItem.HasSubmenu)
                    LocalizeNSMenu(nsMenuItem.Submenu);
            }
        }

        /// <summary>
        /// The key is "FileSelectionView." plus the key's string form. With null or no args the
        /// resolved text is returned as is; otherwise it is a string.Format pattern, so a missing
        /// key's own text gets formatted.
        /// </summary>
        public static string Get(this FileSelectionView key, params object[] args) =>
            args == null || args.Length == 0
            ? Get("FileSelectionView." + key)
            : string.Format(Get("FileSelectionView." + key), args);

        /// <summary>
        /// The lookup key is the value's type name, an underscore and its string form: a value of
        /// type Color printing as Red uses "Color_Red". A null value throws at GetType. When args
        /// has at least one item, the result is passed to F with them.
        /// </summary>
        public static string GetLocalized(this object value, string[] args = null)
        {
            var localizeValue = Get($"{value.GetType().Name}_{value}");

            var result = localizeValue
                ?? value.ToString();

            if (args?.Any() == true)
            {
                result = result.F(args);
            }

            return result;
        }
    }
}
