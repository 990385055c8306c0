/*
 * Chooses the startup mode: exactly one argument matching an install switch, in any letter case,
 * refreshes the stored scanner list and exits without showing a window, while any other arguments
 * open the main window.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;

using ScanningClient.Models;
using Beldemex.Library;
using Beldemex.Library.RegistryAccess.Scanning;

namespace ScanningClient
{
    public partial class App : Application
    {
        private readonly HashSet<string> _installArguments = new HashSet<string>() { "-i", "-install" };

        private async void Application_Startup(object sender, StartupEventArgs e)
        {
            if (e.Args.Count() == 1 && _installArguments.Contains(e.Args[0].ToLowerInvariant()))
            {
                IScannerQuerier scannerQuerier = new ExternalScannerQuerier();

                IEnumerable<ClientScanner> availableScanners = await scannerQuerier.QueryScanners();

                bool isUserAdministrator = UserUtility.IsUserMemberOfAdministratorsGroup();

                AllClientScannersRegistryAccessor registryAccessor = new AllClientScannersRegistryAccessor(isUserAdministrator);
                // Stored entries are cleared before saving, so the stored set ends up holding only
                // the scanners just queried.
                await registryAccessor.RemoveAll();
                await registryAccessor.Save(availableScanners);

                // No window was created on this path, so the run ends explicitly here.
                Current.Shutdown();
            }
            else
            {
                MainWindow mainWindow = new MainWindow();
                mainWindow.Show();
            }
        }
    }
}
