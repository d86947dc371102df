using System;
using AppKit;
using Foundation;
using DorbeVex.Client.Mac;
using DorbeVex.Client.Mac.Misc;

namespace DorbeVex.ValleLin.Mac.Recovery
{
	/// <summary>
	/// The popover of the recovery tab's date button: a date and time to recover files as they were
	/// backed up by then, or "Last file versions" to clear it.
	/// </summary>
	[Register("SelectDateViewController")]
	public class SelectDateViewController : NSLocalizableViewController
	{
		NSPopover popover;

		public SelectDateViewController() : base("SelectDateView", NSBundle.MainBundle)
		{
		}

		/// <summary>Null means the latest version of each file.</summary>
		public DateTime? SelectedDate { get; private set; }

		public event EventHandler<SelectedDateChangedArgs> SelectedDateChanged;

		public void ShowPopover(NSView view)
		{
			if (popover == null)
			{
				popover = new NSPopover { ContentViewController = this, Behavior = NSPopoverBehavior.Transient };
			}
			popover.Show(view.Bounds, view, NSRectEdge.MaxYEdge);
		}

		[Outlet]
		NSDatePicker datePicker { get; set; }

		[Action("dateAction:")]
		void DateAction(NSObject sender)
		{
			Select(datePicker.DateValue.ToDateTime());
		}

		[Action("latestAction:")]
		void LatestAction(NSObject sender)
		{
			popover.Close();
			Select(null);
		}

		void Select(DateTime? date)
		{
			SelectedDate = date;
			SelectedDateChanged?.Invoke(this, new SelectedDateChangedArgs(date));
		}
	}
}
