/*
 * Runs a chosen set of Windows repair steps by launching built-in command-line tools one after
 * another, with each step switched on by one flag in RepairOptions. RunFullRepairAsync checks the
 * flags in a fixed order that is not their declaration order, and it awaits each tool before
 * starting the next, so no two tools run at once. Two steps also change files directly: the
 * printer step empties the spool folder between stopping and starting the spooler, and the
 * redirect step rewrites the hosts file before resetting the proxy and flushing DNS.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;

namespace Win11EvleLixCare.Core.Modules
{
    /// <summary>
    /// 자동 복구 단계 선택 옵션 모델
    /// </summary>
    public class RepairOptions
    {
        /// <summary>
        /// Every flag defaults to false, so a new RepairOptions runs no step until a caller sets
        /// flags.
        /// </summary>
        public bool CleanDriverStore { get; set; } = false;
        public bool PurgePrinter { get; set; } = false;
        public bool FixEdgeRedirect { get; set; } = false;
        public bool UpdateDefender { get; set; } = false;
        public bool RepairSystemFiles { get; set; } = false;
        public bool RepairWmi { get; set; } = false;
        public bool FixBsod { get; set; } = false;
        public bool EnableSystemRestore { get; set; } = false;
    }

    /// <summary>
    /// 윈도우 기본 도구로 시스템 구성 요소를 복구하는 실행기
    /// </summary>
    public class WindowsComponentRepairer
    {
        // The default hosts file holds comment lines only, so no name is mapped.
        private const string DefaultHosts =
            "# Default hosts file.\r\n" +
            "#\r\n" +
            "# Each mapping is an IP address and a host name on one line.\r\n" +
            "# localhost name resolution is handled within DNS itself.\r\n";

        /// <summary>
        /// 선택된 복구 단계를 정해진 순서대로 하나씩 실행합니다.
        /// </summary>
        public async Task RunFullRepairAsync(RepairOptions options)
        {
            // SystemRoot is read once and used only by the printer and hosts steps.
            string systemRoot = Environment.GetEnvironmentVariable("SystemRoot")!;

            if (options.EnableSystemRestore)
            {
                await RunToolAsync("powershell.exe", "-NoProfile -Command \"Enable-ComputerRestore -Drive 'C:\\'\"");
            }
            if (options.RepairSystemFiles)
            {
                // DISM repairs the component store first because sfc restores damaged files from
                // that store.
                await RunToolAsync("DISM.exe", "/Online /Cleanup-Image /RestoreHealth");
                await RunToolAsync("sfc.exe", "/scannow");
            }
            if (options.RepairWmi)
            {
                await RunToolAsync("winmgmt.exe", "/salvagerepository");
            }
            if (options.FixBsod)
            {
                await RunToolAsync("chkdsk.exe", "C: /scan");
            }
            if (options.CleanDriverStore)
            {
                // 드라이버 다이어트: 드라이버 저장소의 오래된 드라이버 패키지 정리
                await RunToolAsync("rundll32.exe", "pnpclean.dll,RunDLL_PnpClean /DRIVERS /MAXCLEAN");
            }
            if (options.PurgePrinter)
            {
                // The spooler is stopped first so the queued job files are not held open while
                // they are deleted.
                await RunToolAsync("net.exe", "stop spooler");
                // Only files directly in PRINTERS are deleted, because GetFiles without a search
                // option does not descend into subfolders.
                foreach (string file in Directory.GetFiles(Path.Combine(systemRoot, "System32", "spool", "PRINTERS")))
                {
                    File.Delete(file);
                }
                await RunToolAsync("net.exe", "start spooler");
            }
            if (options.FixEdgeRedirect)
            {
                // The whole hosts file is replaced, so any custom mappings in it are lost.
                File.WriteAllText(Path.Combine(systemRoot, "System32", "drivers", "etc", "hosts"), DefaultHosts);
                await RunToolAsync("netsh.exe", "winhttp reset proxy");
                await RunToolAsync("ipconfig.exe", "/flushdns");
            }
            if (options.UpdateDefender)
            {
                await RunToolAsync("powershell.exe", "-NoProfile -Command Update-MpSignature");
            }
        }

        // Each tool runs hidden and is awaited to its exit; the exit code is not judged.
        private static async Task RunToolAsync(string fileName, string arguments)
        {
            using var process = Process.Start(new ProcessStartInfo(fileName, arguments)
            {
                UseShellExecute = false,
                CreateNoWindow = true
            })!;
            // Awaiting the exit makes the caller's steps run strictly in sequence.
            await process.WaitForExitAsync();
        }
    }
}
