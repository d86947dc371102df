#pragma warning disable 1591

namespace VALSAFEN.SoapReferences.WsProtectReference {
    using System;
    using System.Web.Services;
    using System.Diagnostics;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    using System.ComponentModel;
    using System.Linq;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.2.12")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="WsProtectSoap", Namespace="http://www.mirinix.com.au/protect/")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(SecureRequest))]
    public class WsProtect : System.Web.Services.Protocols.SoapHttpClientProtocol, VALSAFEN.Contracts.BackupServer.RDSS.IProtectSvc {
        
        private System.Threading.SendOrPostCallback ProtectByHashOperationCompleted;
        
        private System.Threading.SendOrPostCallback ProtectOperationCompleted;
        
        private System.Threading.SendOrPostCallback protect2OperationCompleted;
        
        public WsProtect() 
        {
            this.Url = "https://qa.backup.example/RDSS/protect/protect/wsprotect.asmx";
        }
        
        public WsProtect(string url)
        {
            this.Url = url;
        }
        
        public event ProtectByHashCompletedEventHandler ProtectByHashCompleted;

        public event ProtectCompletedEventHandler ProtectCompleted;
        
        public event protect2CompletedEventHandler protect2Completed;

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.mirinix.com.au/protect/ProtectByHash", RequestNamespace="http://www.mirinix.com.au/protect/", ResponseNamespace="http://www.mirinix.com.au/protect/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ProtectByHashResult ProtectByHash(ProtectByHashRequest request) {
            object[] results = this.Invoke("ProtectByHash", new object[] {
                        request});
            return ((ProtectByHashResult)(results[0]));
        }
        
        public void ProtectByHashAsync(ProtectByHashRequest request) {
            this.ProtectByHashAsync(request, null);
        }
        
        public void ProtectByHashAsync(ProtectByHashRequest request, object userState) {
            if ((this.ProtectByHashOperationCompleted == null)) {
                this.ProtectByHashOperationCompleted = new System.Threading.SendOrPostCallback(this.OnProtectByHashOperationCompleted);
            }
            this.InvokeAsync("ProtectByHash", new object[] {
                        request}, this.ProtectByHashOperationCompleted, userState);
        }
        
