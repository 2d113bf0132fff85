namespace DorriNix.Welmevex
{
    [System.CodeDom.Compiler.GeneratedCode("System.Web.Services", "2.0.50727.8922")]
    public delegate void ExtractSFIDCompletedEventHandler(object sender, ExtractSFIDCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCode("System.Web.Services", "2.0.50727.8922")]
    public delegate void GetKeyCompletedEventHandler(object sender, GetKeyCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCode("System.Web.Services", "2.0.50727.8922")]
    public delegate void GetUpdateCompletedEventHandler(object sender, GetUpdateCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCode("System.Web.Services", "2.0.50727.8922")]
    public delegate void GetUserInfoCompletedEventHandler(object sender, GetUserInfoCompletedEventArgs e);
}
