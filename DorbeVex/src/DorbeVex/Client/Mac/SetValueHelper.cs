using System;
using Foundation;
using AppKit;

namespace DorbeVex.Client.Mac
{
	public static class SetValueHelper
	{
		#region Methods

		/// <summary>
		/// Sets the control's ObjectValue property with a NSString value.
		/// </summary>
		/// <param name="control">Control.</param>.
		/// <param name="value">Value.</param>.
		public static void SetStringValue (this NSControl control, string value)
		{
			// Wraps the string in an NSString because ObjectValue takes an NSObject.
			control.ObjectValue = new NSString (value);
		}


		/// <summary>
		/// Converts through ToNSDate, which treats the value as local time.
		/// </summary>
		public static void SetDateValue (this NSControl control, DateTime value)

		{
			control.ObjectValue = value.ToNSDate ();
		}

		#endregion
	}
}