        private void OnProtectByHashOperationCompleted(object arg) {
            if ((this.ProtectByHashCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ProtectByHashCompleted(this, new ProtectByHashCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.mirinix.com.au/protect/Protect", RequestNamespace="http://www.mirinix.com.au/protect/", ResponseNamespace="http://www.mirinix.com.au/protect/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ProtectResult Protect(ProtectRequest request) {
            object[] results = this.Invoke("Protect", new object[] {
                        request});
            return ((ProtectResult)(results[0]));
        }
        
        public void ProtectAsync(ProtectRequest request) {
            this.ProtectAsync(request, null);
        }
        
        public void ProtectAsync(ProtectRequest request, object userState) {
            if ((this.ProtectOperationCompleted == null)) {
                this.ProtectOperationCompleted = new System.Threading.SendOrPostCallback(this.OnProtectOperationCompleted);
            }
            this.InvokeAsync("Protect", new object[] {
                        request}, this.ProtectOperationCompleted, userState);
        }
        
        private void OnProtectOperationCompleted(object arg) {
            if ((this.ProtectCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ProtectCompleted(this, new ProtectCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.mirinix.com.au/protect/protect2", RequestNamespace="http://www.mirinix.com.au/protect/", ResponseNamespace="http://www.mirinix.com.au/protect/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ReturnCode protect2(string username, string password, string actualfile_name, string actualfile_path, int actualfile_size, string encryptedfile_name, int encryptedfile_size, string encryptedfile_path, string clientdate, int isdelta, string systemname, int cachefilesize, string uniquekey, int iIsCompressed, long lngFileSizeInBytesFromClient, long lngBaselinePkForThisDelta, string token, out string argStrOutErrorDesc, out long argLngBaselinePkInserted) {
            object[] results = this.Invoke("protect2", new object[] {
                        username,
                        password,
                        actualfile_name,
                        actualfile_path,
                        actualfile_size,
                        encryptedfile_name,
                        encryptedfile_size,
                        encryptedfile_path,
                        clientdate,
                        isdelta,
                        systemname,
                        cachefilesize,
                        uniquekey,
                        iIsCompressed,
                        lngFileSizeInBytesFromClient,
                        lngBaselinePkForThisDelta,
                        token});
            argStrOutErrorDesc = ((string)(results[1]));
            argLngBaselinePkInserted = ((long)(results[2]));
            return ((ReturnCode)(results[0]));
        }
        
        public void protect2Async(string username, string password, string actualfile_name, string actualfile_path, int actualfile_size, string encryptedfile_name, int encryptedfile_size, string encryptedfile_path, string clientdate, int isdelta, string systemname, int cachefilesize, string uniquekey, int iIsCompressed, long lngFileSizeInBytesFromClient, long lngBaselinePkForThisDelta, string token) {
            this.protect2Async(username, password, actualfile_name, actualfile_path, actualfile_size, encryptedfile_name, encryptedfile_size, encryptedfile_path, clientdate, isdelta, systemname, cachefilesize, uniquekey, iIsCompressed, lngFileSizeInBytesFromClient, lngBaselinePkForThisDelta, token, null);
        }
        
        public void protect2Async(string username, string password, string actualfile_name, string actualfile_path, int actualfile_size, string encryptedfile_name, int encryptedfile_size, string encryptedfile_path, string clientdate, int isdelta, string systemname, int cachefilesize, string uniquekey, int iIsCompressed, long lngFileSizeInBytesFromClient, long lngBaselinePkForThisDelta, string token, object userState) {
            if ((this.protect2OperationCompleted == null)) {
                this.protect2OperationCompleted = new System.Threading.SendOrPostCallback(this.Onprotect2OperationCompleted);
            }
            this.InvokeAsync("protect2", new object[] {
                        username,
                        password,
                        actualfile_name,
                        actualfile_path,
                        actualfile_size,
                        encryptedfile_name,
                        encryptedfile_size,
                        encryptedfile_path,
                        clientdate,
                        isdelta,
                        systemname,
                        cachefilesize,
                        uniquekey,
                        iIsCompressed,
                        lngFileSizeInBytesFromClient,
                        lngBaselinePkForThisDelta,
                        token}, this.protect2OperationCompleted, userState);
        }
        
        private void Onprotect2OperationCompleted(object arg) {
            if ((this.protect2Completed != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.protect2Completed(this, new protect2CompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }

        VALSAFEN.Contracts.BackupServer.RDSS.ProtectResult VALSAFEN.Contracts.BackupServer.RDSS.IProtectSvc.Protect(VALSAFEN.Contracts.BackupServer.RDSS.ProtectRequest wcfRequest)
        {
            var request = Create(wcfRequest);
            var response = Protect(request);
            return Create(response);
        }

        VALSAFEN.Contracts.BackupServer.RDSS.ProtectByHashResult VALSAFEN.Contracts.BackupServer.RDSS.IProtectSvc.ProtectByHash(VALSAFEN.Contracts.BackupServer.RDSS.ProtectByHashRequest wcfRequest)
        {
            var request = Create(wcfRequest);
            var response = ProtectByHash(request);
            return Create(response);
        }

        private static VALSAFEN.Contracts.BackupServer.RDSS.ProtectByHashResult Create(ProtectByHashResult result)
        {
            var response = new VALSAFEN.Contracts.BackupServer.RDSS.ProtectByHashResult
            {
                Result = Utils.Helpers.EnumConverter<global::VALSAFEN.SoapReferences.WsProtectReference.ProtectResultEnum, global::VALSAFEN.Contracts.BackupServer.RDSS.ProtectResultEnum>(result.Result),
            };

            if (result.Files != null)
            {
                response.Files = result.Files.Select(it =>
                                                     new VALSAFEN.Contracts.BackupServer.RDSS.ProtectByHashFileInfoResult
                {
                    BaselineId = it.BaselineId,
                    Index = it.Index,
                    ErrorMessage = it.ErrorMessage,
                    Status = Utils.Helpers.EnumConverter<global::VALSAFEN.SoapReferences.WsProtectReference.ProtectByHashFileStatus, global::VALSAFEN.Contracts.BackupServer.RDSS.ProtectByHashFileStatus>(it.Status),
                }).ToArray();
            }

            return response;
        }

        private static ProtectByHashRequest Create(VALSAFEN.Contracts.BackupServer.RDSS.ProtectByHashRequest wcfRequest)
        {
            var request = new ProtectByHashRequest
            {
                UserName = wcfRequest.UserName,
                Password = wcfRequest.Password,
                ClientProtectDate = wcfRequest.ClientProtectDate,
                SystemName = wcfRequest.SystemName,
                Token = wcfRequest.Token,
            };

            if (wcfRequest.Files != null)
            {
                request.Files = wcfRequest.Files.Select(it =>
                                                        new ProtectByHashFileInfo
                {
                    BackupType = Utils.Helpers.EnumConverter<global::VALSAFEN.Contracts.BackupServer.RDSS.BackupType, global::VALSAFEN.SoapReferences.WsProtectReference.BackupType>(it.BackupType),
                    Index = it.Index,
                    ClientFolderPath = it.ClientFolderPath,
                    ClientFileMofifyDateUtc = it.ClientFileMofifyDateUtc,
                    ClientFileHash = it.ClientFileHash,
                    ClientFileName = it.ClientFileName,
                    ClientFileSize = it.ClientFileSize,
                }).ToArray();
            }

            return request;
        }

        private static ProtectRequest Create(VALSAFEN.Contracts.BackupServer.RDSS.ProtectRequest wcfRequest)
        {
            var request = new ProtectRequest
            {
                UserName = wcfRequest.UserName,
                Password = wcfRequest.Password,
                ClientProtectDate = wcfRequest.ClientProtectDate,
                SystemName = wcfRequest.SystemName,
                Token = wcfRequest.Token,
            };

            if (wcfRequest.Files != null)
            {
                request.Files = wcfRequest.Files.Select(it =>
                                                        new ProtectFileInfo
                {
                    Index = it.Index,
                    BackupType = Utils.Helpers.EnumConverter<global::VALSAFEN.Contracts.BackupServer.RDSS.BackupType, global::VALSAFEN.SoapReferences.WsProtectReference.BackupType>(it.BackupType),
                    ClientBaselineFileHash = it.ClientBaselineFileHash,
                    ClientFileHash = it.ClientFileHash,
                    ClientFileMofifyDateUtc = it.ClientFileMofifyDateUtc,
                    ClientFileName = it.ClientFileName,
                    ClientFileSize = it.ClientFileSize,
                    ClientFolderPath = it.ClientFolderPath,
                    ServerBaselineId = it.ServerBaselineId,
                    ServerFileCrc = it.ServerFileCrc,
                    ServerFileName = it.ServerFileName,
                    ServerFileSize = it.ServerFileSize,
                    ServerFolderPath = it.ServerFolderPath,
                }).ToArray();
            }

            return request;
        }

        private static VALSAFEN.Contracts.BackupServer.RDSS.ProtectResult Create(ProtectResult result)
        {
            var response = new VALSAFEN.Contracts.BackupServer.RDSS.ProtectResult
            {
                Result = Utils.Helpers.EnumConverter<global::VALSAFEN.SoapReferences.WsProtectReference.ProtectResultEnum, global::VALSAFEN.Contracts.BackupServer.RDSS.ProtectResultEnum>(result.Result),
            };

            if (result.Files != null)
            {
                response.Files = result.Files.Select(it =>
                                                     new VALSAFEN.Contracts.BackupServer.RDSS.ProtectFileInfoResult
                {
                    BaselineId = it.BaselineId,
                    Index = it.Index,
                    ErrorMessage = it.ErrorMessage,
                    Status = Utils.Helpers.EnumConverter<global::VALSAFEN.SoapReferences.WsProtectReference.ProtectFileStatus, global::VALSAFEN.Contracts.BackupServer.RDSS.ProtectFileStatus>(it.Status),
                }).ToArray();
            }

            return response;
        }

    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.2.12")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.mirinix.com.au/protect/")]
    public class ProtectByHashRequest : SecureRequest {
        
        public string SystemName;
        
        public System.DateTime ClientProtectDate;
        
        public ProtectByHashFileInfo[] Files;
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.2.12")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.mirinix.com.au/protect/")]
    public class ProtectByHashFileInfo {
        
        public int Index;
        
        public string ClientFileName;
        
        public string ClientFolderPath;
        
        public long ClientFileSize;
        
        public System.DateTime ClientFileMofifyDateUtc;
        
        public string ClientFileHash;
        
        public BackupType BackupType;
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.2.12")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.mirinix.com.au/protect/")]
    public class ProtectFileInfoResult {
        
        public int Index;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<long> BaselineId;
        
        public ProtectFileStatus Status;
        
        public string ErrorMessage;
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.2.12")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.mirinix.com.au/protect/")]
    public class ProtectResult {
        
        public ProtectResultEnum Result;
        
        public ProtectFileInfoResult[] Files;
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.2.12")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.mirinix.com.au/protect/")]
    public class ProtectByHashFileInfoResult {
        
        public int Index;
        
        public ProtectByHashFileStatus Status;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<long> BaselineId;
        
        public string BaselineHash;
        
        public string ErrorMessage;
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.2.12")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.mirinix.com.au/protect/")]
    public class ProtectByHashResult {
        
        public ProtectResultEnum Result;
        
        public ProtectByHashFileInfoResult[] Files;
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.2.12")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.mirinix.com.au/protect/")]
    public class ProtectFileInfo {
        
        public int Index;
        
        public string ClientFileName;
        
        public string ClientFolderPath;
        
        public long ClientFileSize;
        
        public System.DateTime ClientFileMofifyDateUtc;
        
        public string ClientFileHash;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<long> ServerBaselineId;
        
        public string ClientBaselineFileHash;
        
        public string ServerFileName;
        
        public string ServerFolderPath;
        
        public long ServerFileSize;
        
        public int ServerFileCrc;
        
        public BackupType BackupType;
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.2.12")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ProtectRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ProtectByHashRequest))]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.mirinix.com.au/protect/")]
    public class SecureRequest {
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string UserName;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Password;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Token;
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.2.12")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.mirinix.com.au/protect/")]
    public class ProtectRequest : SecureRequest {
        
        public string SystemName;
        
        public System.DateTime ClientProtectDate;
        
        public ProtectFileInfo[] Files;
    }
}

#pragma warning restore 1591
