using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Web.Services;

namespace VALSAFEN.SoapReferences.WsProtectReference
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.2.12")]
	[DebuggerStepThrough()]
	[DesignerCategoryAttribute("code")]
	public class ProtectByHashCompletedEventArgs : AsyncCompletedEventArgs
	{

		private object[] results;

		internal ProtectByHashCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
		{
			this.results = results;
		}

		public ProtectByHashResult Result {
			get {
				RaiseExceptionIfNecessary();
				return ((ProtectByHashResult)(this.results[0]));
			}
		}
	}
}
