/*
 * Window controller base class that localizes its window once the nib has loaded. It turns off
 * window cascading and translates an "i18n."-prefixed title. It then localizes the content view's
 * controls.
 */
using System;

using Foundation;
using AppKit;


namespace DorbeVex.Client.Mac.Misc
{
    public class NSLocalizableWindowController : NSWindowController
    {
        #region Constructors

        public NSLocalizableWindowController(IntPtr handle) : base (handle)
        {
        }
        
        [Export ("initWithCoder:")]
        public NSLocalizableWindowController(NSCoder coder) : base(coder)
        {
        }

        [Export ("initWithWindowNibName:")]
        public NSLocalizableWindowController(string windowNibName) : base(windowNibName)
        {
        }

        #endregion

        public override void AwakeFromNib()
        {
            base.AwakeFromNib ();

            // Turning cascading off keeps the window at the position set in the nib, instead of
            // offsetting it from other windows.
            this.ShouldCascadeWindows = false;
            var title = this.Window.Title;
            if (title.StartsWith("i18n."))
            {
                // Substring(5) removes the five-character "i18n." prefix, so a title "i18n.Login"
                // is looked up with I18N.Get("Login").
                this.Window.Title = I18N.Get(title.Substring(5));
            }
            I18N.LocalizeNSView(this.Window.ContentView);
        }
    }
}
