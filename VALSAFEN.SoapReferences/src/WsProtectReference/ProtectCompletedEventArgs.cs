using System;
using System.ComponentModel;

namespace VALSAFEN.SoapReferences.WsProtectReference
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.2.12")]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	public class ProtectCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
	{

		private object[] results;

		internal ProtectCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
		{
			this.results = results;
		}

		public ProtectResult Result {
			get {
				RaiseExceptionIfNecessary();
				return ((ProtectResult)(this.results[0]));
			}
		}
	}
}
