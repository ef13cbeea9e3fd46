/*
 * Keeps a pro-license flag and key in a JSON file under the user's roaming application data,
 * cached in a static field that the properties fill on first read. Verification posts the key with
 * a machine fingerprint to a remote script URL and, on a success reply, stores the flag and key
 * through SaveConfig. The heartbeat reuses that stored state and fingerprint and ignores the
 * reply.
 */
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using System.Management;

namespace Win11EvleLixCare.Core.Modules
{
    public static class ProLicenseManager
    {
        private static readonly string ConfigPath = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), 
            "Win11EvleLixCare", "ProConfig.json");

        public static string AppScriptUrl = "https://script.google.com/macros/s/YOUR_SCRIPT_DEPLOYMENT_ID/exec";
        /// <summary>
        /// Null until the first property read or save; after LoadConfig it is never null, because
        /// every branch assigns it.
        /// </summary>
        private static ProConfig? _cachedConfig = null;

        public static string CurrentLicenseKey
        {
            get
            {
                if (_cachedConfig == null) LoadConfig();
                // Yields an empty string when no key is stored.
                return _cachedConfig?.LicenseKey ?? "";
            }
        }

        /// <summary>
        /// Runs the WMI query again on every read; the value is not cached.
        /// </summary>
        public static string CurrentHWID => GetHWID();

        public static bool IsPro
        {
            get
            {
                if (_cachedConfig == null) LoadConfig();
                return _cachedConfig!.IsPro;
            }
        }

        /// <summary>
        /// A missing file, unreadable JSON or a literal null all yield a fresh ProConfig, so IsPro
        /// then reports its default.
        /// </summary>
        private static void LoadConfig()
        {
            try
            {
                if (File.Exists(ConfigPath))
                {
                    var json = File.ReadAllText(ConfigPath);
                    _cachedConfig = JsonSerializer.Deserialize<ProConfig>(json) ?? new ProConfig();
                }
                else
                {
                    _cachedConfig = new ProConfig();
                }
            }
            catch
            {
                _cachedConfig = new ProConfig();
            }
        }

        public static void SaveConfig(bool isPro, string licenseKey)
        {
            // When nothing was loaded yet, this starts from a fresh ProConfig instead of reading
            // the file, so only these two values are written.
            if (_cachedConfig == null) _cachedConfig = new ProConfig();
            
            // The cache is updated before the write, so callers see the new state even if the file
            // write below fails silently.
            _cachedConfig.IsPro = isPro;
            _cachedConfig.LicenseKey = licenseKey;

            try
            {
                var dir = Path.GetDirectoryName(ConfigPath)!;
                if (!Directory.Exists(dir)) Directory.CreateDirectory(dir);
                
                var json = JsonSerializer.Serialize(_cachedConfig, new JsonSerializerOptions { WriteIndented = true });
                File.WriteAllText(ConfigPath, json);
            }
            catch { }
        }

        private static string GetHWID()
        {
            try
            {
                // Use the system product UUID as a hardware fingerprint
                string cpuId = "";
                using (var searcher = new ManagementObjectSearcher("SELECT UUID FROM Win32_ComputerSystemProduct"))
                {
                    foreach (ManagementObject mo in searcher.Get())
                    {
                        // Only the first returned row is used.
                        cpuId = mo["UUID"]?.ToString() ?? "";
                        break;
                    }
                }
                
                // An empty UUID falls back to machine and user name, e.g. PC1 and user1 give
                // "PC1_user1"; the catch uses the same fallback when WMI throws.
                if (string.IsNullOrEmpty(cpuId)) 
                    cpuId = Environment.MachineName + "_" + Environment.UserName;
                    
                return cpuId;
            }
            catch
            {
                return Environment.MachineName + "_" + Environment.UserName;
            }
        }

        public static async Task<bool> VerifyLicenseAsync(string key)
        {
            // Blank keys fail without any network call.
            if (string.IsNullOrWhiteSpace(key)) return false;

            try
            {
                using var client = new HttpClient();
                // A timeout throws and lands in the catch, so the method returns false.
                client.Timeout = TimeSpan.FromSeconds(10);
                
                var payload = new
                {
                    action = "verify_aicure",
                    licenseKey = key,
                    hwid = GetHWID(),
                    deviceWindows = Environment.MachineName,
                    windowsVersion = Environment.OSVersion.VersionString
                };

                var content = new StringContent(JsonSerializer.Serialize(payload), Encoding.UTF8, "application/json");
                var response = await client.PostAsync(AppScriptUrl, content);
                
                if (response.IsSuccessStatusCode)
                {
                    string respStr = await response.Content.ReadAsStringAsync();
                    // Check for {"result":"success", ...}
                    if (respStr.Contains("\"result\":\"success\"") || respStr.Contains("\"result\": \"success\""))
                    {
                        SaveConfig(true, key);
                        return true;
                    }
                }
            }
            catch { }

            // A rejected key, a non-2xx status or any error returns false but leaves a previously
            // saved config untouched.
            return false;
        }
        
        public static async Task SendHeartbeatAsync()
        {
            // Sends nothing unless a pro flag and a nonblank key are stored; either check may
            // trigger the lazy config load.
            if (!IsPro || string.IsNullOrWhiteSpace(CurrentLicenseKey)) return;
            
            try
            {
                using var client = new HttpClient();
                client.Timeout = TimeSpan.FromSeconds(5);
                
                var payload = new
                {
                    action = "heartbeat_aicure",
                    licenseKey = CurrentLicenseKey,
                    hwid = GetHWID()
                };

                var content = new StringContent(JsonSerializer.Serialize(payload), Encoding.UTF8, "application/json");
                // The response is not inspected and errors are swallowed, so a heartbeat never
                // changes local state.
                await client.PostAsync(AppScriptUrl, content);
            }
            catch { }
        }
    }
}
