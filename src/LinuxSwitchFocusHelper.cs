/*
 * Brings a remote session's window to the front by finding xdotool with which, then running it
 * three times against windows whose name matches the session id. Each process runs without a shell
 * and is waited on, and any error output is logged as a warning. A missing tool ends the attempt
 * with a warning rather than an exception.
 */
using Launcher.OS.Interfaces;
using Launcher.Resources;
using Microsoft.Extensions.Logging;
using System;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;

namespace Launcher.OS.Linux
{
    public class LinuxSwitchFocusHelper : ISwitchFocusHelper
    {
        private readonly ILogger<LinuxSwitchFocusHelper> _logger;

        public LinuxSwitchFocusHelper(ILogger<LinuxSwitchFocusHelper> logger)
        {
            this._logger = logger ?? throw new ArgumentNullException(nameof(logger));
        }

        public void SetFocus(ConnectionWindow connectionWindow)
        {
            if (connectionWindow == null)
            {
                throw new ArgumentNullException(nameof(connectionWindow));
            }

            string path = GetCommandPath("xdotool");
            // An empty path means which could not start or found nothing, so no focus change is
            // tried.
            if (string.IsNullOrWhiteSpace(path) || !File.Exists(path))
            {
                _logger.LogWarning(TextResources.ConnectorFocus.CommandUnavailable("Xdotool"));
                return;
            }

            // Activates, then focuses, then sends a key with modifiers cleared, searching by name
            // afresh each time; the pauses block the calling thread about two seconds in total.
            RunAndWaitForProcess(path, $"search --name {QuoteArgument(connectionWindow.UserSessionId)} windowactivate");
            Thread.Sleep(1000);
            RunAndWaitForProcess(path, $"search --name {QuoteArgument(connectionWindow.UserSessionId)} windowfocus");
            Thread.Sleep(1000);
            RunAndWaitForProcess(path, $"search --name {QuoteArgument(connectionWindow.UserSessionId)} key --clearmodifiers VoidSymbol");
        }

        /// <summary>
        /// The handle is ignored on Linux; the call is only traced.
        /// </summary>
        public void SetLauncherWindow(IntPtr windowHandle)
        {
            _logger.LogTrace(TextResources.ConnectorFocus.SetLauncherWindowCalled());
        }

        private void RunAndWaitForProcess(string commandPath, string arguments)
        {
            using Process p = Process.Start(new ProcessStartInfo()
            {
                FileName = commandPath,
                Arguments = arguments,
                UseShellExecute = false,
                RedirectStandardError = true,
                RedirectStandardOutput = true,
                CreateNoWindow = true
            });

            if (p == null)
            {
                _logger.LogWarning(TextResources.ConnectorFocus.CommandUnavailable(commandPath));
                return;
            }

            // Both redirected streams are read to the end and closed only after exit, and a warning
            // is logged only when the error text is non-blank, with standard output included.
            p.WaitForExit();

            string error = ReadFromStream(p.StandardError);
            string output = ReadFromStream(p.StandardOutput);
            if (!string.IsNullOrWhiteSpace(error))
            {
                _logger.LogWarning(TextResources.ConnectorFocus.ProcessError(commandPath, error, output));
            }
        }

        private string GetCommandPath(string commandName)
        {
            using Process p = Process.Start(new ProcessStartInfo()
            {
                FileName = "which",
                Arguments = commandName,
                UseShellExecute = false,
                RedirectStandardError = true,
                RedirectStandardOutput = true,
                CreateNoWindow = true
            });

            if (p == null)
            {
                _logger.LogWarning(TextResources.ConnectorFocus.CommandUnavailable("Which"));
                return string.Empty;
            }

            p.WaitForExit();

            // which prints the path followed by a newline; trimming leaves the bare path, and an
            // unknown command leaves an empty string.
            return ReadFromStream(p.StandardOutput).Trim('\n');
        }

        private static string QuoteArgument(object value)
        {
            string text = Convert.ToString(value) ?? string.Empty;
            // Doubles any backslashes before a quote and escapes the quote itself, so a"b becomes
            // a\"b and stays one argument.
            text = Regex.Replace(text, @"(\\*)""", @"$1$1\""");
            // Doubles trailing backslashes so they cannot escape the closing quote added next: x\
            // becomes x\\.
            text = Regex.Replace(text, @"(\\+)$", "$1$1");
            return "\"" + text + "\"";
        }

        private static string ReadFromStream(TextReader reader)
        {
            // Disposing the reader also closes the process's stream after it has been read to the
            // end.
            using (reader)
            {
                return reader.ReadToEnd();
            }
        }
    }
}
