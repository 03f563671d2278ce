using System;

namespace CertificateManager
{
    /// <summary>
    /// A work screen that Main shows in place of its menu. It raises ControlClosing when it is
    /// done, so that Main can remove it and show the menu again.
    /// </summary>
    public interface ICustomControl
    {
        event EventHandler ControlClosing;
    }
}
