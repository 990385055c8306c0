/*
 * Keeps an editable list of client scanners in step with a scanner service, a capability tester
 * and a scanner info source, and every operation reports failure through a message box and a bool
 * result. Loading starts from the constructor and fills the list with the saved scanners. Querying
 * clears the saved scanners and fills the list with what the service returns. Saving renumbers the
 * scanners by their position before persisting them. The list's IsDirty flag links these steps to
 * UpdateIsClosableAsync: loading clears it, a successful save clears it, and while it is set,
 * closing asks the user whether to save first.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using ScanningClient.Models;
using ScanningClient.Models.ScannerService;
using ScanningClient.Models.ScannerTesters;
using ScanningClient.Properties;
using Beldemex.Library;
using Beldemex.Library.Commands;
using Beldemex.Library.RegistryAccess.Scanning;

namespace ScanningClient.ViewModels
{
    /// <summary>
    /// View model for scanners window
    /// </summary>
    public class ScannersViewModel : SimplifyViewModel, IConfirmClose
    {
        #region Private Data

        /// <summary>
        /// Backing field for Scanners property.
        /// </summary>
        private readonly ObservableCollectionEx<ClientScanner> _scanners = new ObservableCollectionEx<ClientScanner>();

        /// <summary>
        /// Backing field for LoadCommandAsync property.
        /// </summary>
        private IAsyncCommand _loadCommandAsync;

        /// <summary>
        /// Backing field for SaveScannersCommandAsync property.
        /// </summary>
        private IAsyncCommand _saveScannersCommandAsync;

        /// <summary>
        /// Backing field for TestScannersCommandAsync property.
        /// </summary>
        private IAsyncCommand _testScannersCommandAsync;

        /// <summary>
        /// Backing field for QueryScannersCommandAsync property.
        /// </summary>
        private IAsyncCommand _queryScannersCommandAsync;

        /// <summary>
        /// Field for the clientScannerService.
        /// </summary>
        private readonly IScannerService _clientScannerService;

        /// <summary>
        /// Field for the scannerTester.
        /// </summary>
        private readonly IScannerTester _scannerTester;

        /// <summary>
        /// Field for the scannerInfoFactory.
        /// </summary>
        private readonly IScannerInfoFactory _scannerInfoFactory;
        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the scanners associated with this viewmodel.
        /// </summary>
        public ObservableCollectionEx<ClientScanner> Scanners => _scanners;

        #endregion
        #region IConfirmClose Implementation

        /// <summary>
        /// See IConfirmClose.
        /// </summary>
        public bool IsClosable { get; set; }

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the ViewModel.
        /// </summary>
        /// <param name="clientScannerService">Service for saving and getting scanner information.</param>
        /// <param name="scannerTester">For testing a specific scanner.</param>
        /// <param name="scannerInfoFactory">For querying scanner info.</param>
        public ScannersViewModel(IScannerService clientScannerService, IScannerTester scannerTester, IScannerInfoFactory scannerInfoFactory)
        {
            _clientScannerService = clientScannerService;
            _scannerTester = scannerTester;
            _scannerInfoFactory = scannerInfoFactory;

            // The fields must be set before this line, because LoadAsync reads
            // _clientScannerService. The returned task is not awaited, so the constructor can
            // return before the saved scanners are in the list.
            LoadCommandAsync.ExecuteAsync(null);
        }

        #endregion

        #region Public Commands

        /// <summary>
        /// Gets the command to Load the Client Scanners
        /// </summary>    
        public IAsyncCommand LoadCommandAsync => _loadCommandAsync ?? (_loadCommandAsync = new ExecuteConsoleCommandAsync<bool>(() => LoadAsync()));

        /// <summary>
        /// Gets the command to Save the options
        /// </summary>
        public IAsyncCommand SaveScannersCommandAsync => _saveScannersCommandAsync ?? (_saveScannersCommandAsync = new ExecuteConsoleCommandAsync<bool>(() => SaveScannersAsync()));

        /// <summary>
        /// Command to test scanners.
        /// </summary>
        public IAsyncCommand TestScannersCommandAsync => _testScannersCommandAsync ?? (_testScannersCommandAsync = new ExecuteTemplatedConsoleCommandAsync<IEnumerable<ClientScanner>, bool>(scanners => this.TestScanners(scanners)));

        /// <summary>
        /// Command to query for scanners.
        /// </summary>
        public IAsyncCommand QueryScannersCommandAsync => _queryScannersCommandAsync ?? (_queryScannersCommandAsync = new ExecuteConsoleCommandAsync<bool>(() => LoadingQueryScannersAsync()));
        #endregion

        #region Private Command Methods
        /// <summary>
        /// Fills Scanners with the saved scanners. If the service throws, Reset is never called, so
        /// the list keeps its previous contents, an error box is shown and the result is false.
        /// </summary>
        private async Task<bool> LoadAsync()
        {
            bool success = true;

            try
            {
                Scanners.Reset(await _clientScannerService.GetSavedScanners());
                // The freshly loaded contents count as unchanged, so closing straight after a load
                // does not prompt to save.
                Scanners.IsDirty = false;
            }
            catch (Exception)
            {
                success = false;
                MessageBox.Show(Resources.ScannerLoadFail, Resources.Error, MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK);
            }

            return success;
        }

        private async Task<bool> SaveScannersAsync()
        {
            bool success;

            try
            {
                // Ids are rewritten from the current list order, starting at 1. For example, with
                // three scanners the first gets 1, the second 2 and the third 3, whatever ids they
                // held before.
                for (int i = 0; i < Scanners.Count; i++)
                {
                    Scanners[i].ClientScannerId = i + 1;
                }

                // The service removes every stored scanner before writing this list, so the stored
                // set ends up matching the list exactly.
                success = await _clientScannerService.SetSavedScanners(Scanners);

                // On a false result the list stays dirty, so a later close still offers to save.
                Scanners.IsDirty = !success;
            }
            catch
            {
                // An exception is treated like a false result, so the single error box below
                // covers both kinds of failure.
                success = false;
            }

            if (!success)
            {
                MessageBox.Show(Resources.ScannerSaveFail, Resources.Error, MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK);
            }

            return success;
        }
        #endregion Private Command Methods

        /// <summary>
        /// Runs the query for scanners with a loading dialog.
        /// </summary>
        /// <returns></returns>
        private async Task<bool> LoadingQueryScannersAsync()
        {
            // QueryScannersAsync() is called here, so its task is already running when it is
            // handed to the loading dialog. The query's own result is returned.
            bool success = await LoadingViewModel.Instance.Execute(this.QueryScannersAsync(), Resources.Querying);
            return success;
        }

        /// <summary>
        /// Queries for connected scanners and populates this viewmodel with the results.
        /// </summary>
        /// <returns></returns>
        private async Task<bool> QueryScannersAsync()
        {
            bool success = false;
            try
            {
                // The service clears the stored scanners before it returns the merged list.
                // IsDirty is not changed here.
                Scanners.Reset(await _clientScannerService.ResetAndGetAvailableScanners());
                success = true;
            }
            catch (Exception)
            {
                MessageBox.Show(Resources.ScannerQueryFail, Resources.Error, MessageBoxButton.OK, MessageBoxImage.Error);
                success = false;
            }
            

            return success;
        }

        /// <summary>
        /// Tests all scanners provided and updates this modul accordingly.
        /// </summary>
        /// <param name="scanners"></param>
        /// <returns></returns>
        private async Task<bool> TestScanners(IEnumerable<ClientScanner> scanners)
        {
            bool success = true;

            // Every scanner is tested, and each test may prompt the user. The &= operator always
            // evaluates its right side, so a failure does not stop the loop. For example, results
            // true, false, true give false.
            foreach (var scanner in scanners)
            {
                success &= await TestScanner(scanner);
            }

            return success;
        }

        /// <summary>
        /// Tests the provided scanner and update this module accordingly.
        /// </summary>
        /// <param name="scanner"></param>
        /// <returns></returns>
        private async Task<bool> TestScanner(ClientScanner scanner)
        {
            var success = false;
            // Repository scanners cannot be tested. The user is told so, and the result stays
            // false.
            if (scanner.ScannerType == ScannerType.RepositoryScan)
            {
                MessageBox.Show(Resources.TestRepositoryScanner, Resources.Error, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            else
            {
                // The scanner type name is looked up as a resource whose key is the enum member's
                // name, so each type shown here needs a matching resource string.
                var preTestPrompt = new System.Text.StringBuilder(string.Format(Resources.TestPromptDefault, Resources.ResourceManager.GetString(scanner.ScannerType.ToString()), scanner.FriendlyName));
                // Only Twain and Wia scanners get an extra details section. Any other type shows
                // just the default prompt.
                switch (scanner.ScannerType)
                {
                    case ScannerType.Twain:
                        {
                            var twainInfo = await _scannerInfoFactory.CreateTwainInfo(scanner);
                            preTestPrompt.Append("\n\n" + string.Format(Resources.TestPromptTwain, twainInfo.Manufacturer, twainInfo.ProductName, twainInfo.ProductFamily, twainInfo.TwainVersion, twainInfo.Protocol));
                            break;
                        }
                    case ScannerType.Wia:
                        {
                            var wiaInfo = await _scannerInfoFactory.CreateWiaInfo(scanner);
                            preTestPrompt.Append("\n\n" + string.Format(Resources.TestPromptWia, wiaInfo.Manufacturer, wiaInfo.Description, wiaInfo.DriverVersion, wiaInfo.WiaVersion));
                            break;
                        }
                }

                // If the user answers No, no test runs and the result stays false.
                var doTest = MessageBox.Show(preTestPrompt.ToString(), Resources.TestScanner, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes;
                if (doTest)
                {
                    try
                    {
                        // The tester runs behind the loading dialog, and the result box reports
                        // pass or fail. An exception from the test itself is caught below and
                        // counts as a failure.
                        success = await LoadingViewModel.Instance.Execute(_scannerTester.TestScanner(scanner), Resources.TestingScanner);
                        MessageBox.Show(
                            string.Format(Resources.TestScannerResult, Resources.ResourceManager.GetString(scanner.ScannerType.ToString()), scanner.FriendlyName, success ? Resources.TestPassed : Resources.TestFailed),
                            Resources.TestScannerResultHeader,
                            MessageBoxButton.OK,
                            MessageBoxImage.Information);
                    }
                    catch (Exception)
                    {
                        success = false;
                        MessageBox.Show(Resources.TestScannerFail, Resources.Error, MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                }
            }

            return success;
        }

        /// <summary>
        /// Updates This viewmodel at if it should close.
        /// </summary>
        /// <returns></returns>
        public async Task UpdateIsClosableAsync()
        {
            // A clean list can always close. Only a dirty list asks the user what to do.
            if (Scanners.IsDirty)
            {
                var dirtyAction = MessageBox.Show(Resources.MainWindowExitDirty, Resources.Save, MessageBoxButton.YesNoCancel, MessageBoxImage.Question);
                switch (dirtyAction)
                {
                    case MessageBoxResult.Yes:
                        // Yes: the window may close only if the save succeeded. After a failed
                        // save, IsDirty stays set and the window stays open.
                        this.IsClosable = await this.SaveScannersAsync();
                        break;

                    // No: unsaved changes are discarded by allowing the close.
                    case MessageBoxResult.No:
                        this.IsClosable = true;
                        break;

                    // Cancel keeps the window open with the edits still pending.
                    case MessageBoxResult.Cancel:
                        this.IsClosable = false;
                        break;
                }
            }
            else
            {
                this.IsClosable = true;
            }
        }
    }
}
