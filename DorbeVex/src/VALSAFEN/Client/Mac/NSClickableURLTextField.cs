using System;
using AppKit;
using Foundation;

namespace VALSAFEN.Client.Mac
{
	/// <summary>
	/// A label whose text holds links. Linkify marks a part of the text as a link to a URL; a
	/// click on it goes to UrlClickedHandler first, and when no handler claims it (returns true)
	/// the URL opens in the default browser.
	/// </summary>
	[Register ("NSClickableURLTextField")]
	public class NSClickableURLTextField : NSTextField
	{
		public NSClickableURLTextField (IntPtr handle) : base (handle)
		{
			Initialize ();
		}

		[Export ("initWithCoder:")]
		public NSClickableURLTextField (NSCoder coder) : base (coder)
		{
			Initialize ();
		}

		void Initialize ()
		{
			// A link in a label is only clickable when the label is selectable and keeps its
			// text attributes.
			Selectable = true;
			AllowsEditingTextAttributes = true;
		}

		public event UrlClickedEventHandler UrlClickedHandler;

		/// <summary>Shows text as one link to url.</summary>
		public void Linkify (string text, string url)
		{
			Linkify (text, 0, text.Length, url);
		}

		/// <summary>Makes a part of the current text a link to url; earlier links stay.</summary>
		public void Linkify (int start, int length, string url)
		{
			Linkify (StringValue, start, length, url);
		}

		/// <summary>
		/// Shows text with the characters from start on, length of them, as a link to url. When
		/// text is the text already shown, the links already made stay. A start outside the text
		/// (as IndexOf gives for a text that isn't found) makes no link.
		/// </summary>
		public void Linkify (string text, int start, int length, string url)
		{
			if (text == null)
				throw new ArgumentNullException (nameof (text));

			var current = AttributedStringValue;
			var attributed = current != null && current.Value == text
				? new NSMutableAttributedString (current)
				: new NSMutableAttributedString (text);

			if (start >= 0 && length > 0 && start + length <= text.Length)
				attributed.AddAttribute (NSStringAttributeKey.Link, new NSUrl (url), new NSRange (start, length));

			AttributedStringValue = attributed;
		}

		/// <summary>
		/// Sent by the label's field editor when a link in it is clicked.
		/// </summary>
		[Export ("textView:clickedOnLink:atIndex:")]
		public bool ClickedOnLink (NSTextView textView, NSObject link, nuint charIndex)
		{
			var url = link as NSUrl ?? new NSUrl (link.ToString ());
			var handler = UrlClickedHandler;
			if (handler != null) {
				foreach (UrlClickedEventHandler one in handler.GetInvocationList ()) {
					if (one (this, new UrlClickedEventArgs (url)))
						return true;
				}
			}

			NSWorkspace.SharedWorkspace.OpenUrl (url);
			return true;
		}
	}
}
