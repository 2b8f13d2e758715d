/*
 * Plays the launcher's part: prints what both hardware services report and, given a session id,
 * brings that session's window to the front.
 */
using Launcher.OS.Interfaces;
using Launcher.OS.Linux;
using Microsoft.Extensions.Logging;
using System;

namespace Launcher.Example
{
    /// <summary>
    /// Runs every hardware service's report, then, only when a session id is given on the command
    /// line, brings that session's window to the front.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            // The console logger is set to Trace, so every record the services and the focus
            // helper log is shown, down to the single trace record from SetLauncherWindow.
            using (ILoggerFactory loggerFactory = LoggerFactory.Create(builder => builder.AddConsole().SetMinimumLevel(LogLevel.Trace)))
            {
                // Only the Linux service takes a logger; the container service is built with no
                // arguments.
                foreach (IHardwareService service in new IHardwareService[] { new LinuxHardwareService(loggerFactory.CreateLogger<LinuxHardwareService>()), new ContainerHardwareService() })
                {
                    Console.WriteLine($"{service.GetType().Name}.GetFormattedOsVersion: {service.GetFormattedOsVersion()}");
                    Console.WriteLine($"{service.GetType().Name}.Fqdn: {service.Fqdn}");
                    Console.WriteLine($"{service.GetType().Name}.MachineName: {service.MachineName}");
                }

                // The first argument is the session id; any further arguments are ignored.
                if (args.Length > 0)
                {
                    LinuxSwitchFocusHelper focusHelper = new LinuxSwitchFocusHelper(loggerFactory.CreateLogger<LinuxSwitchFocusHelper>());
                    // Zero is passed as the handle, and the tests expect this call to log one
                    // trace record.
                    focusHelper.SetLauncherWindow(IntPtr.Zero);
                    focusHelper.SetFocus(new ConnectionWindow { UserSessionId = args[0] });
                }
            }
        }
    }
}
