namespace VALSAFEN.SoapReferences.BackupDataServiceReference {
    using System;
    using System.Web.Services;
    using System.Diagnostics;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    using System.ComponentModel;
    using VALSAFEN.Contracts.BackupServer.FMS.BackupDataService;
    using VALSAFEN.Contracts.Shared;
    using System.Linq;
    using System.Collections.Generic;
    using VALSAFEN.SoapReferences.Utils;


    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="BackupDataServiceSoap", Namespace="dorbevex.com")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(SecureRequest))]
    public class BackupDataService : System.Web.Services.Protocols.SoapHttpClientProtocol , VALSAFEN.Contracts.BackupServer.FMS.BackupDataService.IBackupDataService {
        
        private System.Threading.SendOrPostCallback GetAccountSystemsOperationCompleted;
        

        private System.Threading.SendOrPostCallback GetAccountSystems2OperationCompleted;
        

        private System.Threading.SendOrPostCallback GetAccountFoldersOperationCompleted;
        

        public AuthHeader AuthHeaderValue;
        private System.Threading.SendOrPostCallback GetFolderSizeOperationCompleted;
        

        private System.Threading.SendOrPostCallback GetAccountFilesAndFoldersOperationCompleted;
        

        private System.Threading.SendOrPostCallback GetAccountFilesAndFolders2OperationCompleted;
        

        private System.Threading.SendOrPostCallback SearchFilesOperationCompleted;
        

        private System.Threading.SendOrPostCallback SearchFiles2OperationCompleted;
        

        private System.Threading.SendOrPostCallback SearchFilesExOperationCompleted;
        

        private System.Threading.SendOrPostCallback GetFileVersionsOperationCompleted;
        

        private System.Threading.SendOrPostCallback GetFileVersions2OperationCompleted;
        

        private System.Threading.SendOrPostCallback GetVersionInfoOperationCompleted;
        

        private System.Threading.SendOrPostCallback GetAccountUsedSpaceOperationCompleted;
        

        private System.Threading.SendOrPostCallback GetAccountUsedSpace2OperationCompleted;
        

        private System.Threading.SendOrPostCallback GetAccountUsedSpaceBySystemOperationCompleted;
        

        private System.Threading.SendOrPostCallback GetAccountSharesOperationCompleted;
        

        private System.Threading.SendOrPostCallback GetAccountShares2OperationCompleted;
        

        private System.Threading.SendOrPostCallback ValidateShareIDOperationCompleted;
        

        private System.Threading.SendOrPostCallback ValidateShareID2OperationCompleted;
        

        private System.Threading.SendOrPostCallback GetBackupHistoryOperationCompleted;
        

        private System.Threading.SendOrPostCallback GetRecoveryDataOperationCompleted;
        

        private System.Threading.SendOrPostCallback GetAuditLogsOperationCompleted;
        

        private System.Threading.SendOrPostCallback GetReuploadFilesOperationCompleted;
        

        private System.Threading.SendOrPostCallback GetReuploadFilesPagedOperationCompleted;
        

        public BackupDataService() {
            this.Url = "https://qa.backup.example/FMS/BackupDataService/BackupDataService.asmx";
        }
        
        public BackupDataService(string url)
        {
            Url = url;
        }
        
        public event GetAccountSystemsCompletedEventHandler GetAccountSystemsCompleted;

        public event GetAccountSystems2CompletedEventHandler GetAccountSystems2Completed;

        public event GetAccountFoldersCompletedEventHandler GetAccountFoldersCompleted;

        public event GetFolderSizeCompletedEventHandler GetFolderSizeCompleted;

        public event GetAccountFilesAndFoldersCompletedEventHandler GetAccountFilesAndFoldersCompleted;

        public event GetAccountFilesAndFolders2CompletedEventHandler GetAccountFilesAndFolders2Completed;

        public event SearchFilesCompletedEventHandler SearchFilesCompleted;

        public event SearchFiles2CompletedEventHandler SearchFiles2Completed;

        public event SearchFilesExCompletedEventHandler SearchFilesExCompleted;

        public event GetFileVersionsCompletedEventHandler GetFileVersionsCompleted;

        public event GetFileVersions2CompletedEventHandler GetFileVersions2Completed;

        public event GetVersionInfoCompletedEventHandler GetVersionInfoCompleted;

        public event GetAccountUsedSpaceCompletedEventHandler GetAccountUsedSpaceCompleted;

        public event GetAccountUsedSpace2CompletedEventHandler GetAccountUsedSpace2Completed;

        public event GetAccountUsedSpaceBySystemCompletedEventHandler GetAccountUsedSpaceBySystemCompleted;

        public event GetAccountSharesCompletedEventHandler GetAccountSharesCompleted;

        public event GetAccountShares2CompletedEventHandler GetAccountShares2Completed;

        public event ValidateShareIDCompletedEventHandler ValidateShareIDCompleted;

        public event ValidateShareID2CompletedEventHandler ValidateShareID2Completed;

        public event GetBackupHistoryCompletedEventHandler GetBackupHistoryCompleted;

        public event GetRecoveryDataCompletedEventHandler GetRecoveryDataCompleted;

        public event GetAuditLogsCompletedEventHandler GetAuditLogsCompleted;

        public event GetReuploadFilesCompletedEventHandler GetReuploadFilesCompleted;

        public event GetReuploadFilesPagedCompletedEventHandler GetReuploadFilesPagedCompleted;

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("dorbevex.com/GetAccountSystems", RequestNamespace="dorbevex.com", ResponseNamespace="dorbevex.com", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ResultCode GetAccountSystems(string userName, string password, string token, string clientIp, out SystemInfo[] systems) {
            object[] results = this.Invoke("GetAccountSystems", new object[] {
                        userName,
                        password,
                        token,
                        clientIp});
            systems = ((SystemInfo[])(results[1]));
            return ((ResultCode)(results[0]));
        }
        
        public void GetAccountSystemsAsync(string userName, string password, string token, string clientIp) {
            this.GetAccountSystemsAsync(userName, password, token, clientIp, null);
        }
        
        public void GetAccountSystemsAsync(string userName, string password, string token, string clientIp, object userState) {
            if ((this.GetAccountSystemsOperationCompleted == null)) {
                this.GetAccountSystemsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetAccountSystemsOperationCompleted);
            }
            this.InvokeAsync("GetAccountSystems", new object[] {
                        userName,
                        password,
                        token,
                        clientIp}, this.GetAccountSystemsOperationCompleted, userState);
        }
        
        private void OnGetAccountSystemsOperationCompleted(object arg) {
            if ((this.GetAccountSystemsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetAccountSystemsCompleted(this, new GetAccountSystemsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("dorbevex.com/GetAccountSystems2", RequestNamespace="dorbevex.com", ResponseNamespace="dorbevex.com", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public MethodResult GetAccountSystems2(string userName, string password, string token, string clientIp, out SystemInfo[] systems) {
            object[] results = this.Invoke("GetAccountSystems2", new object[] {
                        userName,
                        password,
                        token,
                        clientIp});
            systems = ((SystemInfo[])(results[1]));
            return ((MethodResult)(results[0]));
        }
        
        public void GetAccountSystems2Async(string userName, string password, string token, string clientIp) {
            this.GetAccountSystems2Async(userName, password, token, clientIp, null);
        }
        
        public void GetAccountSystems2Async(string userName, string password, string token, string clientIp, object userState) {
            if ((this.GetAccountSystems2OperationCompleted == null)) {
                this.GetAccountSystems2OperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetAccountSystems2OperationCompleted);
            }
            this.InvokeAsync("GetAccountSystems2", new object[] {
                        userName,
                        password,
                        token,
                        clientIp}, this.GetAccountSystems2OperationCompleted, userState);
        }
        
        private void OnGetAccountSystems2OperationCompleted(object arg) {
            if ((this.GetAccountSystems2Completed != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetAccountSystems2Completed(this, new GetAccountSystems2CompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("dorbevex.com/GetAccountFolders", RequestNamespace="dorbevex.com", ResponseNamespace="dorbevex.com", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public MethodResult GetAccountFolders(string userName, string password, string systemName, string path, string token, string clientIp, out FolderInfo[] folders) {
            object[] results = this.Invoke("GetAccountFolders", new object[] {
                        userName,
                        password,
                        systemName,
                        path,
                        token,
                        clientIp});
            folders = ((FolderInfo[])(results[1]));
            return ((MethodResult)(results[0]));
        }
        
        public void GetAccountFoldersAsync(string userName, string password, string systemName, string path, string token, string clientIp) {
            this.GetAccountFoldersAsync(userName, password, systemName, path, token, clientIp, null);
        }
        
        public void GetAccountFoldersAsync(string userName, string password, string systemName, string path, string token, string clientIp, object userState) {
            if ((this.GetAccountFoldersOperationCompleted == null)) {
                this.GetAccountFoldersOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetAccountFoldersOperationCompleted);
            }
            this.InvokeAsync("GetAccountFolders", new object[] {
                        userName,
                        password,
                        systemName,
                        path,
                        token,
                        clientIp}, this.GetAccountFoldersOperationCompleted, userState);
        }
        
        private void OnGetAccountFoldersOperationCompleted(object arg) {
            if ((this.GetAccountFoldersCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetAccountFoldersCompleted(this, new GetAccountFoldersCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("dorbevex.com/GetFolderSize", RequestNamespace="dorbevex.com", ResponseNamespace="dorbevex.com", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public MethodResult GetFolderSize(string userName, string password, string systemName, string path, string token, out long folderSizeInKB, out int fileCount) {
            object[] results = this.Invoke("GetFolderSize", new object[] {
                        userName,
                        password,
                        systemName,
                        path,
                        token});
            folderSizeInKB = ((long)(results[1]));
            fileCount = ((int)(results[2]));
            return ((MethodResult)(results[0]));
        }
        
        public void GetFolderSizeAsync(string userName, string password, string systemName, string path, string token) {
            this.GetFolderSizeAsync(userName, password, systemName, path, token, null);
        }
        
        public void GetFolderSizeAsync(string userName, string password, string systemName, string path, string token, object userState) {
            if ((this.GetFolderSizeOperationCompleted == null)) {
                this.GetFolderSizeOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetFolderSizeOperationCompleted);
            }
            this.InvokeAsync("GetFolderSize", new object[] {
                        userName,
                        password,
                        systemName,
                        path,
                        token}, this.GetFolderSizeOperationCompleted, userState);
        }
        
        private void OnGetFolderSizeOperationCompleted(object arg) {
            if ((this.GetFolderSizeCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetFolderSizeCompleted(this, new GetFolderSizeCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("dorbevex.com/GetAccountFilesAndFolders", RequestNamespace="dorbevex.com", ResponseNamespace="dorbevex.com", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ResultCode GetAccountFilesAndFolders(string userName, string password, string systemName, string path, SortField sortField, SortDirection sortDirection, int startIndex, int pageSize, string token, string clientIp, out int totalCount, out FileInfo[] items) {
            object[] results = this.Invoke("GetAccountFilesAndFolders", new object[] {
                        userName,
                        password,
                        systemName,
                        path,
                        sortField,
                        sortDirection,
                        startIndex,
                        pageSize,
                        token,
                        clientIp});
            totalCount = ((int)(results[1]));
            items = ((FileInfo[])(results[2]));
            return ((ResultCode)(results[0]));
        }
        
        public void GetAccountFilesAndFoldersAsync(string userName, string password, string systemName, string path, SortField sortField, SortDirection sortDirection, int startIndex, int pageSize, string token, string clientIp) {
            this.GetAccountFilesAndFoldersAsync(userName, password, systemName, path, sortField, sortDirection, startIndex, pageSize, token, clientIp, null);
        }
        
        public void GetAccountFilesAndFoldersAsync(string userName, string password, string systemName, string path, SortField sortField, SortDirection sortDirection, int startIndex, int pageSize, string token, string clientIp, object userState) {
            if ((this.GetAccountFilesAndFoldersOperationCompleted == null)) {
                this.GetAccountFilesAndFoldersOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetAccountFilesAndFoldersOperationCompleted);
            }
            this.InvokeAsync("GetAccountFilesAndFolders", new object[] {
                        userName,
                        password,
                        systemName,
                        path,
                        sortField,
                        sortDirection,
                        startIndex,
                        pageSize,
                        token,
                        clientIp}, this.GetAccountFilesAndFoldersOperationCompleted, userState);
        }
        
        private void OnGetAccountFilesAndFoldersOperationCompleted(object arg) {
            if ((this.GetAccountFilesAndFoldersCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetAccountFilesAndFoldersCompleted(this, new GetAccountFilesAndFoldersCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("dorbevex.com/GetAccountFilesAndFolders2", RequestNamespace="dorbevex.com", ResponseNamespace="dorbevex.com", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public MethodResult GetAccountFilesAndFolders2(string userName, string password, string systemName, string path, SortField sortField, SortDirection sortDirection, int startIndex, int pageSize, string token, string clientIp, out int totalCount, out FileInfo[] items) {
            object[] results = this.Invoke("GetAccountFilesAndFolders2", new object[] {
                        userName,
                        password,
                        systemName,
                        path,
                        sortField,
                        sortDirection,
                        startIndex,
                        pageSize,
                        token,
                        clientIp});
            totalCount = ((int)(results[1]));
            items = ((FileInfo[])(results[2]));
            return ((MethodResult)(results[0]));
        }
        
        public void GetAccountFilesAndFolders2Async(string userName, string password, string systemName, string path, SortField sortField, SortDirection sortDirection, int startIndex, int pageSize, string token, string clientIp) {
            this.GetAccountFilesAndFolders2Async(userName, password, systemName, path, sortField, sortDirection, startIndex, pageSize, token, clientIp, null);
        }
        
        public void GetAccountFilesAndFolders2Async(string userName, string password, string systemName, string path, SortField sortField, SortDirection sortDirection, int startIndex, int pageSize, string token, string clientIp, object userState) {
            if ((this.GetAccountFilesAndFolders2OperationCompleted == null)) {
                this.GetAccountFilesAndFolders2OperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetAccountFilesAndFolders2OperationCompleted);
            }
            this.InvokeAsync("GetAccountFilesAndFolders2", new object[] {
                        userName,
                        password,
                        systemName,
                        path,
                        sortField,
                        sortDirection,
                        startIndex,
                        pageSize,
                        token,
                        clientIp}, this.GetAccountFilesAndFolders2OperationCompleted, userState);
        }
        
        private void OnGetAccountFilesAndFolders2OperationCompleted(object arg) {
            if ((this.GetAccountFilesAndFolders2Completed != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetAccountFilesAndFolders2Completed(this, new GetAccountFilesAndFolders2CompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("dorbevex.com/SearchFiles", RequestNamespace="dorbevex.com", ResponseNamespace="dorbevex.com", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ResultCode SearchFiles(string userName, string password, string systemName, string path, string searchExpression, bool searchInSubfolders, SortField sortField, SortDirection sortDirection, int startIndex, int pageSize, string token, string clientIp, out int totalCount, out FileInfo[] items) {
            object[] results = this.Invoke("SearchFiles", new object[] {
                        userName,
                        password,
                        systemName,
                        path,
                        searchExpression,
                        searchInSubfolders,
                        sortField,
                        sortDirection,
                        startIndex,
                        pageSize,
                        token,
                        clientIp});
            totalCount = ((int)(results[1]));
            items = ((FileInfo[])(results[2]));
            return ((ResultCode)(results[0]));
        }
        
        public void SearchFilesAsync(string userName, string password, string systemName, string path, string searchExpression, bool searchInSubfolders, SortField sortField, SortDirection sortDirection, int startIndex, int pageSize, string token, string clientIp) {
            this.SearchFilesAsync(userName, password, systemName, path, searchExpression, searchInSubfolders, sortField, sortDirection, startIndex, pageSize, token, clientIp, null);
        }
        
        public void SearchFilesAsync(string userName, string password, string systemName, string path, string searchExpression, bool searchInSubfolders, SortField sortField, SortDirection sortDirection, int startIndex, int pageSize, string token, string clientIp, object userState) {
            if ((this.SearchFilesOperationCompleted == null)) {
                this.SearchFilesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSearchFilesOperationCompleted);
            }
            this.InvokeAsync("SearchFiles", new object[] {
                        userName,
                        password,
                        systemName,
                        path,
                        searchExpression,
                        searchInSubfolders,
                        sortField,
                        sortDirection,
                        startIndex,
                        pageSize,
                        token,
                        clientIp}, this.SearchFilesOperationCompleted, userState);
        }
        
        private void OnSearchFilesOperationCompleted(object arg) {
            if ((this.SearchFilesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SearchFilesCompleted(this, new SearchFilesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("dorbevex.com/SearchFiles2", RequestNamespace="dorbevex.com", ResponseNamespace="dorbevex.com", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public MethodResult SearchFiles2(string userName, string password, string systemName, string path, bool searchInSubfolders, string fileName, SortField sortField, SortDirection sortDirection, int startIndex, int pageSize, string token, string clientIp, out int totalCount, out FileInfo[] items) {
            object[] results = this.Invoke("SearchFiles2", new object[] {
                        userName,
                        password,
                        systemName,
                        path,
                        searchInSubfolders,
                        fileName,
                        sortField,
                        sortDirection,
                        startIndex,
                        pageSize,
                        token,
                        clientIp});
            totalCount = ((int)(results[1]));
            items = ((FileInfo[])(results[2]));
            return ((MethodResult)(results[0]));
        }
        
        public void SearchFiles2Async(string userName, string password, string systemName, string path, bool searchInSubfolders, string fileName, SortField sortField, SortDirection sortDirection, int startIndex, int pageSize, string token, string clientIp) {
            this.SearchFiles2Async(userName, password, systemName, path, searchInSubfolders, fileName, sortField, sortDirection, startIndex, pageSize, token, clientIp, null);
        }
        
        public void SearchFiles2Async(string userName, string password, string systemName, string path, bool searchInSubfolders, string fileName, SortField sortField, SortDirection sortDirection, int startIndex, int pageSize, string token, string clientIp, object userState) {
            if ((this.SearchFiles2OperationCompleted == null)) {
                this.SearchFiles2OperationCompleted = new System.Threading.SendOrPostCallback(this.OnSearchFiles2OperationCompleted);
            }
            this.InvokeAsync("SearchFiles2", new object[] {
                        userName,
                        password,
                        systemName,
                        path,
                        searchInSubfolders,
                        fileName,
                        sortField,
                        sortDirection,
                        startIndex,
                        pageSize,
                        token,
                        clientIp}, this.SearchFiles2OperationCompleted, userState);
        }
        
        private void OnSearchFiles2OperationCompleted(object arg) {
            if ((this.SearchFiles2Completed != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SearchFiles2Completed(this, new SearchFiles2CompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("dorbevex.com/SearchFilesEx", RequestNamespace="dorbevex.com", ResponseNamespace="dorbevex.com", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public MethodResult SearchFilesEx(string userName, string password, string systemName, string path, bool searchInSubfolders, string fileName, string fileTypes, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<long> fileSizeInKbFrom, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<long> fileSizeInKbTo, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<System.DateTime> backupDateFrom, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<System.DateTime> backupDateTo, SortField sortField, SortDirection sortDirection, int startIndex, int pageSize, string token, string clientIp, out int totalCount, out FileInfo[] items) {
            object[] results = this.Invoke("SearchFilesEx", new object[] {
                        userName,
                        password,
                        systemName,
                        path,
                        searchInSubfolders,
                        fileName,
                        fileTypes,
                        fileSizeInKbFrom,
                        fileSizeInKbTo,
                        backupDateFrom,
                        backupDateTo,
                        sortField,
                        sortDirection,
                        startIndex,
                        pageSize,
                        token,
                        clientIp});
            totalCount = ((int)(results[1]));
            items = ((FileInfo[])(results[2]));
            return ((MethodResult)(results[0]));
        }
        
        public void SearchFilesExAsync(string userName, string password, string systemName, string path, bool searchInSubfolders, string fileName, string fileTypes, System.Nullable<long> fileSizeInKbFrom, System.Nullable<long> fileSizeInKbTo, System.Nullable<System.DateTime> backupDateFrom, System.Nullable<System.DateTime> backupDateTo, SortField sortField, SortDirection sortDirection, int startIndex, int pageSize, string token, string clientIp) {
            this.SearchFilesExAsync(userName, password, systemName, path, searchInSubfolders, fileName, fileTypes, fileSizeInKbFrom, fileSizeInKbTo, backupDateFrom, backupDateTo, sortField, sortDirection, startIndex, pageSize, token, clientIp, null);
        }
        
        public void SearchFilesExAsync(string userName, string password, string systemName, string path, bool searchInSubfolders, string fileName, string fileTypes, System.Nullable<long> fileSizeInKbFrom, System.Nullable<long> fileSizeInKbTo, System.Nullable<System.DateTime> backupDateFrom, System.Nullable<System.DateTime> backupDateTo, SortField sortField, SortDirection sortDirection, int startIndex, int pageSize, string token, string clientIp, object userState) {
            if ((this.SearchFilesExOperationCompleted == null)) {
                this.SearchFilesExOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSearchFilesExOperationCompleted);
            }
            this.InvokeAsync("SearchFilesEx", new object[] {
                        userName,
                        password,
                        systemName,
                        path,
                        searchInSubfolders,
                        fileName,
                        fileTypes,
                        fileSizeInKbFrom,
                        fileSizeInKbTo,
                        backupDateFrom,
                        backupDateTo,
                        sortField,
                        sortDirection,
                        startIndex,
                        pageSize,
                        token,
                        clientIp}, this.SearchFilesExOperationCompleted, userState);
        }
        
        private void OnSearchFilesExOperationCompleted(object arg) {
            if ((this.SearchFilesExCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SearchFilesExCompleted(this, new SearchFilesExCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("dorbevex.com/GetFileVersions", RequestNamespace="dorbevex.com", ResponseNamespace="dorbevex.com", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ResultCode GetFileVersions(string userName, string password, long fileID, string token, string clientIp, out FileVersion[] fileVersions) {
            object[] results = this.Invoke("GetFileVersions", new object[] {
                        userName,
                        password,
                        fileID,
                        token,
                        clientIp});
            fileVersions = ((FileVersion[])(results[1]));
            return ((ResultCode)(results[0]));
        }
        
        public void GetFileVersionsAsync(string userName, string password, long fileID, string token, string clientIp) {
            this.GetFileVersionsAsync(userName, password, fileID, token, clientIp, null);
        }
        
        public void GetFileVersionsAsync(string userName, string password, long fileID, string token, string clientIp, object userState) {
            if ((this.GetFileVersionsOperationCompleted == null)) {
                this.GetFileVersionsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetFileVersionsOperationCompleted);
            }
            this.InvokeAsync("GetFileVersions", new object[] {
                        userName,
                        password,
                        fileID,
                        token,
                        clientIp}, this.GetFileVersionsOperationCompleted, userState);
        }
        
        private void OnGetFileVersionsOperationCompleted(object arg) {
            if ((this.GetFileVersionsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetFileVersionsCompleted(this, new GetFileVersionsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("dorbevex.com/GetFileVersions2", RequestNamespace="dorbevex.com", ResponseNamespace="dorbevex.com", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public MethodResult GetFileVersions2(string userName, string password, long fileID, string token, string clientIp, out FileVersion[] fileVersions) {
            object[] results = this.Invoke("GetFileVersions2", new object[] {
                        userName,
                        password,
                        fileID,
                        token,
                        clientIp});
            fileVersions = ((FileVersion[])(results[1]));
            return ((MethodResult)(results[0]));
        }
        
        public void GetFileVersions2Async(string userName, string password, long fileID, string token, string clientIp) {
            this.GetFileVersions2Async(userName, password, fileID, token, clientIp, null);
        }
        
        public void GetFileVersions2Async(string userName, string password, long fileID, string token, string clientIp, object userState) {
            if ((this.GetFileVersions2OperationCompleted == null)) {
                this.GetFileVersions2OperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetFileVersions2OperationCompleted);
            }
            this.InvokeAsync("GetFileVersions2", new object[] {
                        userName,
                        password,
                        fileID,
                        token,
                        clientIp}, this.GetFileVersions2OperationCompleted, userState);
        }
        
        private void OnGetFileVersions2OperationCompleted(object arg) {
            if ((this.GetFileVersions2Completed != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetFileVersions2Completed(this, new GetFileVersions2CompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("dorbevex.com/GetVersionInfo", RequestNamespace="dorbevex.com", ResponseNamespace="dorbevex.com", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public MethodResult GetVersionInfo(string userName, string password, long fileID, long fileVersionID, string token, string clientIp, out FileInfo fileInfo) {
            object[] results = this.Invoke("GetVersionInfo", new object[] {
                        userName,
                        password,
                        fileID,
                        fileVersionID,
                        token,
                        clientIp});
            fileInfo = ((FileInfo)(results[1]));
            return ((MethodResult)(results[0]));
        }
        
        public void GetVersionInfoAsync(string userName, string password, long fileID, long fileVersionID, string token, string clientIp) {
            this.GetVersionInfoAsync(userName, password, fileID, fileVersionID, token, clientIp, null);
        }
        
        public void GetVersionInfoAsync(string userName, string password, long fileID, long fileVersionID, string token, string clientIp, object userState) {
            if ((this.GetVersionInfoOperationCompleted == null)) {
                this.GetVersionInfoOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetVersionInfoOperationCompleted);
            }
            this.InvokeAsync("GetVersionInfo", new object[] {
                        userName,
                        password,
                        fileID,
                        fileVersionID,
                        token,
                        clientIp}, this.GetVersionInfoOperationCompleted, userState);
        }
        
        private void OnGetVersionInfoOperationCompleted(object arg) {
            if ((this.GetVersionInfoCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetVersionInfoCompleted(this, new GetVersionInfoCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("dorbevex.com/GetAccountUsedSpace", RequestNamespace="dorbevex.com", ResponseNamespace="dorbevex.com", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ResultCode GetAccountUsedSpace(string userName, out long usedSpaceInKB) {
            object[] results = this.Invoke("GetAccountUsedSpace", new object[] {
                        userName});
            usedSpaceInKB = ((long)(results[1]));
            return ((ResultCode)(results[0]));
        }
        
        public void GetAccountUsedSpaceAsync(string userName) {
            this.GetAccountUsedSpaceAsync(userName, null);
        }
        
        public void GetAccountUsedSpaceAsync(string userName, object userState) {
            if ((this.GetAccountUsedSpaceOperationCompleted == null)) {
                this.GetAccountUsedSpaceOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetAccountUsedSpaceOperationCompleted);
            }
            this.InvokeAsync("GetAccountUsedSpace", new object[] {
                        userName}, this.GetAccountUsedSpaceOperationCompleted, userState);
        }
        
        private void OnGetAccountUsedSpaceOperationCompleted(object arg) {
            if ((this.GetAccountUsedSpaceCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetAccountUsedSpaceCompleted(this, new GetAccountUsedSpaceCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("dorbevex.com/GetAccountUsedSpace2", RequestNamespace="dorbevex.com", ResponseNamespace="dorbevex.com", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public MethodResult GetAccountUsedSpace2(string userName, out long usedSpaceInKB) {
            object[] results = this.Invoke("GetAccountUsedSpace2", new object[] {
                        userName});
            usedSpaceInKB = ((long)(results[1]));
            return ((MethodResult)(results[0]));
        }
        
        public void GetAccountUsedSpace2Async(string userName) {
            this.GetAccountUsedSpace2Async(userName, null);
        }
        
        public void GetAccountUsedSpace2Async(string userName, object userState) {
            if ((this.GetAccountUsedSpace2OperationCompleted == null)) {
                this.GetAccountUsedSpace2OperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetAccountUsedSpace2OperationCompleted);
            }
            this.InvokeAsync("GetAccountUsedSpace2", new object[] {
                        userName}, this.GetAccountUsedSpace2OperationCompleted, userState);
        }
        
        private void OnGetAccountUsedSpace2OperationCompleted(object arg) {
            if ((this.GetAccountUsedSpace2Completed != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetAccountUsedSpace2Completed(this, new GetAccountUsedSpace2CompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("dorbevex.com/GetAccountUsedSpaceBySystem", RequestNamespace="dorbevex.com", ResponseNamespace="dorbevex.com", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public GetAccountUsedSpaceBySystemResult GetAccountUsedSpaceBySystem(GetAccountUsedSpaceBySystemRequest request) {
            object[] results = this.Invoke("GetAccountUsedSpaceBySystem", new object[] {
                        request});
            return ((GetAccountUsedSpaceBySystemResult)(results[0]));
        }
        
        public void GetAccountUsedSpaceBySystemAsync(GetAccountUsedSpaceBySystemRequest request) {
            this.GetAccountUsedSpaceBySystemAsync(request, null);
        }
        
        public void GetAccountUsedSpaceBySystemAsync(GetAccountUsedSpaceBySystemRequest request, object userState) {
            if ((this.GetAccountUsedSpaceBySystemOperationCompleted == null)) {
                this.GetAccountUsedSpaceBySystemOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetAccountUsedSpaceBySystemOperationCompleted);
            }
            this.InvokeAsync("GetAccountUsedSpaceBySystem", new object[] {
                        request}, this.GetAccountUsedSpaceBySystemOperationCompleted, userState);
        }
        
        private void OnGetAccountUsedSpaceBySystemOperationCompleted(object arg) {
            if ((this.GetAccountUsedSpaceBySystemCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetAccountUsedSpaceBySystemCompleted(this, new GetAccountUsedSpaceBySystemCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("dorbevex.com/GetAccountShares", RequestNamespace="dorbevex.com", ResponseNamespace="dorbevex.com", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ResultCode GetAccountShares(string userName, string password, string token, out ShareInfo[] shares) {
            object[] results = this.Invoke("GetAccountShares", new object[] {
                        userName,
                        password,
                        token});
            shares = ((ShareInfo[])(results[1]));
            return ((ResultCode)(results[0]));
        }
        
        public void GetAccountSharesAsync(string userName, string password, string token) {
            this.GetAccountSharesAsync(userName, password, token, null);
        }
        
        public void GetAccountSharesAsync(string userName, string password, string token, object userState) {
            if ((this.GetAccountSharesOperationCompleted == null)) {
                this.GetAccountSharesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetAccountSharesOperationCompleted);
            }
            this.InvokeAsync("GetAccountShares", new object[] {
                        userName,
                        password,
                        token}, this.GetAccountSharesOperationCompleted, userState);
        }
        
        private void OnGetAccountSharesOperationCompleted(object arg) {
            if ((this.GetAccountSharesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetAccountSharesCompleted(this, new GetAccountSharesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("dorbevex.com/GetAccountShares2", RequestNamespace="dorbevex.com", ResponseNamespace="dorbevex.com", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public MethodResult GetAccountShares2(string userName, string password, string token, out ShareInfo[] shares) {
            object[] results = this.Invoke("GetAccountShares2", new object[] {
                        userName,
                        password,
                        token});
            shares = ((ShareInfo[])(results[1]));
            return ((MethodResult)(results[0]));
        }
        
        public void GetAccountShares2Async(string userName, string password, string token) {
            this.GetAccountShares2Async(userName, password, token, null);
        }
        
        public void GetAccountShares2Async(string userName, string password, string token, object userState) {
            if ((this.GetAccountShares2OperationCompleted == null)) {
                this.GetAccountShares2OperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetAccountShares2OperationCompleted);
            }
            this.InvokeAsync("GetAccountShares2", new object[] {
                        userName,
                        password,
                        token}, this.GetAccountShares2OperationCompleted, userState);
        }
        
        private void OnGetAccountShares2OperationCompleted(object arg) {
            if ((this.GetAccountShares2Completed != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetAccountShares2Completed(this, new GetAccountShares2CompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("dorbevex.com/ValidateShareID", RequestNamespace="dorbevex.com", ResponseNamespace="dorbevex.com", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ResultCode ValidateShareID(string userName, string password, ShareType shareType, int shareID) {
            object[] results = this.Invoke("ValidateShareID", new object[] {
                        userName,
                        password,
                        shareType,
                        shareID});
            return ((ResultCode)(results[0]));
        }
        
        public void ValidateShareIDAsync(string userName, string password, ShareType shareType, int shareID) {
            this.ValidateShareIDAsync(userName, password, shareType, shareID, null);
        }
        
        public void ValidateShareIDAsync(string userName, string password, ShareType shareType, int shareID, object userState) {
            if ((this.ValidateShareIDOperationCompleted == null)) {
                this.ValidateShareIDOperationCompleted = new System.Threading.SendOrPostCallback(this.OnValidateShareIDOperationCompleted);
            }
            this.InvokeAsync("ValidateShareID", new object[] {
                        userName,
                        password,
                        shareType,
                        shareID}, this.ValidateShareIDOperationCompleted, userState);
        }
        
        private void OnValidateShareIDOperationCompleted(object arg) {
            if ((this.ValidateShareIDCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ValidateShareIDCompleted(this, new ValidateShareIDCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("dorbevex.com/ValidateShareID2", RequestNamespace="dorbevex.com", ResponseNamespace="dorbevex.com", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public MethodResult ValidateShareID2(string userName, string password, ShareType shareType, int shareID) {
            object[] results = this.Invoke("ValidateShareID2", new object[] {
                        userName,
                        password,
                        shareType,
                        shareID});
            return ((MethodResult)(results[0]));
        }
        
        public void ValidateShareID2Async(string userName, string password, ShareType shareType, int shareID) {
            this.ValidateShareID2Async(userName, password, shareType, shareID, null);
        }
        
        public void ValidateShareID2Async(string userName, string password, ShareType shareType, int shareID, object userState) {
            if ((this.ValidateShareID2OperationCompleted == null)) {
                this.ValidateShareID2OperationCompleted = new System.Threading.SendOrPostCallback(this.OnValidateShareID2OperationCompleted);
            }
            this.InvokeAsync("ValidateShareID2", new object[] {
                        userName,
                        password,
                        shareType,
                        shareID}, this.ValidateShareID2OperationCompleted, userState);
        }
        
        private void OnValidateShareID2OperationCompleted(object arg) {
            if ((this.ValidateShareID2Completed != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ValidateShareID2Completed(this, new ValidateShareID2CompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("dorbevex.com/GetBackupHistory", RequestNamespace="dorbevex.com", ResponseNamespace="dorbevex.com", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public MethodResult GetBackupHistory(GetBackupHistoryParameters getBackupHistoryParameters, out BackupHistoryItem[] backupHistory) {
            object[] results = this.Invoke("GetBackupHistory", new object[] {
                        getBackupHistoryParameters});
            backupHistory = ((BackupHistoryItem[])(results[1]));
            return ((MethodResult)(results[0]));
        }
        
        public void GetBackupHistoryAsync(GetBackupHistoryParameters getBackupHistoryParameters) {
            this.GetBackupHistoryAsync(getBackupHistoryParameters, null);
        }
        
        public void GetBackupHistoryAsync(GetBackupHistoryParameters getBackupHistoryParameters, object userState) {
            if ((this.GetBackupHistoryOperationCompleted == null)) {
                this.GetBackupHistoryOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetBackupHistoryOperationCompleted);
            }
            this.InvokeAsync("GetBackupHistory", new object[] {
                        getBackupHistoryParameters}, this.GetBackupHistoryOperationCompleted, userState);
        }
        
        private void OnGetBackupHistoryOperationCompleted(object arg) {
            if ((this.GetBackupHistoryCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetBackupHistoryCompleted(this, new GetBackupHistoryCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("dorbevex.com/GetRecoveryData", RequestNamespace="dorbevex.com", ResponseNamespace="dorbevex.com", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ResultCode GetRecoveryData(int fileListID, int deltaID, string userName, ref int maxRowCount, string password, string token, out string[] recoveryData, out string errorMessage) {
            object[] results = this.Invoke("GetRecoveryData", new object[] {
                        fileListID,
                        deltaID,
                        userName,
                        maxRowCount,
                        password,
                        token});
            maxRowCount = ((int)(results[1]));
            recoveryData = ((string[])(results[2]));
            errorMessage = ((string)(results[3]));
            return ((ResultCode)(results[0]));
        }
        
        public void GetRecoveryDataAsync(int fileListID, int deltaID, string userName, int maxRowCount, string password, string token) {
            this.GetRecoveryDataAsync(fileListID, deltaID, userName, maxRowCount, password, token, null);
        }
        
        public void GetRecoveryDataAsync(int fileListID, int deltaID, string userName, int maxRowCount, string password, string token, object userState) {
            if ((this.GetRecoveryDataOperationCompleted == null)) {
                this.GetRecoveryDataOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetRecoveryDataOperationCompleted);
            }
            this.InvokeAsync("GetRecoveryData", new object[] {
                        fileListID,
                        deltaID,
                        userName,
                        maxRowCount,
                        password,
                        token}, this.GetRecoveryDataOperationCompleted, userState);
        }
        
        private void OnGetRecoveryDataOperationCompleted(object arg) {
            if ((this.GetRecoveryDataCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetRecoveryDataCompleted(this, new GetRecoveryDataCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("dorbevex.com/GetAuditLogs", RequestNamespace="dorbevex.com", ResponseNamespace="dorbevex.com", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public AuditLogResponce GetAuditLogs(AuditLogRequest request) {
            object[] results = this.Invoke("GetAuditLogs", new object[] {
                        request});
            return ((AuditLogResponce)(results[0]));
        }
        
        public void GetAuditLogsAsync(AuditLogRequest request) {
            this.GetAuditLogsAsync(request, null);
        }
        
        public void GetAuditLogsAsync(AuditLogRequest request, object userState) {
            if ((this.GetAuditLogsOperationCompleted == null)) {
                this.GetAuditLogsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetAuditLogsOperationCompleted);
            }
            this.InvokeAsync("GetAuditLogs", new object[] {
                        request}, this.GetAuditLogsOperationCompleted, userState);
        }
        
        private void OnGetAuditLogsOperationCompleted(object arg) {
            if ((this.GetAuditLogsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetAuditLogsCompleted(this, new GetAuditLogsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("dorbevex.com/GetReuploadFiles", RequestNamespace="dorbevex.com", ResponseNamespace="dorbevex.com", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public GetReuploadFilesResult GetReuploadFiles(GetReuploadFilesRequest request) {
            object[] results = this.Invoke("GetReuploadFiles", new object[] {
                        request});
            return ((GetReuploadFilesResult)(results[0]));
        }
        
        public void GetReuploadFilesAsync(GetReuploadFilesRequest request) {
            this.GetReuploadFilesAsync(request, null);
        }
        
        public void GetReuploadFilesAsync(GetReuploadFilesRequest request, object userState) {
            if ((this.GetReuploadFilesOperationCompleted == null)) {
                this.GetReuploadFilesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetReuploadFilesOperationCompleted);
            }
            this.InvokeAsync("GetReuploadFiles", new object[] {
                        request}, this.GetReuploadFilesOperationCompleted, userState);
        }
        
        private void OnGetReuploadFilesOperationCompleted(object arg) {
            if ((this.GetReuploadFilesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetReuploadFilesCompleted(this, new GetReuploadFilesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("dorbevex.com/GetReuploadFilesPaged", RequestNamespace="dorbevex.com", ResponseNamespace="dorbevex.com", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public GetReuploadFilesPagedResult GetReuploadFilesPaged(GetReuploadFilesPagedRequest request) {
            object[] results = this.Invoke("GetReuploadFilesPaged", new object[] {
                        request});
            return ((GetReuploadFilesPagedResult)(results[0]));
        }
        
        public void GetReuploadFilesPagedAsync(GetReuploadFilesPagedRequest request) {
            this.GetReuploadFilesPagedAsync(request, null);
        }
        
        public void GetReuploadFilesPagedAsync(GetReuploadFilesPagedRequest request, object userState) {
            if ((this.GetReuploadFilesPagedOperationCompleted == null)) {
                this.GetReuploadFilesPagedOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetReuploadFilesPagedOperationCompleted);
            }
            this.InvokeAsync("GetReuploadFilesPaged", new object[] {
                        request}, this.GetReuploadFilesPagedOperationCompleted, userState);
        }

        private void OnGetReuploadFilesPagedOperationCompleted(object arg) {
            if ((this.GetReuploadFilesPagedCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetReuploadFilesPagedCompleted(this, new GetReuploadFilesPagedCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }

        #region wcf repackers

        VALSAFEN.Contracts.Shared.MethodResult IBackupDataService.GetAccountFilesAndFolders2(string userName, string password, string systemName, string path, VALSAFEN.Contracts.BackupServer.FMS.BackupDataService.SortField sortField, VALSAFEN.Contracts.BackupServer.FMS.BackupDataService.SortDirection sortDirection, int startIndex,
            int pageSize, out int totalCount, out VALSAFEN.Contracts.BackupServer.FMS.BackupDataService.FileInfo[] wcfItems, string token, string clientIp)
        {
            var result = GetAccountFilesAndFolders2(userName, password, systemName, path, Utils.Helpers.EnumConverter<VALSAFEN.Contracts.BackupServer.FMS.BackupDataService.SortField, SortField>(sortField), Utils.Helpers.EnumConverter<VALSAFEN.Contracts.BackupServer.FMS.BackupDataService.SortDirection, SortDirection>(sortDirection), startIndex, pageSize, token, clientIp, out totalCount, out var items);
            wcfItems = Utils.Helpers.Convert(items, Convert);
            return Convert(result);
        }

        VALSAFEN.Contracts.Shared.MethodResult IBackupDataService.GetAccountFolders(string userName, string password, string systemName, string path, out VALSAFEN.Contracts.BackupServer.FMS.BackupDataService.FolderInfo[] wcfFolders,
                                                                                  string token, string clientIp)
        {
            var result = GetAccountFolders(userName, password, systemName, path, token, clientIp, out var folders);
            wcfFolders = Utils.Helpers.Convert(folders, Convert);
            return Convert(result);
        }

        VALSAFEN.Contracts.Shared.MethodResult IBackupDataService.GetAccountShares2(string userName, string password, out VALSAFEN.Contracts.BackupServer.FMS.RecoveryService.ShareInfo[] wcfShares, string token)
        {
            var result = GetAccountShares2(userName, password, token, out var shares);
            wcfShares = Utils.Helpers.Convert(shares, Convert);
            return Convert(result);
        }

        VALSAFEN.Contracts.Shared.MethodResult IBackupDataService.GetAccountSystems2(string userName, string password, out VALSAFEN.Contracts.BackupServer.FMS.BackupDataService.SystemInfo[] wcfSystems, string token, string clientIp)
        {
            var result = GetAccountSystems2(userName, password, token, clientIp, out var systems);
            wcfSystems = Utils.Helpers.Convert(systems, Convert);
            return Convert(result);
        }

        VALSAFEN.Contracts.BackupServer.FMS.BackupDataService.GetAccountUsedSpaceBySystemResult IBackupDataService.GetAccountUsedSpaceBySystem(VALSAFEN.Contracts.BackupServer.FMS.BackupDataService.GetAccountUsedSpaceBySystemRequest wcfRequest)
        {
            if (wcfRequest == null) throw new ArgumentNullException(nameof(wcfRequest));

            var request = new GetAccountUsedSpaceBySystemRequest
            {
                UserName = wcfRequest.UserName,
            };

            var result = GetAccountUsedSpaceBySystem(request);

            return new VALSAFEN.Contracts.BackupServer.FMS.BackupDataService.GetAccountUsedSpaceBySystemResult
            {
                MethodResult = Convert(result.MethodResult),
                AccountUsedSpaceBySystemItems = Utils.Helpers.Convert(result.AccountUsedSpaceBySystemItems, Convert)?.ToList(),
            };
        }

        VALSAFEN.Contracts.BackupServer.FMS.BackupDataService.AuditLogs.AuditLogResponce IBackupDataService.GetAuditLogs(VALSAFEN.Contracts.BackupServer.FMS.BackupDataService.AuditLogs.AuditLogRequest wcfRequest)
        {
            var request = wcfRequest == null ? new AuditLogRequest() : Convert(wcfRequest);

            var result = GetAuditLogs(request);

            return new VALSAFEN.Contracts.BackupServer.FMS.BackupDataService.AuditLogs.AuditLogResponce()
            {
                Result = Utils.Helpers.EnumConverter<global::VALSAFEN.SoapReferences.BackupDataServiceReference.ResponceResultEnum, global::VALSAFEN.Contracts.BackupServer.FMS.BackupDataService.AuditLogs.ResponceResultEnum>(result.Result),
                TotalCount = result.TotalCount,
                AuditLogs = Utils.Helpers.Convert(result.AuditLogs, Convert)
            };
        }

        VALSAFEN.Contracts.Shared.MethodResult IBackupDataService.GetBackupHistory(VALSAFEN.Contracts.BackupServer.FMS.BackupDataService.Contracts.GetBackupHistoryParameters getBackupHistoryParameters, out List<VALSAFEN.Contracts.BackupServer.FMS.BackupDataService.Contracts.BackupHistoryItem> backupHistory)
        {
            if (getBackupHistoryParameters == null) throw new ArgumentNullException(nameof(getBackupHistoryParameters));

            var parameters = new GetBackupHistoryParameters
            {
                DateFrom = getBackupHistoryParameters.DateFrom,
                DateTo = getBackupHistoryParameters.DateTo,
                UserName = getBackupHistoryParameters.UserName
            };
            var result = GetBackupHistory(parameters, out var history);
            backupHistory = Utils.Helpers.Convert(history, Convert)?.ToList();
            return Convert(result);
        }

        VALSAFEN.Contracts.Shared.MethodResult IBackupDataService.GetFileVersions2(string userName, string password, long fileID, out VALSAFEN.Contracts.BackupServer.FMS.BackupDataService.FileVersion[] wcfFileVersions, string token,
                                                                             string clientIp)
        {
            var result = GetFileVersions2(userName, password, fileID, token, clientIp, out var fileVersions);

            wcfFileVersions = Utils.Helpers.Convert(fileVersions, Convert);
            return Convert(result);
        }

        VALSAFEN.Contracts.Shared.MethodResult IBackupDataService.GetFolderSize(string userName, string password, string systemName, string path, out long folderSizeInKB, out int fileCount,
                                                                          string token)
        {
            return Convert(GetFolderSize(userName, password, systemName, path, token, out folderSizeInKB, out fileCount));
        }

        VALSAFEN.Contracts.Shared.ResultCode IBackupDataService.GetRecoveryData(long fileListID, long deltaID, string userName, int maxRowCount, out string[] recoveryData, out string errorMessage,
                                                                          string password, string token)
        {
            return Utils.Helpers.EnumConverter<ResultCode, VALSAFEN.Contracts.Shared.ResultCode>(GetRecoveryData((int)fileListID, (int)deltaID, userName, ref maxRowCount, password, token, out recoveryData, out errorMessage));
        }

        VALSAFEN.Contracts.BackupServer.FMS.BackupDataService.GetReuploadFilesResult IBackupDataService.GetReuploadFiles(VALSAFEN.Contracts.BackupServer.FMS.BackupDataService.GetReuploadFilesRequest wcfRequest)
        {
            if (wcfRequest == null) throw new ArgumentNullException(nameof(wcfRequest));
            var request = new GetReuploadFilesRequest
            {
                FileId = wcfRequest.FileId,
                FilesCount = wcfRequest.FilesCount,
                UserName = wcfRequest.UserName,
                Password = wcfRequest.Password,
                SystemName = wcfRequest.SystemName,
                Token = wcfRequest.Token,
            };

            var result = GetReuploadFiles(request);

            return new VALSAFEN.Contracts.BackupServer.FMS.BackupDataService.GetReuploadFilesResult
            {
                Result = Utils.Helpers.EnumConverter<global::VALSAFEN.SoapReferences.BackupDataServiceReference.GetReuploadFilesResultEnum, global::VALSAFEN.Contracts.BackupServer.FMS.BackupDataService.GetReuploadFilesResultEnum>(result.Result),
                Files = result?.Files?.Select(it => new VALSAFEN.Contracts.BackupServer.FMS.BackupDataService.ReuploadFileInfo
                        {
                            Id = it.Id,
                            FileName = it.FileName,
                        })?.ToList() ?? new List<VALSAFEN.Contracts.BackupServer.FMS.BackupDataService.ReuploadFileInfo>(),
            };
        }

        VALSAFEN.Contracts.Shared.MethodResult IBackupDataService.GetVersionInfo(string userName, string password, long fileID, long fileVersionID, out VALSAFEN.Contracts.BackupServer.FMS.BackupDataService.FileInfo wcfFileInfo, string token,
                                                                           string clientIp)
        {
            var result = GetVersionInfo(userName, password, fileID, fileVersionID, token, clientIp, out var fileInfo);
            wcfFileInfo = Convert(fileInfo);
            return Convert(result);
        }

        VALSAFEN.Contracts.Shared.MethodResult IBackupDataService.SearchFiles2(string userName, string password, string systemName, string path, bool searchInSubfolders, string fileName, VALSAFEN.Contracts.BackupServer.FMS.BackupDataService.SortField sortField,
                                                                         VALSAFEN.Contracts.BackupServer.FMS.BackupDataService.SortDirection sortDirection, int startIndex, int pageSize, out int totalCount, out VALSAFEN.Contracts.BackupServer.FMS.BackupDataService.FileInfo[] wcfItems,
                                                                         string token, string clientIp)
        {
            var result = SearchFiles2(userName, password, systemName, path, searchInSubfolders, fileName, Utils.Helpers.EnumConverter<VALSAFEN.Contracts.BackupServer.FMS.BackupDataService.SortField, SortField>(sortField), Utils.Helpers.EnumConverter<VALSAFEN.Contracts.BackupServer.FMS.BackupDataService.SortDirection, SortDirection>(sortDirection), startIndex, pageSize, token, clientIp, out totalCount, out var items);
            wcfItems = Utils.Helpers.Convert(items, Convert);
            return Convert(result);
        }

        VALSAFEN.Contracts.Shared.MethodResult IBackupDataService.SearchFilesEx(string userName, string password, string systemName, string path, bool searchInSubfolders, string fileName, string fileTypes,
                                                                          long? fileSizeInKbFrom, long? fileSizeInKbTo, DateTime? backupDateFrom, DateTime? backupDateTo, VALSAFEN.Contracts.BackupServer.FMS.BackupDataService.SortField sortField,
                                                                          VALSAFEN.Contracts.BackupServer.FMS.BackupDataService.SortDirection sortDirection, int startIndex, int pageSize, out int totalCount, out VALSAFEN.Contracts.BackupServer.FMS.BackupDataService.FileInfo[] wcfItems,
                                                                          string token, string clientIp)
        {
            var result = SearchFilesEx(userName, password, systemName, path, searchInSubfolders, fileName, fileTypes, fileSizeInKbFrom, fileSizeInKbTo, backupDateFrom, backupDateTo,
                                       Utils.Helpers.EnumConverter<VALSAFEN.Contracts.BackupServer.FMS.BackupDataService.SortField, SortField>(sortField), Utils.Helpers.EnumConverter<VALSAFEN.Contracts.BackupServer.FMS.BackupDataService.SortDirection, SortDirection>(sortDirection), startIndex, pageSize, token, clientIp, out totalCount, out var items);
            wcfItems = Utils.Helpers.Convert(items, Convert);

            return Convert(result);
        }

        private static VALSAFEN.Contracts.Shared.MethodResult Convert(MethodResultContract methodResult)
        {
            if (methodResult == null) return null;

            return new VALSAFEN.Contracts.Shared.MethodResult
            {
                Code = methodResult.Code,
                Message = methodResult.Message,
                Result = methodResult.Result
            };
        }

        private static VALSAFEN.Contracts.BackupServer.FMS.BackupDataService.FileInfo Convert(FileInfo fileInfo)
        {
            if (fileInfo == null) return null;

            return new VALSAFEN.Contracts.BackupServer.FMS.BackupDataService.FileInfo
            {
                BackupDate = fileInfo.BackupDate,
                ClientFileHash = fileInfo.ClientFileHash,
                DeltaDetailsID = fileInfo.DeltaDetailsID,
                FileID = fileInfo.FileID,
                FileModifyDate = fileInfo.FileModifyDate,
                FileSize = fileInfo.FileSize,
                Name = fileInfo.Name,
                Path = fileInfo.Path,
                SystemName = fileInfo.SystemName,
                Type = Utils.Helpers.EnumConverter<global::VALSAFEN.SoapReferences.BackupDataServiceReference.FileItemType, global::VALSAFEN.Contracts.BackupServer.FMS.BackupDataService.FileItemType>(fileInfo.Type)
            };
        }

        private static VALSAFEN.Contracts.BackupServer.FMS.BackupDataService.FolderInfo Convert(FolderInfo folderInfo)
        {
            if (folderInfo == null) return null;

            return new VALSAFEN.Contracts.BackupServer.FMS.BackupDataService.FolderInfo
            {
                Name = folderInfo.Name
            };
        }

        private static VALSAFEN.Contracts.BackupServer.FMS.RecoveryService.ShareInfo Convert(ShareInfo info)
        {
            if (info == null) return null;

            return new VALSAFEN.Contracts.BackupServer.FMS.RecoveryService.ShareInfo
            {
                FileID = info.FileID,
                FileName = info.FileName,
                FileSize = info.FileSize,
                FileVersionID = info.FileVersionID,
                Message = info.Message,
                Path = info.Path,
                ShareDate = info.ShareDate
            };
        }

        private static VALSAFEN.Contracts.BackupServer.FMS.BackupDataService.SystemInfo Convert(SystemInfo info)
        {
            if (info == null) return null;

            return new VALSAFEN.Contracts.BackupServer.FMS.BackupDataService.SystemInfo
            {
                SystemName = info.SystemName
            };
        }

        private static VALSAFEN.Contracts.BackupServer.FMS.BackupDataService.Contracts.AccountUsedSpaceBySystemItem Convert(AccountUsedSpaceBySystemItem item)
        {
            if (item == null) return null;

            return new VALSAFEN.Contracts.BackupServer.FMS.BackupDataService.Contracts.AccountUsedSpaceBySystemItem
            {
                SystemName = item.SystemName,
                LastBackupDate = item.LastBackupDate,
                UsedSpace = item.UsedSpace
            };
        }

        private static AuditLogRequest Convert(VALSAFEN.Contracts.BackupServer.FMS.BackupDataService.AuditLogs.AuditLogRequest wcfRequest)
        {
            if (wcfRequest == null) throw new ArgumentNullException(nameof(wcfRequest));
            return new AuditLogRequest
            {
                DateFrom = wcfRequest.DateFrom,
                DateTo = wcfRequest.DateTo,
                OnPage = wcfRequest.OnPage,
                Page = wcfRequest.Page,
                WithTotalCount = wcfRequest.WithTotalCount,
                Usernames = wcfRequest.Usernames,
                UserName = wcfRequest.UserName,
                Password = wcfRequest.Password,
                Token = wcfRequest.Token,
                BackupMetadataServer = Convert(wcfRequest.BackupMetadataServer)
            };
        }

        private static BackupMetadataServer Convert(VALSAFEN.Contracts.Infiniscale.DataContracts.InfiniscaleApi.BackupServerService.BackupMetadataServer server)
        {
            if (server == null) return null;
            return new BackupMetadataServer
            {
                BackupClusterID = server.BackupClusterID,
                BackupMetadataServerID = server.BackupMetadataServerID,
                Code = server.Code,
                DatabaseName = server.DatabaseName,
                DatabasePassword = server.DatabasePassword,
                DatabaseServer = server.DatabaseServer,
                DatabaseUser = server.DatabaseUser,
                MaintainedByBackupServerID = server.MaintainedByBackupServerID,
                Notes = server.Notes,
                Status = Utils.Helpers.EnumConverter<global::VALSAFEN.Contracts.Infiniscale.DataContracts.InfiniscaleApi.BackupServerService.BackupMetadataServerStatus, global::VALSAFEN.SoapReferences.BackupDataServiceReference.BackupMetadataServerStatus>(server.Status)
            };
        }

        private static VALSAFEN.Contracts.BackupServer.FMS.BackupDataService.AuditLogs.AuditLog Convert(AuditLog log)
        {
            if (log == null) return null;

            return new VALSAFEN.Contracts.BackupServer.FMS.BackupDataService.AuditLogs.AuditLog
            {
                Action = Utils.Helpers.EnumConverter<global::VALSAFEN.SoapReferences.BackupDataServiceReference.AuditLogAction, global::VALSAFEN.Contracts.BackupServer.FMS.BackupDataService.AuditLogs.AuditLogAction>(log.Action),
                ClientFileName = log.ClientFileName,
                ClientFilePath = log.ClientFilePath,
                DateUtc = log.DateUtc,
                DetectedClientIp = log.DetectedClientIp,
                ProvidedClientIp = log.ProvidedClientIp,
                SystemName = log.SystemName,
                Username = log.Username
            };
        }

        private static VALSAFEN.Contracts.BackupServer.FMS.BackupDataService.Contracts.BackupHistoryItem Convert(BackupHistoryItem item)
        {
            if (item == null) return null;

            return new VALSAFEN.Contracts.BackupServer.FMS.BackupDataService.Contracts.BackupHistoryItem
            {
                SystemName = item.SystemName,
                Date = item.Date,
                FileCount = item.FileCount,
                SizeInKB = item.SizeInKB
            };
        }

        private static VALSAFEN.Contracts.BackupServer.FMS.BackupDataService.FileVersion Convert(FileVersion ver)
        {
            if (ver == null) return null;
            return new VALSAFEN.Contracts.BackupServer.FMS.BackupDataService.FileVersion
            {
                BackupDate = ver.BackupDate,
                DeltaDetailsID = ver.DeltaDetailsID,
                FileDetailsID = ver.FileDetailsID,
                FileListID = ver.FileListID,
                FileVersionID = ver.FileVersionID,
                Size = ver.Size,
                VersionDate = ver.VersionDate
            };
        }

        #endregion        
    }
}
