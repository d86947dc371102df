namespace VALSAFEN.SoapReferences.UserServiceReference {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    public delegate void DecryptStringCompletedEventHandler(object sender, DecryptStringCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    public delegate void EncryptStringCompletedEventHandler(object sender, EncryptStringCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.3.5")]
    public delegate void IsTrialAccountCompletedEventHandler(object sender, IsTrialAccountCompletedEventArgs e);
}
