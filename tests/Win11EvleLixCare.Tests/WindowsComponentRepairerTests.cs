/*
 * Runs WindowsComponentRepairer against a temporary SystemRoot, with a stubs/windows folder put
 * first on PATH. Calls to the programs in that folder end up, one per line, in the file named by
 * WINDOWS_STUB_LOG. Each test checks the exact, ordered command list for a set of RepairOptions.
 * The first test also checks that the printer spool folder is emptied and the redirect entry is
 * removed from hosts.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Win11EvleLixCare.Core.Modules;
using Xunit;

namespace Win11EvleLixCare.Tests
{
    public class WindowsComponentRepairerTests
    {
        private readonly string _systemRoot = Directory.CreateTempSubdirectory("evlelix-root-").FullName;
        private readonly string _log;

        static WindowsComponentRepairerTests()
        {
            string stubs = AppContext.BaseDirectory;
            // Climbs parent folders from the test output directory until one contains
            // stubs/windows.
            while (!Directory.Exists(Path.Combine(stubs, "stubs", "windows")))
            {
                stubs = Path.GetDirectoryName(stubs)!;
            }
            Environment.SetEnvironmentVariable("PATH", Path.Combine(stubs, "stubs", "windows") + Path.PathSeparator + Environment.GetEnvironmentVariable("PATH"));
        }

        public WindowsComponentRepairerTests()
        {
            _log = Path.Combine(_systemRoot, "calls.log");
            // These are set in the instance constructor because xUnit builds a new instance for
            // each test, so each test gets its own SystemRoot and log.
            Environment.SetEnvironmentVariable("SystemRoot", _systemRoot);
            Environment.SetEnvironmentVariable("WINDOWS_STUB_LOG", _log);
        }

        [Fact]
        public async Task PurgesPrinterQueueAndResetsHosts()
        {
            string printers = Directory.CreateDirectory(Path.Combine(_systemRoot, "System32", "spool", "PRINTERS")).FullName;
            File.WriteAllText(Path.Combine(printers, "00001.SPL"), "job");
            File.WriteAllText(Path.Combine(printers, "00001.SHD"), "job");
            string hosts = Path.Combine(Directory.CreateDirectory(Path.Combine(_systemRoot, "System32", "drivers", "etc")).FullName, "hosts");
            File.WriteAllText(hosts, "0.0.0.0 search-redirect.example\n");

            await new WindowsComponentRepairer().RunFullRepairAsync(new RepairOptions { PurgePrinter = true, FixEdgeRedirect = true });

            // The spooler stop and start come first, then the proxy reset and DNS flush tied to
            // the redirect repair.
            Assert.Equal(new[] { "net.exe stop spooler", "net.exe start spooler", "netsh.exe winhttp reset proxy", "ipconfig.exe /flushdns" }, File.ReadAllLines(_log));
            Assert.Empty(Directory.GetFiles(printers));
            Assert.DoesNotContain("search-redirect.example", File.ReadAllText(hosts));
        }

        [Fact]
        public async Task RepairsSystemFilesWmiAndDiskOnly()
        {
            await new WindowsComponentRepairer().RunFullRepairAsync(new RepairOptions { RepairSystemFiles = true, RepairWmi = true, FixBsod = true });

            // Only these four commands run for system files, WMI and the disk scan. No spooler or
            // network command appears when those options are off.
            Assert.Equal(new[] { "DISM.exe /Online /Cleanup-Image /RestoreHealth", "sfc.exe /scannow", "winmgmt.exe /salvagerepository", "chkdsk.exe C: /scan" }, File.ReadAllLines(_log));
        }
    }
}
