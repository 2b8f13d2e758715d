/*
 * The messages that the OS services log, each with its arguments filled in.
 */
namespace Launcher.Resources
{
    /// <summary>
    /// Tests build their expected log messages with these same methods, so changing a text also
    /// changes what the tests expect.
    /// </summary>
    public static class TextResources
    {
        public static class Launcher
        {
            public static string OSVersionUnknown() => "The OS version could not be determined.";

            public static string UnableToReadFile(string path, string message) => $"Unable to read file '{path}': {message}";
        }

        public static class ConnectorFocus
        {
            /// <summary>
            /// The tests pass "Xdotool", which yields "Xdotool is not available; the window focus
            /// is not changed."
            /// </summary>
            public static string CommandUnavailable(string command) => $"{command} is not available; the window focus is not changed.";

            public static string SetLauncherWindowCalled() => "SetLauncherWindow called; the handle is not used on Linux.";

            /// <summary>
            /// Error and output are inserted as given, trailing newlines included.
            /// </summary>
            public static string ProcessError(string command, string error, string output) => $"{command} reported an error: {error} Output: {output}";
        }
    }
}
