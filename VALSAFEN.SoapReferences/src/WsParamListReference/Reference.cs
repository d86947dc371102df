#pragma warning disable 1591

namespace VALSAFEN.SoapReferences.WsParamListReference {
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
    [System.Web.Services.WebServiceBindingAttribute(Name="WsParamList1Soap", Namespace="http://tempuri.org/")]
    public class WsParamList1 : System.Web.Services.Protocols.SoapHttpClientProtocol, VALSAFEN.Contracts.BackupServer.RDSS.IParamlist {
        
        public WsParamList1() {
            this.Url = "https://qa.backup.example/RDSS/protect/paramlist/wsparamlist.asmx";
        }
        
        public WsParamList1(string url) {
            this.Url = url;
        }
    }
}

#pragma warning restore 1591
