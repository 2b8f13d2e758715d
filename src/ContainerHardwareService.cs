/*
 * Reports a fixed label in place of an OS version, while domain and machine names come from the
 * runtime environment.
 */
using Launcher.OS.Interfaces;
using System;

namespace Launcher.OS.Linux
{
    public class ContainerHardwareService : IHardwareService
    {
        public string GetFormattedOsVersion()
        {
            return "Internal Headless Launcher";
        }

        public string Fqdn => Environment.UserDomainName;

        public string MachineName => Environment.MachineName;
    }
}
