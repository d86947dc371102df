namespace VALSAFEN.SoapReferences.RecoverReference
{
	using System.Web.Services;
	using System.Diagnostics;
	using System.Web.Services.Protocols;
	using System;
	using System.Linq;
	using System.Xml.Serialization;
	using System.CodeDom.Compiler;
	
	
	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.2.12")]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Web.Services.WebServiceBindingAttribute(Name="WsRecoverVBSoap", Namespace="http://tempuri.org/")]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(SecureRequest))]
	public class WsRecoverVB : System.Web.Services.Protocols.SoapHttpClientProtocol, VALSAFEN.Contracts.BackupServer.RDSS.IRecover {
		
		private System.Threading.SendOrPostCallback GetDeletedFilesListPagedOperationCompleted;
		
		private System.Threading.SendOrPostCallback GetMaxDeletedFileIdOperationCompleted;
		
		private System.Threading.SendOrPostCallback GetDeletedListPagedOperationCompleted;
		
		private System.Threading.SendOrPostCallback GetDeletedList2OperationCompleted;
		
		/// <remarks/>
		public WsRecoverVB() {
			this.Url = "https://qa.vault-service.example/RDSS/protect/recovervb/wsrecovervb.asmx";
		}

		public WsRecoverVB(string url) {
			this.Url = url;
		}

		/// <remarks/>
		public event GetDeletedFilesListPagedCompletedEventHandler GetDeletedFilesListPagedCompleted;

		/// <remarks/>
		public event GetMaxDeletedFileIdCompletedEventHandler GetMaxDeletedFileIdCompleted;

		/// <remarks/>
		public event GetDeletedListPagedCompletedEventHandler GetDeletedListPagedCompleted;

		/// <remarks/>
		public event GetDeletedList2CompletedEventHandler GetDeletedList2Completed;

		/// <remarks/>
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/GetDeletedFilesListPaged", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public GetDeletedFilesListPagedResult GetDeletedFilesListPaged(GetDeletedFilesListPagedRequest request) {
			object[] results = this.Invoke("GetDeletedFilesListPaged", new object[] {
						request});
			return ((GetDeletedFilesListPagedResult)(results[0]));
		}

		/// <remarks/>
		public void GetDeletedFilesListPagedAsync(GetDeletedFilesListPagedRequest request) {
			this.GetDeletedFilesListPagedAsync(request, null);
		}
		
		/// <remarks/>
		public void GetDeletedFilesListPagedAsync(GetDeletedFilesListPagedRequest request, object userState) {
			if ((this.GetDeletedFilesListPagedOperationCompleted == null)) {
				this.GetDeletedFilesListPagedOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetDeletedFilesListPagedOperationCompleted);
			}
			this.InvokeAsync("GetDeletedFilesListPaged", new object[] {
						request}, this.GetDeletedFilesListPagedOperationCompleted, userState);
		}
		
		private void OnGetDeletedFilesListPagedOperationCompleted(object arg) {
			if ((this.GetDeletedFilesListPagedCompleted != null)) {
				System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
				this.GetDeletedFilesListPagedCompleted(this, new GetDeletedFilesListPagedCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
			}
		}
		
		/// <remarks/>
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/GetMaxDeletedFileId", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public GetMaxDeletedFileIdResult GetMaxDeletedFileId(GetMaxDeletedFileIdRequest request) {
			object[] results = this.Invoke("GetMaxDeletedFileId", new object[] {
						request});
			return ((GetMaxDeletedFileIdResult)(results[0]));
		}
		
		/// <remarks/>
		public void GetMaxDeletedFileIdAsync(GetMaxDeletedFileIdRequest request) {
			this.GetMaxDeletedFileIdAsync(request, null);
		}
		
		/// <remarks/>
		public void GetMaxDeletedFileIdAsync(GetMaxDeletedFileIdRequest request, object userState) {
			if ((this.GetMaxDeletedFileIdOperationCompleted == null)) {
				this.GetMaxDeletedFileIdOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetMaxDeletedFileIdOperationCompleted);
			}
			this.InvokeAsync("GetMaxDeletedFileId", new object[] {
						request}, this.GetMaxDeletedFileIdOperationCompleted, userState);
		}
		
		private void OnGetMaxDeletedFileIdOperationCompleted(object arg) {
			if ((this.GetMaxDeletedFileIdCompleted != null)) {
				System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
				this.GetMaxDeletedFileIdCompleted(this, new GetMaxDeletedFileIdCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
			}
		}
		
		/// <remarks/>
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/GetDeletedListPaged", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public GetDeletedListPagedResult GetDeletedListPaged(GetDeletedListPagedRequest request) {
			object[] results = this.Invoke("GetDeletedListPaged", new object[] {
						request});
			return ((GetDeletedListPagedResult)(results[0]));
		}
		
		/// <remarks/>
		public void GetDeletedListPagedAsync(GetDeletedListPagedRequest request) {
			this.GetDeletedListPagedAsync(request, null);
		}
		
		/// <remarks/>
		public void GetDeletedListPagedAsync(GetDeletedListPagedRequest request, object userState) {
			if ((this.GetDeletedListPagedOperationCompleted == null)) {
				this.GetDeletedListPagedOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetDeletedListPagedOperationCompleted);
			}
			this.InvokeAsync("GetDeletedListPaged", new object[] {
						request}, this.GetDeletedListPagedOperationCompleted, userState);
		}
		
		private void OnGetDeletedListPagedOperationCompleted(object arg) {
			if ((this.GetDeletedListPagedCompleted != null)) {
				System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
				this.GetDeletedListPagedCompleted(this, new GetDeletedListPagedCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
			}
		}
		
		/// <remarks/>
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/GetDeletedList2", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public bool GetDeletedList2(long argLngId, string argStrUsernme, string password, string token, out string[] arrStrDeletedListData, out string argOutStrErrorDesc, out string argOutStrTrace) {
			object[] results = this.Invoke("GetDeletedList2", new object[] {
						argLngId,
						argStrUsernme,
						password,
						token});
			arrStrDeletedListData = ((string[])(results[1]));
			argOutStrErrorDesc = ((string)(results[2]));
			argOutStrTrace = ((string)(results[3]));
			return ((bool)(results[0]));
		}
		
		/// <remarks/>
		public void GetDeletedList2Async(long argLngId, string argStrUsernme, string password, string token) {
			this.GetDeletedList2Async(argLngId, argStrUsernme, password, token, null);
		}
		
		/// <remarks/>
		public void GetDeletedList2Async(long argLngId, string argStrUsernme, string password, string token, object userState) {
			if ((this.GetDeletedList2OperationCompleted == null)) {
				this.GetDeletedList2OperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetDeletedList2OperationCompleted);
			}
			this.InvokeAsync("GetDeletedList2", new object[] {
						argLngId,
						argStrUsernme,
						password,
						token}, this.GetDeletedList2OperationCompleted, userState);
		}
		
		private void OnGetDeletedList2OperationCompleted(object arg) {
			if ((this.GetDeletedList2Completed != null)) {
				System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
				this.GetDeletedList2Completed(this, new GetDeletedList2CompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
			}
		}
		
		/// <remarks/>
		public new void CancelAsync(object userState) {
			base.CancelAsync(userState);
		}

		VALSAFEN.Contracts.BackupServer.RDSS.GetDeletedFilesListPagedResult VALSAFEN.Contracts.BackupServer.RDSS.IRecover.GetDeletedFilesListPaged(VALSAFEN.Contracts.BackupServer.RDSS.GetDeletedFilesListPagedRequest wcfRequest)
		{
			if (wcfRequest == null)
			{
				throw new System.ArgumentNullException("wcfRequest");
			}

			var request = new GetDeletedFilesListPagedRequest
			{
				LastDeletedDate = wcfRequest.LastDeletedDate,
				LastIid = wcfRequest.LastIid,
				PageSize = wcfRequest.PageSize,
				Password = wcfRequest.Password,
				SystemName = wcfRequest.SystemName,
				Token = wcfRequest.Token,
				UserName = wcfRequest.UserName,
			};

			var response = this.GetDeletedFilesListPaged(request);

			return new VALSAFEN.Contracts.BackupServer.RDSS.GetDeletedFilesListPagedResult
			{
				LastIid = response.LastIid,
				LastDeletedDate = response.LastDeletedDate,
				IsLastPage = response.IsLastPage,
				DelitedFiles = GetDeletedFilesFromResponse(response),
				Result = GetResultFromResponse(response.Result),
			};
		}

		bool VALSAFEN.Contracts.BackupServer.RDSS.IRecover.GetDeletedList2(long argLngId, string argStrUsernme, out string[] arrStrDeletedListData, out string argOutStrErrorDesc, out string argOutStrTrace, string password, string token)
		{
			return this.GetDeletedList2(argLngId, argStrUsernme, password, token, out arrStrDeletedListData, out argOutStrErrorDesc, out argOutStrTrace);
		}

		VALSAFEN.Contracts.BackupServer.RDSS.GetDeletedListPagedResult VALSAFEN.Contracts.BackupServer.RDSS.IRecover.GetDeletedListPaged(VALSAFEN.Contracts.BackupServer.RDSS.GetDeletedListPagedRequest wcfRequest)
		{
			if (wcfRequest == null)
			{
				throw new System.ArgumentNullException("wcfRequest");
			}
			var request = new GetDeletedListPagedRequest
			{
				DeletedFileDetailsStartId = wcfRequest.DeletedFileDetailsStartId,
				PageSize = wcfRequest.PageSize,
				Password = wcfRequest.Password,
				Token = wcfRequest.Token,
				UserName = wcfRequest.UserName,
			};

			var response = this.GetDeletedListPaged(request);

			return new VALSAFEN.Contracts.BackupServer.RDSS.GetDeletedListPagedResult
			{
				ServerErrorInfo = response.ServerErrorInfo,
				MaxDeletedFileDetailsId = response.MaxDeletedFileDetailsId,
				DeletedFilesIds = response?.DeletedFilesIds?.ToList() ?? new System.Collections.Generic.List<string>(),
				Result = GetResultFromResponse(response.Result)
			};
		}

		VALSAFEN.Contracts.BackupServer.RDSS.GetMaxDeletedFileIdResult VALSAFEN.Contracts.BackupServer.RDSS.IRecover.GetMaxDeletedFileId(VALSAFEN.Contracts.BackupServer.RDSS.GetMaxDeletedFileIdRequest wcfRequest)
		{
			if (wcfRequest == null)
			{
				throw new System.ArgumentNullException("wcfRequest");
			}

			var request = new GetMaxDeletedFileIdRequest
			{
				Password = wcfRequest.Password,
				Token = wcfRequest.Token,
				UserName = wcfRequest.UserName,
			};

			var response = this.GetMaxDeletedFileId(request);

			return new VALSAFEN.Contracts.BackupServer.RDSS.GetMaxDeletedFileIdResult
			{
				LastDeletedDate = response.LastDeletedDate,
				MaxDeletedFileId = response.MaxDeletedFileId,
				ServerErrorInfo = response.ServerErrorInfo,
				Result = GetResultFromResponse(response.Result),
			};
		}

		private static System.Collections.Generic.List<VALSAFEN.Contracts.BackupServer.RDSS.DeletedFileInfo> GetDeletedFilesFromResponse(GetDeletedFilesListPagedResult response)
		{
			return response?.DelitedFiles?
				.Select(it => new VALSAFEN.Contracts.BackupServer.RDSS.DeletedFileInfo
				{
					FileName = it.FileName,
					FolderPath = it.FolderPath
				})
				.ToList()
				?? new System.Collections.Generic.List<VALSAFEN.Contracts.BackupServer.RDSS.DeletedFileInfo>();
		}

		private static VALSAFEN.Contracts.Shared.MethodResult GetResultFromResponse(MethodResultContract methodResult)
		{
			if (methodResult == null)
			{
				return null;
			}

			return new VALSAFEN.Contracts.Shared.MethodResult
			{
				Code = methodResult.Code,
				Message = methodResult.Message,
				Result = methodResult.Result
			};
		}
	}
}
