using System.Runtime.Remoting.Messaging;

namespace DbDll
{
    /// <summary>
    /// Carries a user-facing message text; Component1 passes Japanese text when loading fails.
    /// </summary>
    public delegate void MyHandler(string S);
}
