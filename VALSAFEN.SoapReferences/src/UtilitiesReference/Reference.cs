using VALSAFEN.Contracts.BackupServer.RDSS;
using VALSAFEN.SoapReferences.Utils;
#pragma warning disable 1591

namespace VALSAFEN.SoapReferences.UtilitiesReference {
    using System;
    using System.Web.Services;
    using System.Diagnostics;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    using System.ComponentModel;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="UtilitiesSoap", Namespace="http://www.backupvendor.example/v2webservices/")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(SecureRequest))]
    public class Utilities : System.Web.Services.Protocols.SoapHttpClientProtocol, IUtilities {
		private System.Threading.SendOrPostCallback DeleteFilesInBulkOperationCompleted;
        private System.Threading.SendOrPostCallback getMetaDataAboutFilesToRecoverOperationCompleted;
 
        private System.Threading.SendOrPostCallback GetMetaDataAboutFilesToRecoverByFileNameOperationCompleted;

	    public Utilities() {
            this.Url = "https://qa.backupvendor.example/RDSS/protect/utilities.asmx";
        }
		public Utilities(string url) {
			this.Url = url;
		}
        
        public event DeleteFilesInBulkCompletedEventHandler DeleteFilesInBulkCompleted;
        
        public event getMetaDataAboutFilesToRecoverCompletedEventHandler getMetaDataAboutFilesToRecoverCompleted;
        
        public event GetMetaDataAboutFilesToRecoverByFileNameCompletedEventHandler GetMetaDataAboutFilesToRecoverByFileNameCompleted;

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.backupvendor.example/v2webservices/DeleteFilesInBulk", RequestNamespace="http://www.backupvendor.example/v2webservices/", ResponseNamespace="http://www.backupvendor.example/v2webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool DeleteFilesInBulk(string[] vbkpk, string uname, string password, string token, 
        string clientIp) {
            object[] results = this.Invoke("DeleteFilesInBulk", new object[] {
                        vbkpk,
                        uname,
                        password,
                        token,
                        clientIp});
            return ((bool)(results[0]));
        }
        
        public void DeleteFilesInBulkAsync(string[] vbkpk, string uname, string password, string token, 
        string clientIp) {
            this.DeleteFilesInBulkAsync(vbkpk, uname, password, token, clientIp, null);
        }
        
        public void DeleteFilesInBulkAsync(string[] vbkpk, string uname, string password, string token, 
        string clientIp, object userState) {
            if ((this.DeleteFilesInBulkOperationCompleted == null)) {
                this.DeleteFilesInBulkOperationCompleted = new System.Threading.SendOrPostCallback(this.OnDeleteFilesInBulkOperationCompleted);
            }
            this.InvokeAsync("DeleteFilesInBulk", new object[] {
                        vbkpk,
                        uname,
                        password,
                        token,
                        clientIp}, this.DeleteFilesInBulkOperationCompleted, userState);
        }
        
        private void OnDeleteFilesInBulkOperationCompleted(object arg) {
            if ((this.DeleteFilesInBulkCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.DeleteFilesInBulkCompleted(this, new DeleteFilesInBulkCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.backupvendor.example/v2webservices/getMetaDataAboutFilesToRecover", RequestNamespace="http://www.backupvendor.example/v2webservices/", ResponseNamespace="http://www.backupvendor.example/v2webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public Recovery[] getMetaDataAboutFilesToRecover(string[] strarrInp, string timeofrecovery, string uname, string password, ref string errorMessage, string token, bool useReplicaData) {
            object[] results = this.Invoke("getMetaDataAboutFilesToRecover", new object[] {
                        strarrInp,
                        timeofrecovery,
                        uname,
                        password,
                        errorMessage,
                        token,
                        useReplicaData});
            errorMessage = ((string)(results[1]));
            return ((Recovery[])(results[0]));
        }
        
        public void getMetaDataAboutFilesToRecoverAsync(string[] strarrInp, string timeofrecovery, string uname, string password, string errorMessage, string token, bool useReplicaData) {
            this.getMetaDataAboutFilesToRecoverAsync(strarrInp, timeofrecovery, uname, password, errorMessage, token, useReplicaData, null);
        }
        
        public void getMetaDataAboutFilesToRecoverAsync(string[] strarrInp, string timeofrecovery, string uname, string password, string errorMessage, string token, bool useReplicaData, object userState) {
            if ((this.getMetaDataAboutFilesToRecoverOperationCompleted == null)) {
                this.getMetaDataAboutFilesToRecoverOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetMetaDataAboutFilesToRecoverOperationCompleted);
            }
            this.InvokeAsync("getMetaDataAboutFilesToRecover", new object[] {
                        strarrInp,
                        timeofrecovery,
                        uname,
                        password,
                        errorMessage,
                        token,
                        useReplicaData}, this.getMetaDataAboutFilesToRecoverOperationCompleted, userState);
        }
        
        private void OngetMetaDataAboutFilesToRecoverOperationCompleted(object arg) {
            if ((this.getMetaDataAboutFilesToRecoverCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getMetaDataAboutFilesToRecoverCompleted(this, new getMetaDataAboutFilesToRecoverCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.backupvendor.example/v2webservices/GetMetaDataAboutFilesToRecoverByFileName", RequestNamespace="http://www.backupvendor.example/v2webservices/", ResponseNamespace="http://www.backupvendor.example/v2webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public Recovery[] GetMetaDataAboutFilesToRecoverByFileName(GetMetaDataAboutFilesToRecoverByFileNameRequest request) {
            object[] results = this.Invoke("GetMetaDataAboutFilesToRecoverByFileName", new object[] {
                        request});
            return ((Recovery[])(results[0]));
        }
        
        public void GetMetaDataAboutFilesToRecoverByFileNameAsync(GetMetaDataAboutFilesToRecoverByFileNameRequest request) {
            this.GetMetaDataAboutFilesToRecoverByFileNameAsync(request, null);
        }
        
        public void GetMetaDataAboutFilesToRecoverByFileNameAsync(GetMetaDataAboutFilesToRecoverByFileNameRequest request, object userState) {
            if ((this.GetMetaDataAboutFilesToRecoverByFileNameOperationCompleted == null)) {
                this.GetMetaDataAboutFilesToRecoverByFileNameOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetMetaDataAboutFilesToRecoverByFileNameOperationCompleted);
            }
            this.InvokeAsync("GetMetaDataAboutFilesToRecoverByFileName", new object[] {
                        request}, this.GetMetaDataAboutFilesToRecoverByFileNameOperationCompleted, userState);
        }
        
        private void OnGetMetaDataAboutFilesToRecoverByFileNameOperationCompleted(object arg) {
            if ((this.GetMetaDataAboutFilesToRecoverByFileNameCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetMetaDataAboutFilesToRecoverByFileNameCompleted(this, new GetMetaDataAboutFilesToRecoverByFileNameCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }
        
		delegate Recovery[] GetMetaDataAboutFilesToRecover(string[] strarrInp, string timeofrecovery, string uname, string password, ref string errorMessage, string token, bool useReplicaData);
		IAsyncResult IUtilities.BegingetMetaDataAboutFilesToRecover(ArrayOfString strarrInp, string timeofrecovery, string uname, string password, string token, bool useReplicaData, AsyncCallback callback, object asyncState)
		{
			var invoker = new GetMetaDataAboutFilesToRecover(getMetaDataAboutFilesToRecover);
			string errorMessage = null;
			return invoker.BeginInvoke(strarrInp.ToArray(), timeofrecovery, uname, password, ref errorMessage, token, useReplicaData, callback, new object[] { invoker, asyncState });
		}
		Contracts.BackupServer.RDSS.Recovery[] IUtilities.EndgetMetaDataAboutFilesToRecover(out string errorMessage, IAsyncResult asyncResult)
		{
			var invoker = ((GetMetaDataAboutFilesToRecover)((object[])asyncResult.AsyncState)[0]);
			string error = null;
			Recovery[] result = invoker.EndInvoke(ref error, asyncResult);
			errorMessage = error;
			return result.Convert(Convert);
		}
		bool IUtilities.DeleteFilesInBulk(string[] vbkpk, string uname, string password, string token, string clientIp)
		{
			return DeleteFilesInBulk(vbkpk, uname, password, token, clientIp);
		}
		Contracts.BackupServer.RDSS.Recovery[] IUtilities.getMetaDataAboutFilesToRecover(ArrayOfString strarrInp, string timeofrecovery, string uname, string password, out string errorMessage, string token, bool useReplicaData)
		{
			string error = null;
			Recovery[] result = getMetaDataAboutFilesToRecover(strarrInp?.ToArray(), timeofrecovery, uname, password, ref error, token, useReplicaData);
			errorMessage = error;
			return result.Convert(Convert);
		}
		Contracts.BackupServer.RDSS.Recovery[] IUtilities.GetMetaDataAboutFilesToRecoverByFileName(Contracts.BackupServer.RDSS.GetMetaDataAboutFilesToRecoverByFileNameRequest wcfRequest)
		{
			if (wcfRequest == null)
			{
				throw new ArgumentNullException(nameof(wcfRequest));
			}
			Recovery[] result = GetMetaDataAboutFilesToRecoverByFileName(new GetMetaDataAboutFilesToRecoverByFileNameRequest
			{
				UserName = wcfRequest.UserName,
				Password = wcfRequest.Password,
				Token = wcfRequest.Token,
				FilesToRecover = wcfRequest.FilesToRecover?.Convert(Convert)
			});
			return result.Convert(Convert);
		}
		private static Contracts.BackupServer.RDSS.Recovery Convert(Recovery recovery)
		{
			if (recovery == null)
			{
				return null;
			}
			return new Contracts.BackupServer.RDSS.Recovery
			{
				DownLoadPath = recovery.DownLoadPath,
				FileIdAndDeltaId = recovery.FileIdAndDeltaId,
				FileName = recovery.FileName,
				IsReplica = recovery.IsReplica,
				VSystemName = recovery.VSystemName,
				AdditionalInfo = recovery.AdditionalInfo?.Convert(Convert)
			};
		}
		private static Contracts.BackupServer.RDSS._RecoveryInfo Convert(_RecoveryInfo info)
		{
			if (info == null)
			{
				return null;
			}
			return new Contracts.BackupServer.RDSS._RecoveryInfo
			{
				ClientFileName = info.ClientFileName,
				DeltaPK = info.DeltaPK,
				IsCompressed = info.IsCompressed,
				ServerFileName = info.ServerFileName,
				VListPK = info.VListPK
			};
		}
		private static FileToRecoverInfo Convert(Contracts.BackupServer.RDSS.FileToRecoverInfo info)
		{
			if (info == null)
			{
				return null;
			}
			return new FileToRecoverInfo
			{
				ClientFileName = info.ClientFileName,
				ClientProtectDate = info.ClientProtectDate,
				FolderPath = info.FolderPath,
				SystemName = info.SystemName
			};
		}
	}
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.backupvendor.example/v2webservices/")]
    [System.Serializable()]
    public class Recovery {
        
        public string DownLoadPath;
        
        public string VSystemName;
        
        public string FileName;
        
        public string FileIdAndDeltaId;
        
        public bool IsReplica;
        
        public _RecoveryInfo[] AdditionalInfo;
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(GetMetaDataAboutFilesToRecoverByFileNameRequest))]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.backupvendor.example/v2webservices/")]
    [System.Serializable()]
    public class SecureRequest {
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Password;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string UserName;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Token;
    }
}
