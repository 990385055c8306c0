/*
 * Tests the tray's TCP settings against the sandboxed registry. The first test round-trips
 * credentials through RegistryTCPSettingsService and checks how they drive the connect button and
 * the dirty flag. The extern alias LaterTray reaches RegistryTCPSettings types in a separately
 * referenced assembly. The second test uses those types to derive the program mode from product
 * values in the machine hive.
 */
extern alias LaterTray;

using System.Threading.Tasks;
using EndpointClientTray.Utilities;
using Microsoft.Win32;
using Xunit;
using LaterSettings = LaterTray::EndpointClientTray.Utilities.RegistryTCPSettings;
using LaterSettingsService = LaterTray::EndpointClientTray.Utilities.RegistryTCPSettingsService;

namespace Beldemex.Tests.Tray
{
    public class TrayTests
    {
        public TrayTests()
        {
            RegistrySandbox.Use();
        }

        [Fact]
        public async Task SavedCredentialsComeBackAsTheyWereAndEnableConnect()
        {
            var service = new RegistryTCPSettingsService();
            var settings = await service.Load();
            settings.ServerAddress = "gateway.example";
            settings.UserDomain = "OFFICE";
            settings.UserName = "anna";
            settings.UserPassword = "pässword7";
            // Save must succeed before Load can show what was stored.
            Assert.True(await service.Save(settings));

            var loaded = await service.Load();

            // The password reads back unchanged, including its non-ASCII character.
            Assert.Equal("pässword7", loaded.UserPassword);
            // The port was never set, so 4600 is the value Load supplies when none is stored.
            Assert.Equal(4600u, loaded.ServerPort);
            // With address, user and password filled in, connect is enabled and the freshly loaded
            // settings are clean.
            Assert.True(loaded.ConnectBtnEnabled);
            Assert.False(loaded.IsDirty);

            // Forgetting the credentials stores an empty password, which must read back empty.
            loaded.UserPassword = "";
            Assert.True(await service.Save(loaded));
            var forgotten = await service.Load();
            Assert.Equal("", forgotten.UserPassword);
            // An empty password disables connect and leaves the loaded settings dirty, the reverse
            // of the filled-in round trip.
            Assert.False(forgotten.ConnectBtnEnabled);
            Assert.True(forgotten.IsDirty);
        }

        [Fact]
        public async Task ProgramModeFollowsTheInstalledProductsAndTheSavedChoice()
        {
            var service = new LaterSettingsService();
            // The product values under this machine key decide the installed mode; CreateSubKey
            // opens the key or creates it.
            using (RegistryKey products = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Beldemex\Products"))
            {
                // Both values are removed first, passing false so that a missing value raises
                // nothing, to start from no installed products.
                products.DeleteValue("EndpointClient", false);
                products.DeleteValue("ScanningClient", false);
                Assert.Equal(LaterSettings.eProgramMode.None, (await service.Load()).ProgramMode);

                products.SetValue("ScanningClient", "1");
                var scanningOnly = await service.Load();
                Assert.Equal(LaterSettings.eProgramMode.Scanning, scanningOnly.InstalledProgramMode);
                // With only the scanning product present, the program mode follows it.
                Assert.Equal(LaterSettings.eProgramMode.Scanning, scanningOnly.ProgramMode);

                products.SetValue("EndpointClient", "1");
                var both = await service.Load();
                // With both products present, the mode reads Both until a choice is saved.
                Assert.Equal(LaterSettings.eProgramMode.Both, both.ProgramMode);
                both.ProgramMode = LaterSettings.eProgramMode.Endpoint;
                Assert.True(await service.Save(both));
                // A saved Endpoint choice wins over Both on the next load.
                Assert.Equal(LaterSettings.eProgramMode.Endpoint, (await service.Load()).ProgramMode);
            }
        }
    }
}
