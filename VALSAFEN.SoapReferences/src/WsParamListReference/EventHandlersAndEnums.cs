namespace VALSAFEN.SoapReferences.WsParamListReference {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.2.12")]
    public delegate void GetPhyPathCompletedEventHandler(object sender, GetPhyPathCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.2.12")]
    public delegate void GetPhysicalPathCompletedEventHandler(object sender, GetPhysicalPathCompletedEventArgs e);

    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.2.12")]
    [System.Xml.Serialization.XmlType(Namespace="http://tempuri.org/")]
    public enum GetPhysicalPathResultEnum {
        
        Success,
        
        InvalidInputParameters,
        
        InvalidUserNameOrPassword,
        
        UnexpectedError,
        
        NotEnoughFreeSpaceOnStorage,
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.2.12")]
    public delegate void GetSaxPathCompletedEventHandler(object sender, GetSaxPathCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "7.3.2.12")]
    public delegate void GetServerIPCompletedEventHandler(object sender, GetServerIPCompletedEventArgs e);
}
