/*
 * A remote session's window, known by the session id that its title holds.
 */
namespace Launcher
{
    public class ConnectionWindow
    {
        public string UserSessionId { get; set; }
    }
}
