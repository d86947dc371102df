namespace VALSAFEN.SoapReferences.RecoverReference {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.2.12")]
    public delegate void GetDeletedFilesListPagedCompletedEventHandler(object sender, GetDeletedFilesListPagedCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.2.12")]
    public delegate void GetDeletedList2CompletedEventHandler(object sender, GetDeletedList2CompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.2.12")]
    public delegate void GetDeletedListPagedCompletedEventHandler(object sender, GetDeletedListPagedCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.2.12")]
    public delegate void GetMaxDeletedFileIdCompletedEventHandler(object sender, GetMaxDeletedFileIdCompletedEventArgs e);
}
