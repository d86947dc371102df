#pragma warning disable 1591

namespace VALSAFEN.SoapReferences.BulkWebMethodsReference {
    using System;
    using System.Web.Services;
    using System.Diagnostics;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    using System.ComponentModel;
    
    // The client calls none of this service's operations yet; they are added here with their first caller.
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.2.12")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="BulkWebMethodsSoap", Namespace="http://www.mirinix.com.au/backup/v2ws/")]
    public class BulkWebMethods : System.Web.Services.Protocols.SoapHttpClientProtocol, VALSAFEN.Contracts.BackupServer.RDSS.IBulkWebMethods {
        
        public BulkWebMethods() {
            this.Url = "https://qa.backup.example/RDSS/protect/bulk/bulkwebmethods.asmx";
        }
        
        public BulkWebMethods(string url) {
            this.Url = url;
        }
    }
}

#pragma warning restore 1591
