using System;
using System.ComponentModel;

namespace VALSAFEN.SoapReferences.WsProtectReference
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.2.12")]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	public class protect2CompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
	{

		private object[] results;

		internal protect2CompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
		{
			this.results = results;
		}

		public ReturnCode Result {
			get {
				this.RaiseExceptionIfNecessary();
				return ((ReturnCode)(this.results[0]));
			}
		}

		public string argStrOutErrorDesc {
			get {
				this.RaiseExceptionIfNecessary();
				return ((string)(this.results[1]));
			}
		}

		public long argLngBaselinePkInserted {
			get {
				this.RaiseExceptionIfNecessary();
				return ((long)(this.results[2]));
			}
		}
	}
}
