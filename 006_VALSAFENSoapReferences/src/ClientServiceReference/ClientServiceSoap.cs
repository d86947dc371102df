#pragma warning disable 1591

namespace VALSAFEN.SoapReferences.ClientServiceReference {
    using System;
    using System.Web.Services;
    using System.Diagnostics;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    using System.ComponentModel;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="ClientServiceSoap", Namespace="dorbevex.com")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(SecureRequest))]
    public class ClientService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private System.Threading.SendOrPostCallback GetAccountInfoOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetAuthenticationTokenOperationCompleted;
        
        private System.Threading.SendOrPostCallback VerifyEncryptionKeyOperationCompleted;
        
        private System.Threading.SendOrPostCallback VerifyPrivateKeyOperationCompleted;
        
        public ClientService() {
            this.Url = "https://qa.storage-service.example/WebAPI/ClientService/ClientService.asmx";
        }
        
        public ClientService(string url) {
            this.Url = url;
        }
        
        public event GetAccountInfoCompletedEventHandler GetAccountInfoCompleted;
        
        public event GetAuthenticationTokenCompletedEventHandler GetAuthenticationTokenCompleted;
        
        public event VerifyEncryptionKeyCompletedEventHandler VerifyEncryptionKeyCompleted;
        
        public event VerifyPrivateKeyCompletedEventHandler VerifyPrivateKeyCompleted;
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("dorbevex.com/GetAccountInfo", RequestNamespace="dorbevex.com", ResponseNamespace="dorbevex.com", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public GetAccountInfoResult GetAccountInfo(GetAccountInfoRequest request) {
            object[] results = this.Invoke("GetAccountInfo", new object[] {
                        request});
            return ((GetAccountInfoResult)(results[0]));
        }
        
        public void GetAccountInfoAsync(GetAccountInfoRequest request) {
            this.GetAccountInfoAsync(request, null);
        }
        
        public void GetAccountInfoAsync(GetAccountInfoRequest request, object userState) {
            if ((this.GetAccountInfoOperationCompleted == null)) {
                this.GetAccountInfoOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetAccountInfoOperationCompleted);
            }
            this.InvokeAsync("GetAccountInfo", new object[] {
                        request}, this.GetAccountInfoOperationCompleted, userState);
        }
        
        private void OnGetAccountInfoOperationCompleted(object arg) {
            if ((this.GetAccountInfoCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetAccountInfoCompleted(this, new GetAccountInfoCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("dorbevex.com/GetAuthenticationToken", RequestNamespace="dorbevex.com", ResponseNamespace="dorbevex.com", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public GetAuthenticationTokenResult GetAuthenticationToken(GetAuthenticationTokenRequest request) {
            object[] results = this.Invoke("GetAuthenticationToken", new object[] {
                        request});
            return ((GetAuthenticationTokenResult)(results[0]));
        }
        
        public void GetAuthenticationTokenAsync(GetAuthenticationTokenRequest request) {
            this.GetAuthenticationTokenAsync(request, null);
        }
        
        public void GetAuthenticationTokenAsync(GetAuthenticationTokenRequest request, object userState) {
            if ((this.GetAuthenticationTokenOperationCompleted == null)) {
                this.GetAuthenticationTokenOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetAuthenticationTokenOperationCompleted);
            }
            this.InvokeAsync("GetAuthenticationToken", new object[] {
                        request}, this.GetAuthenticationTokenOperationCompleted, userState);
        }
        
        private void OnGetAuthenticationTokenOperationCompleted(object arg) {
            if ((this.GetAuthenticationTokenCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetAuthenticationTokenCompleted(this, new GetAuthenticationTokenCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("dorbevex.com/VerifyEncryptionKey", RequestNamespace="dorbevex.com", ResponseNamespace="dorbevex.com", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public VerifyEncryptionKeyResult VerifyEncryptionKey(VerifyEncryptionKeyRequest request) {
            object[] results = this.Invoke("VerifyEncryptionKey", new object[] {
                        request});
            return ((VerifyEncryptionKeyResult)(results[0]));
        }
        
        public void VerifyEncryptionKeyAsync(VerifyEncryptionKeyRequest request) {
            this.VerifyEncryptionKeyAsync(request, null);
        }
        
        public void VerifyEncryptionKeyAsync(VerifyEncryptionKeyRequest request, object userState) {
            if ((this.VerifyEncryptionKeyOperationCompleted == null)) {
                this.VerifyEncryptionKeyOperationCompleted = new System.Threading.SendOrPostCallback(this.OnVerifyEncryptionKeyOperationCompleted);
            }
            this.InvokeAsync("VerifyEncryptionKey", new object[] {
                        request}, this.VerifyEncryptionKeyOperationCompleted, userState);
        }
        
        private void OnVerifyEncryptionKeyOperationCompleted(object arg) {
            if ((this.VerifyEncryptionKeyCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.VerifyEncryptionKeyCompleted(this, new VerifyEncryptionKeyCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("dorbevex.com/VerifyPrivateKey", RequestNamespace="dorbevex.com", ResponseNamespace="dorbevex.com", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public VerifyPrivateKeyResult VerifyPrivateKey(VerifyPrivateKeyRequest request) {
            object[] results = this.Invoke("VerifyPrivateKey", new object[] {
                        request});
            return ((VerifyPrivateKeyResult)(results[0]));
        }
        
        public void VerifyPrivateKeyAsync(VerifyPrivateKeyRequest request) {
            this.VerifyPrivateKeyAsync(request, null);
        }
        
        public void VerifyPrivateKeyAsync(VerifyPrivateKeyRequest request, object userState) {
            if ((this.VerifyPrivateKeyOperationCompleted == null)) {
                this.VerifyPrivateKeyOperationCompleted = new System.Threading.SendOrPostCallback(this.OnVerifyPrivateKeyOperationCompleted);
            }
            this.InvokeAsync("VerifyPrivateKey", new object[] {
                        request}, this.VerifyPrivateKeyOperationCompleted, userState);
        }
        
        private void OnVerifyPrivateKeyOperationCompleted(object arg) {
            if ((this.VerifyPrivateKeyCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.VerifyPrivateKeyCompleted(this, new VerifyPrivateKeyCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }
    }
}

#pragma warning restore 1591
