/*
 * Points ProLicenseManager at a local server that answers every request with {"result":"fail"},
 * then checks what the manager sends and keeps. A blank key is expected to be rejected before any
 * request is made. A refused key is expected to leave the PRO state and stored key empty and to
 * write no ProConfig.json. A heartbeat is expected to send nothing while the licence is not PRO.
 */
using System.IO;
using System.Text.Json;
using System.Threading.Tasks;
using Win11EvleLixCare.Core.Modules;
using Win11EvleLixCare.Stubs;
using Xunit;

namespace Win11EvleLixCare.Tests
{
    public class ProLicenseManagerTests
    {
        [Fact]
        public async Task RefusedKeyLeavesLicenceUnset()
        {
            using var server = new LicenceServerStub();
            ProLicenseManager.AppScriptUrl = server.Url;

            Assert.False(await ProLicenseManager.VerifyLicenseAsync("  "));
            Assert.Empty(server.ReceivedBodies);

            Assert.False(await ProLicenseManager.VerifyLicenseAsync("EVLE-TEST-0001"));
            // Exactly one body arrives. It must be JSON carrying the verify action, the key
            // exactly as given and a non-empty hwid.
            var sent = JsonDocument.Parse(Assert.Single(server.ReceivedBodies)).RootElement;
            Assert.Equal("verify_aicure", sent.GetProperty("action").GetString());
            Assert.Equal("EVLE-TEST-0001", sent.GetProperty("licenseKey").GetString());
            Assert.False(string.IsNullOrEmpty(sent.GetProperty("hwid").GetString()));

            Assert.False(ProLicenseManager.IsPro);
            Assert.Equal("", ProLicenseManager.CurrentLicenseKey);
            Assert.False(File.Exists(Path.Combine(TestEnvironment.ConfigHome, "Win11EvleLixCare", "ProConfig.json")));
        }

        [Fact]
        public async Task HeartbeatSendsNothingWhileNotPro()
        {
            using var server = new LicenceServerStub();
            ProLicenseManager.AppScriptUrl = server.Url;

            await ProLicenseManager.SendHeartbeatAsync();

            Assert.Empty(server.ReceivedBodies);
        }
    }
}
