/*
 * xUnit tests for the control panel's models. Each test gets its own temporary folder and first
 * calls RegistrySandbox.Use. The tests cover how PrinterQuerier skips denied printers and names
 * each printer it queries, and whether general and per-printer options come back from the registry
 * as saved. They also cover whether the install path is read without creating its key, and how the
 * Citrix plugin registration passes arguments to a program and judges its exit code.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Beldemex.Library.RegistryAccess;
using Client_Control_Panel.Models;
using Client_Control_Panel.Models.CitrixPluginRegister;
using Xunit;

namespace Beldemex.Tests.ControlPanel
{
    public class ControlPanelTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so the GUID gives each test its own folder.
        /// Dispose deletes that folder with everything in it.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "beldemex-panel-" + Guid.NewGuid().ToString("N"));

        public ControlPanelTests()
        {
            Directory.CreateDirectory(_folder);
            RegistrySandbox.Use();
        }

        public void Dispose()
        {
            Directory.Delete(_folder, true);
        }

        [Fact]
        public async Task QuerySkipsDeniedPrintersAndFailsOnAPrinterThatCannotBeQueried()
        {
            var printers = new PrinterOptionsCollection();
            printers.Printers.Add(new PrinterOptions(@"\\print01\Denied Laser") { Restrictions = Restrictions.Deny });
            var querier = new PrinterQuerier();
            var announced = new List<string>();
            querier.CurrentPrinterUpdated += announced.Add;

            // A printer with Restrictions.Deny is passed over, so the query succeeds and no name
            // is announced.
            Assert.True(await querier.RunQuery(printers));
            Assert.Empty(announced);

            printers.Printers.Add(new PrinterOptions(@"\\print01\Missing Laser") { Restrictions = Restrictions.Force });
            // A forced printer on a server that does not exist cannot be queried, so the run
            // returns false. It is announced first, as share name on server, so \\print01\Missing
            // Laser becomes Missing Laser on print01.
            Assert.False(await querier.RunQuery(printers));
            Assert.Equal(new[] { "Missing Laser on print01" }, announced);
            // Nothing needs to listen for the printer being queried.
            Assert.False(await new PrinterQuerier().RunQuery(printers));
        }

        [Fact]
        public async Task OptionsComeBackAsSavedWithNotifyKindsAsBits()
        {
            var options = new GeneralOptions { DefaultPrinter = @"\\print01\Front Desk", NotifyDefaultPrinter = true, NotifyPrinterRemoved = true };
            // Clearing NotifyDefaultPrinter after construction leaves only the printer-removed
            // kind. So the Notify value read back holds just that one bit.
            options.NotifyDefaultPrinter = false;
            Assert.True(await options.SaveOptionsAsync());
            var printer = new PrinterOptions(@"\\print01\Front Desk") { Priority = 2, PrintAsImage = true, PrintAsImageDPI = Definitions.REG_PRINT_AS_IMAGE_300DPI };
            Assert.True(await printer.SaveOptionsAsync());

            // New objects read the values back, so nothing can carry over in memory.
            var readOptions = new GeneralOptions();
            Assert.True(await readOptions.ReadOptionsAsync());
            var readPrinter = new PrinterOptions(@"\\print01\Front Desk");
            Assert.True(await readPrinter.ReadOptionsAsync());

            Assert.Equal(Definitions.REG_PRINTER_NOTIFY_REMOVE, readOptions.Notify);
            Assert.Equal(@"\\print01\Front Desk", readOptions.DefaultPrinter);
            // Reading does not leave the options dirty.
            Assert.False(readOptions.IsDirty);
            Assert.Equal(2, readPrinter.Priority);
            Assert.Equal(Definitions.REG_PRINT_AS_IMAGE_300DPI, readPrinter.PrintAsImageDPI);
            Assert.True(readPrinter.PrintAsImage);
            // SeparatorPage was never set and reads back false.
            Assert.False(readPrinter.SeparatorPage);
        }

        [Fact]
        public async Task TheInstallPathIsReadWithoutCreatingItsKey()
        {
            const string endpointClient = @"SOFTWARE\Beldemex\ScrewDrivers\Endpoint Client";
            // The false argument keeps a missing key from throwing, so the test always starts with
            // no install path.
            Microsoft.Win32.Registry.LocalMachine.DeleteSubKeyTree(endpointClient, false);

            Assert.Equal(string.Empty, await Utilities.SDInstallPath());
            // With no key, SDInstallPath gives an empty string and does not create the key as a
            // side effect.
            Assert.Null(Microsoft.Win32.Registry.LocalMachine.OpenSubKey(endpointClient));

            using (var key = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(endpointClient))
            {
                key.SetValue("InstallPath", @"C:\Program Files\Beldemex\Endpoint Client\");
            }
            Assert.Equal(@"C:\Program Files\Beldemex\Endpoint Client\", await Utilities.SDInstallPath());
        }

        [Fact]
        public async Task RegistrationPassesThePluginAndTheExitCodeDecides()
        {
            string program = Path.Combine(_folder, "install_ica.exe");
            string plugin = Path.Combine(_folder, "sdica32.dll");
            File.WriteAllText(plugin, "");
            // The program is a shell script. It writes its arguments to a file beside itself and
            // exits 0 only when its first argument is -iu. chmod makes it executable, so this test
            // needs a Unix system.
            File.WriteAllText(program, "#!/bin/sh\necho \"$@\" > \"$0.args\"\n[ \"$1\" = \"-iu\" ]\n");
            System.Diagnostics.Process.Start("chmod", "+x \"" + program + "\"").WaitForExit();
            var process = new ScrewDriversCitrixPluginRegistrationProcess();

            Assert.True(await process.Start(program, plugin));
            Assert.Equal("-iu " + plugin, File.ReadAllText(program + ".args").Trim());
            // With true, the first argument is no longer -iu, so the script exits 1 and Start
            // returns false.
            Assert.False(await process.Start(program, plugin, true));

            // A missing plugin or a missing program each throws FileNotFoundException with the
            // matching resource message.
            var noPlugin = await Assert.ThrowsAsync<FileNotFoundException>(() => process.Start(program, Path.Combine(_folder, "missing.dll")));
            Assert.Equal(Beldemex.Library.WPF.Properties.Resources.ICAPluginNotFound, noPlugin.Message);
            var noProgram = await Assert.ThrowsAsync<FileNotFoundException>(() => process.Start(Path.Combine(_folder, "missing.exe"), plugin));
            Assert.Equal(Beldemex.Library.WPF.Properties.Resources.ICAExecutableNotFound, noProgram.Message);
        }
    }
}
