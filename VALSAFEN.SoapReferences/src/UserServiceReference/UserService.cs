#pragma warning disable 1591

namespace VALSAFEN.SoapReferences.UserServiceReference {
    using System.Web.Services;
    using System.Diagnostics;
    using System.Web.Services.Protocols;
    using System.ComponentModel;
    using System.Xml.Serialization;
    using System.Threading;
    using System.ServiceModel;
    using System.CodeDom.Compiler;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="UserServiceSoap", Namespace="http://www.vendorhost.example/UMS/UserService")]
    public class UserService : System.Web.Services.Protocols.SoapHttpClientProtocol, VALSAFEN.Contracts.Infiniscale.UMS.UserService.IUserService {
        
        private System.Threading.SendOrPostCallback IsTrialAccountOperationCompleted;
        
        private System.Threading.SendOrPostCallback EncryptStringOperationCompleted;
        
        private System.Threading.SendOrPostCallback DecryptStringOperationCompleted;
        
		
        public UserService() {
            this.Url = "https://qa.vendorhost.example/UMS/UserService/UserService.asmx";
        }
		
        public UserService(string url) {
            this.Url = url;
        }
        
        public event IsTrialAccountCompletedEventHandler IsTrialAccountCompleted;
        
        public event EncryptStringCompletedEventHandler EncryptStringCompleted;
        
        public event DecryptStringCompletedEventHandler DecryptStringCompleted;
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendorhost.example/UMS/UserService/IsTrialAccount", RequestNamespace="http://www.vendorhost.example/UMS/UserService", ResponseNamespace="http://www.vendorhost.example/UMS/UserService", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string IsTrialAccount(string UserName, string Password) {
            object[] results = this.Invoke("IsTrialAccount", new object[] {
                        UserName,
                        Password});
            return ((string)(results[0]));
        }
        
        public void IsTrialAccountAsync(string UserName, string Password) {
            this.IsTrialAccountAsync(UserName, Password, null);
        }
        
        public void IsTrialAccountAsync(string UserName, string Password, object userState) {
            if ((this.IsTrialAccountOperationCompleted == null)) {
                this.IsTrialAccountOperationCompleted = new System.Threading.SendOrPostCallback(this.OnIsTrialAccountOperationCompleted);
            }
            this.InvokeAsync("IsTrialAccount", new object[] {
                        UserName,
                        Password}, this.IsTrialAccountOperationCompleted, userState);
        }
        
        private void OnIsTrialAccountOperationCompleted(object arg) {
            if ((this.IsTrialAccountCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.IsTrialAccountCompleted(this, new IsTrialAccountCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendorhost.example/UMS/UserService/EncryptString", RequestNamespace="http://www.vendorhost.example/UMS/UserService", ResponseNamespace="http://www.vendorhost.example/UMS/UserService", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string EncryptString(string SourceString) {
            object[] results = this.Invoke("EncryptString", new object[] {
                        SourceString});
            return ((string)(results[0]));
        }
        
        public void EncryptStringAsync(string SourceString) {
            this.EncryptStringAsync(SourceString, null);
        }
        
        public void EncryptStringAsync(string SourceString, object userState) {
            if ((this.EncryptStringOperationCompleted == null)) {
                this.EncryptStringOperationCompleted = new System.Threading.SendOrPostCallback(this.OnEncryptStringOperationCompleted);
            }
            this.InvokeAsync("EncryptString", new object[] {
                        SourceString}, this.EncryptStringOperationCompleted, userState);
        }
        
        private void OnEncryptStringOperationCompleted(object arg) {
            if ((this.EncryptStringCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.EncryptStringCompleted(this, new EncryptStringCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendorhost.example/UMS/UserService/DecryptString", RequestNamespace="http://www.vendorhost.example/UMS/UserService", ResponseNamespace="http://www.vendorhost.example/UMS/UserService", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string DecryptString(string SourceString) {
            object[] results = this.Invoke("DecryptString", new object[] {
                        SourceString});
            return ((string)(results[0]));
        }
        
        public void DecryptStringAsync(string SourceString) {
            this.DecryptStringAsync(SourceString, null);
        }
        
        public void DecryptStringAsync(string SourceString, object userState) {
            if ((this.DecryptStringOperationCompleted == null)) {
                this.DecryptStringOperationCompleted = new System.Threading.SendOrPostCallback(this.OnDecryptStringOperationCompleted);
            }
            this.InvokeAsync("DecryptString", new object[] {
                        SourceString}, this.DecryptStringOperationCompleted, userState);
        }
        
        private void OnDecryptStringOperationCompleted(object arg) {
            if ((this.DecryptStringCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.DecryptStringCompleted(this, new DecryptStringCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }

        string VALSAFEN.Contracts.Infiniscale.UMS.UserService.IUserService.DecryptString(string sourceString)
        {
            return this.DecryptString(sourceString);
        }

        string VALSAFEN.Contracts.Infiniscale.UMS.UserService.IUserService.EncryptString(string sourceString)
        {
            return this.EncryptString(sourceString);
        }
    }
}

#pragma warning restore 1591
