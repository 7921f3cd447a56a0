using System.Runtime.Remoting.Messaging;

namespace DbDll
{
    /// <summary>
    /// Carries a user-facing message text; Component1 passes Japanese text when a value fails
    /// to convert, and the database's own message when a fill fails.
    /// </summary>
    public delegate void MyHandler(string msg);
}
