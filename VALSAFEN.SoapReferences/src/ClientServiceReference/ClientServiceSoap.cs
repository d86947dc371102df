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
        
        public ClientService() {
            this.Url = "https://qa.storage-service.example/WebAPI/ClientService/ClientService.asmx";
        }
        
        public ClientService(string url) {
            this.Url = url;
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("dorbevex.com/GetAccountInfo", RequestNamespace="dorbevex.com", ResponseNamespace="dorbevex.com", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public GetAccountInfoResult GetAccountInfo(GetAccountInfoRequest request) {
            object[] results = this.Invoke("GetAccountInfo", new object[] {
                        request});
            return ((GetAccountInfoResult)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("dorbevex.com/GetAuthenticationToken", RequestNamespace="dorbevex.com", ResponseNamespace="dorbevex.com", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public GetAuthenticationTokenResult GetAuthenticationToken(GetAuthenticationTokenRequest request) {
            object[] results = this.Invoke("GetAuthenticationToken", new object[] {
                        request});
            return ((GetAuthenticationTokenResult)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("dorbevex.com/VerifyEncryptionKey", RequestNamespace="dorbevex.com", ResponseNamespace="dorbevex.com", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public VerifyEncryptionKeyResult VerifyEncryptionKey(VerifyEncryptionKeyRequest request) {
            object[] results = this.Invoke("VerifyEncryptionKey", new object[] {
                        request});
            return ((VerifyEncryptionKeyResult)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("dorbevex.com/VerifyPrivateKey", RequestNamespace="dorbevex.com", ResponseNamespace="dorbevex.com", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public VerifyPrivateKeyResult VerifyPrivateKey(VerifyPrivateKeyRequest request) {
            object[] results = this.Invoke("VerifyPrivateKey", new object[] {
                        request});
            return ((VerifyPrivateKeyResult)(results[0]));
        }
        
    }
}

#pragma warning restore 1591
