/*
 * Tests of the focus job against a fake xdotool script put first on PATH; PATH is put back after
 * each test.
 */
using Launcher.Resources;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Testing;
using System;
using System.IO;
using Xunit;

namespace Launcher.OS.Linux.Tests
{
    /// <summary>
    /// xUnit builds a new instance for each test and disposes it afterwards, so each test gets its
    /// own temp folder, its own logger and a freshly saved PATH.
    /// </summary>
    public class SwitchFocusHelperTests : IDisposable
    {
        /// <summary>
        /// PATH is saved when the instance is built, before any test changes it.
        /// </summary>
        private readonly string _path = Environment.GetEnvironmentVariable("PATH");
        private readonly string _folder = Directory.CreateTempSubdirectory().FullName;
        private readonly FakeLogger<LinuxSwitchFocusHelper> _logger = new FakeLogger<LinuxSwitchFocusHelper>();

        public void Dispose()
        {
            // Without this reset, later tests in the same process would find the fake xdotool, or
            // no xdotool at all.
            Environment.SetEnvironmentVariable("PATH", this._path);
            Directory.Delete(this._folder, true);
        }

        /// <summary>
        /// Puts the folder first on PATH, so this executable script is found before any other
        /// xdotool. The full path it returns is what the error test expects as the command in the
        /// logged message.
        /// </summary>
        private string WriteXdotool(string body)
        {
            string script = Path.Combine(this._folder, "xdotool");
            File.WriteAllText(script, "#!/bin/sh\n" + body + "\n");
            File.SetUnixFileMode(script, UnixFileMode.UserRead | UnixFileMode.UserWrite | UnixFileMode.UserExecute);
            Environment.SetEnvironmentVariable("PATH", this._folder + ":" + this._path);
            return script;
        }

        [Theory]
        [InlineData("a \"b c")]
        [InlineData("x\\")]
        public void SetFocusRunsXdotoolThreeTimesWithIdAsOneArgument(string id)
        {
            string calls = Path.Combine(this._folder, "calls");
            // Each argument goes on its own line and each call ends with a blank line. Since "$@"
            // is quoted, an id holding spaces or quotes arrives as one line.
            WriteXdotool($"for a in \"$@\"; do printf '%s\\n' \"$a\" >> '{calls}'; done; echo >> '{calls}'");

            new LinuxSwitchFocusHelper(this._logger).SetFocus(new ConnectionWindow { UserSessionId = id });

            // Three calls in this order, each starting with a search by name for the id:
            // windowactivate, then windowfocus, then a VoidSymbol key press with --clearmodifiers.
            string expected = $"search\n--name\n{id}\nwindowactivate\n\nsearch\n--name\n{id}\nwindowfocus\n\n"
                + $"search\n--name\n{id}\nkey\n--clearmodifiers\nVoidSymbol\n\n";
            Assert.Equal(expected, File.ReadAllText(calls));
            Assert.Empty(this._logger.Collector.GetSnapshot());
        }

        [Fact]
        public void SetFocusLogsXdotoolErrorOutputAndReturns()
        {
            // The script exits with status 0, yet it writes to stderr; the helper must still log
            // an error for each of the three calls.
            string script = WriteXdotool("echo out; echo failed >&2");

            new LinuxSwitchFocusHelper(this._logger).SetFocus(new ConnectionWindow { UserSessionId = "s" });

            Assert.Equal(3, this._logger.Collector.GetSnapshot().Count);
            Assert.All(this._logger.Collector.GetSnapshot(), r => Assert.Equal(TextResources.ConnectorFocus.ProcessError(script, "failed\n", "out\n"), r.Message));
        }

        [Fact]
        public void SetFocusWithoutXdotoolLogsWarningAndReturns()
        {
            // PATH holds only this folder, where which is reachable but xdotool is not; the test
            // needs /usr/bin/which to exist.
            File.CreateSymbolicLink(Path.Combine(this._folder, "which"), "/usr/bin/which");
            Environment.SetEnvironmentVariable("PATH", this._folder);

            new LinuxSwitchFocusHelper(this._logger).SetFocus(new ConnectionWindow { UserSessionId = "s" });

            Assert.Equal(LogLevel.Warning, this._logger.LatestRecord.Level);
            Assert.Equal(TextResources.ConnectorFocus.CommandUnavailable("Xdotool"), this._logger.LatestRecord.Message);
        }

        [Fact]
        public void SetFocusWithoutWindowThrows()
        {
            // A null window throws instead of being logged.
            Assert.Throws<ArgumentNullException>(() => new LinuxSwitchFocusHelper(this._logger).SetFocus(null));
        }

        [Fact]
        public void SetLauncherWindowLogsOneTrace()
        {
            new LinuxSwitchFocusHelper(this._logger).SetLauncherWindow(IntPtr.Zero);

            // Assert.Single fails if there are zero records or more than one.
            Assert.Equal(LogLevel.Trace, Assert.Single(this._logger.Collector.GetSnapshot()).Level);
        }
    }
}
