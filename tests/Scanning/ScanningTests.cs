/*
 * Exercises the scanning client against the sandboxed registry and a device list written for each
 * test. The constructor points the device list path at a Scanners.txt in a unique temp folder. The
 * external querier, tester and info factory then answer from those lines. The tests cover the
 * machine scanner list, a user list holding a copy of a machine scanner, filtering, resource names
 * per scanner type, stored camera resolution, and the registration program's exit code.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Beldemex.Library.RegistryAccess.Scanning;
using ScanningClient.Models;
using ScanningClient.Models.CitrixPluginRegister;
using ScanningClient.Models.ScannerService;
using ScanningClient.Models.ScannerTesters;
using Xunit;

namespace Beldemex.Tests.Scanning
{
    public class ScanningTests : IDisposable
    {
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "beldemex-scanning-" + Guid.NewGuid().ToString("N"));

        public ScanningTests()
        {
            RegistrySandbox.Use();
            Directory.CreateDirectory(_folder);
            // Each device line is split on semicolons: type, friendly name, client name, a pass or
            // fail test result, then device details; the header line starts with #.
            ScannerWrapper.StandInDevices.ListPath = Path.Combine(_folder, "Scanners.txt");
            File.WriteAllLines(ScannerWrapper.StandInDevices.ListPath, new[]
            {
                "# type;friendly name;client name;test;device information",
                "Twain;Front Desk;HP ScanJet 5590;pass;HP;ScanJet 5590;Flatbed;2.4;TWAIN 2",
                "Wia;Back Office;Canon LiDE 300;fail;Canon;LiDE 300;10.0.1;2.0",
            });
        }

        public void Dispose()
        {
            Directory.Delete(_folder, true);
        }

        [Fact]
        public async Task InstallModeStoresTheAttachedScannersWithTheirTypes()
        {
            var attached = (await new ExternalScannerQuerier().QueryScanners()).ToList();

            // The steps of App.Application_Startup with -install.
            var registry = new AllClientScannersRegistryAccessor(true);
            // RemoveAll runs first so that scanners left by another test do not appear in the
            // loaded list.
            Assert.True(await registry.RemoveAll());
            Assert.True(await registry.Save(attached));

            // Sorting by ClientScannerId puts the loaded scanners back in query order, Front Desk
            // then Back Office.
            var stored = (await registry.Load()).OrderBy(s => s.ClientScannerId).ToList();
            Assert.Equal(new[] { "Front Desk", "Back Office" }, stored.Select(s => s.FriendlyName));
            Assert.Equal(new[] { ScannerType.Twain, ScannerType.Wia }, stored.Select(s => s.ScannerType).ToArray());
            // Whole-object equality shows that every compared field survives the round trip, not
            // only the name and type.
            Assert.Equal(attached, stored);
            // Scanners saved through the accessor built with true come back marked IsAdmin.
            Assert.All(stored, s => Assert.True(s.IsAdmin));
        }

        [Fact]
        public async Task TesterAndInfoFactoryAnswerForTheAttachedDevice()
        {
            var attached = (await new ExternalScannerQuerier().QueryScanners()).ToList();
            var tester = new ExternalScannerTester();
            var info = new ExternalScannerInfoFactory();

            // The results follow the test column of each line: pass for the first device and fail
            // for the second.
            Assert.True(await tester.TestScanner(attached[0]));
            Assert.False(await tester.TestScanner(attached[1]));
            Assert.Equal("ScanJet 5590", (await info.CreateTwainInfo(attached[0])).ProductName);
            Assert.Equal("10.0.1", (await info.CreateWiaInfo(attached[1])).DriverVersion);

            // A scanner absent from the device list tests false and yields empty info rather than
            // throwing.
            var detached = new ClientScanner { ScannerName = "Gone" };
            Assert.False(await tester.TestScanner(detached));
            Assert.Equal(string.Empty, (await info.CreateTwainInfo(detached)).ProductName);
        }

        [Fact]
        public async Task UserListKeepsItsCopyOfAMachineScannerAndAQueryAddsOnlyNewDevices()
        {
            var attached = (await new ExternalScannerQuerier().QueryScanners()).ToList();
            var machine = new AllClientScannersRegistryAccessor(true);
            await machine.RemoveAll();
            await machine.Save(attached.Take(1));
            // The user copy carries the machine entry's scanner name but its own friendly name.
            var userCopy = new ClientScanner { ScannerName = "HP ScanJet 5590", FriendlyName = "My Scanner", ScannerType = ScannerType.Twain };
            var user = new AllClientScannersRegistryAccessor(false);
            await user.RemoveAll();
            await user.Save(new[] { userCopy });

            var seen = (await user.GetAll()).ToList();

            // GetAll returns a single entry, the user's copy with its own friendly name, and it is
            // marked IsAdmin.
            Assert.Equal("My Scanner", Assert.Single(seen).FriendlyName);
            Assert.True(seen[0].IsAdmin);
            // The user may not delete the copy that stands for a machine scanner.
            Assert.False(await user.Delete(seen[0].ClientScannerId));

            // The service built with false is expected to list both queried devices by friendly
            // name.
            var service = new RegistryScannerService(new ExternalScannerQuerier(), false);
            var available = (await service.ResetAndGetAvailableScanners()).ToList();
            Assert.Equal(new[] { "Front Desk", "Back Office" }, available.Select(s => s.FriendlyName));
        }

        [Fact]
        public void FilterMatchesNameFriendlyNameOrTypeIgnoringCase()
        {
            var scanner = new ClientScanner { ScannerName = "HP ScanJet", FriendlyName = "Front Desk", ScannerType = ScannerType.Wia };
            var filter = new ScannerFilter();

            Assert.True(filter.FilterScanners(scanner, "scanjet"));
            Assert.True(filter.FilterScanners(scanner, "desk"));
            Assert.True(filter.FilterScanners(scanner, "WIA"));
            Assert.False(filter.FilterScanners(scanner, "twain"));
            // An object that is not a scanner never matches, even with an empty filter.
            Assert.False(filter.FilterScanners("not a scanner", ""));
        }

        [Fact]
        public void EveryScannerTypeHasANameForTheListAndTheTestPrompts()
        {
            foreach (ScannerType type in Enum.GetValues(typeof(ScannerType)))
            {
                // The enum value's name is the resource key, so any type added without a resource
                // string fails here, with the type named in the message.
                Assert.False(string.IsNullOrEmpty(ScanningClient.Properties.Resources.ResourceManager.GetString(type.ToString())), type.ToString());
            }
        }

        [Fact]
        public async Task CameraResolutionIsAPresetOrKeptAsEntered()
        {
            var accessor = new ClientSettingsRegistryAccessor(true);
            var settings = await accessor.Load();
            // With nothing stored, Load gives ResolutionAll and no custom flag.
            Assert.Equal(CameraResolution.ResolutionAll, settings.CameraMinimumResolution);
            Assert.False(settings.IsCustomMinimumResolution);

            settings.CameraMinimumResolution = CameraResolution.Resolution640x480;
            Assert.True(await accessor.Save(settings));
            var preset = await accessor.Load();
            // Choosing a preset stores its dimensions, 640 by 480, and the preset is recognised
            // again on the next load.
            Assert.Equal(640u, preset.CameraMinimumResolutionX);
            Assert.Equal(480u, preset.CameraMinimumResolutionY);
            Assert.Equal(CameraResolution.Resolution640x480, preset.CameraMinimumResolution);

            // With the custom flag set, 700 is kept as entered instead of being matched to a
            // preset.
            preset.IsCustomMinimumResolution = true;
            preset.CameraMinimumResolutionX = 700;
            Assert.True(await accessor.Save(preset));
            var custom = await accessor.Load();
            Assert.True(custom.IsCustomMinimumResolution);
            Assert.Equal(700u, custom.CameraMinimumResolutionX);
            Assert.False(custom.IsDirty);

            custom.CameraMinimumResolution = CameraResolution.ResolutionMax;
            // UpdateCameraResolutionDimensions turns ResolutionMax into uint.MaxValue for the
            // height.
            custom.UpdateCameraResolutionDimensions();
            Assert.Equal(uint.MaxValue, custom.CameraMinimumResolutionY);
        }

        [Fact]
        public async Task RegistrationProgramsExitCodeDecidesAndAMissingProgramThrows()
        {
            string program = Path.Combine(_folder, "vt2ClientInstallIca.exe");
            // The script writes its arguments to a file beside itself and exits 0 only when the
            // first argument is -im, so its exit code decides each result.
            File.WriteAllText(program, "#!/bin/sh\necho \"$@\" > \"$0.args\"\n[ \"$1\" = \"-im\" ]\n");
            // The script needs the execute bit to be started as a program.
            System.Diagnostics.Process.Start("chmod", "+x \"" + program + "\"").WaitForExit();
            var process = new ScanningCitrixPluginRegistrationProcess();

            // With the flag true the program gets -im and succeeds. By default it gets -iu, the
            // script exits nonzero, and Start returns false.
            Assert.True(await process.Start(program, true));
            Assert.Equal("-im", File.ReadAllText(program + ".args").Trim());
            Assert.False(await process.Start(program));
            Assert.Equal("-iu", File.ReadAllText(program + ".args").Trim());

            // A missing program throws FileNotFoundException carrying the ICAExecutableNotFound
            // resource as its message.
            var missing = await Assert.ThrowsAsync<FileNotFoundException>(() => process.Start(Path.Combine(_folder, "missing.exe")));
            Assert.Equal(Beldemex.Library.WPF.Properties.Resources.ICAExecutableNotFound, missing.Message);
        }
    }
}
