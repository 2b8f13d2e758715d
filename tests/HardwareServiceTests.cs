/*
 * Tests of the hardware jobs: the OS version read from os-release, and the machine names.
 */
using Launcher.OS.Interfaces;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Testing;
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace Launcher.OS.Linux.Tests
{
    /// <summary>
    /// These tests read the real host, so they need a Linux machine.
    /// </summary>
    public class HardwareServiceTests
    {
        [Fact]
        public void LinuxServiceReturnsPrettyNameWithoutQuotes()
        {
            FakeLogger<LinuxHardwareService> logger = new FakeLogger<LinuxHardwareService>();
            // First throws if /etc/os-release has no PRETTY_NAME line, and the test then fails
            // before the service is called.
            string line = File.ReadLines("/etc/os-release").First(l => l.StartsWith("PRETTY_NAME="));

            string version = new LinuxHardwareService(logger).GetFormattedOsVersion();

            // The file line must be the returned version wrapped in double quotes: for a version
            // of "Distro 1.0", the line must be PRETTY_NAME="Distro 1.0". So the service must drop
            // the quotes and nothing else.
            Assert.Equal("PRETTY_NAME=\"" + version + "\"", line);
            Assert.NotEmpty(version);
            Assert.DoesNotContain(logger.Collector.GetSnapshot(), r => r.Level == LogLevel.Warning);
        }

        [Fact]
        public void ServicesReportLabelAndRuntimeNames()
        {
            // The container service returns this fixed label instead of reading the OS.
            Assert.Equal("Internal Headless Launcher", new ContainerHardwareService().GetFormattedOsVersion());
            foreach (IHardwareService service in new IHardwareService[] { new ContainerHardwareService(), new LinuxHardwareService(new FakeLogger<LinuxHardwareService>()) })
            {
                Assert.Equal(Environment.MachineName, service.MachineName);
                // Both services must report the user domain name as Fqdn, not a DNS name.
                Assert.Equal(Environment.UserDomainName, service.Fqdn);
            }
        }
    }
}
