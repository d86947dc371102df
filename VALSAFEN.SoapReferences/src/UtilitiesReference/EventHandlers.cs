namespace VALSAFEN.SoapReferences.UtilitiesReference {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    public delegate void DeleteFilesInBulkCompletedEventHandler(object sender, DeleteFilesInBulkCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    public delegate void GetMetaDataAboutFilesToRecoverByFileNameCompletedEventHandler(object sender, GetMetaDataAboutFilesToRecoverByFileNameCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    public delegate void getMetaDataAboutFilesToRecoverCompletedEventHandler(object sender, getMetaDataAboutFilesToRecoverCompletedEventArgs e);
}
