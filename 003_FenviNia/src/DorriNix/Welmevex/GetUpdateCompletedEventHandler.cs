using System.CodeDom.Compiler;

namespace DorriNix.Welmevex
{
  [GeneratedCode("System.Web.Services", "2.0.50727.8922")]
  public delegate void GetUpdateCompletedEventHandler(object sender, GetUpdateCompletedEventArgs e);
}
