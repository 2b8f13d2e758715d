/*
 * Moves the focus between the launcher's own window and a remote session's window.
 */
using System;

namespace Launcher.OS.Interfaces
{
    public interface ISwitchFocusHelper
    {
        void SetFocus(ConnectionWindow connectionWindow);

        void SetLauncherWindow(IntPtr windowHandle);
    }
}
