/*
 * Backs the settings page. An async factory loads the printer list and the general options, then
 * matches the saved default printer name to a printer in the list. It exposes one command that
 * saves the options and another that queries every printer. The querier's CurrentPrinterUpdated
 * events become a status string while the query runs, and QueryPrinters replaces that string with
 * a final success or failure text. The event handler is attached in the constructor and detached
 * in the finalizer.
 */
using Client_Control_Panel.Models;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using Beldemex.Library.Commands;
using Beldemex.Library.RegistryAccess;
using Beldemex.Library.WPF.Properties;

namespace Client_Control_Panel.ViewModels
{
    public class SettingsViewModel : Beldemex.Library.SimplifyViewModel, Beldemex.Library.IConfirmClose
    {
        private readonly GeneralOptions options = new GeneralOptions();
        public GeneralOptions Options
        {
            get => options;
        }

        private readonly PrinterOptionsCollection printerOptionsCollection = new PrinterOptionsCollection();
        public PrinterOptionsCollection PrinterOptionsCollection
        {
            get => printerOptionsCollection;
        }

        private PrinterOptions defaultPrinter;
        public PrinterOptions DefaultPrinter
        {
            get => defaultPrinter;
            set
            {
                // Null is ignored, so both the field and Options.DefaultPrinter keep their
                // previous values. When the saved name matches no printer, DefaultPrinter stays
                // null.
                if (value != null)
                {
                    defaultPrinter = value;
                    // The options store only the printer's name, not the printer object.
                    Options.DefaultPrinter = defaultPrinter.Name;
                    OnPropertyChanged(nameof(DefaultPrinter));
                }
            }
        }

        private readonly PrinterQuerier printerQuerier = new PrinterQuerier();
        public PrinterQuerier PrinterQuerier
        {
            get => printerQuerier;
        }

        private string printerQuerierStatus;
        public string PrinterQuerierStatus
        {
            get => printerQuerierStatus;
            set
            {
                printerQuerierStatus = value;
                OnPropertyChanged(nameof(PrinterQuerierStatus));
            }
        }

        private bool isClosable;
        public bool IsClosable
        {
            get => isClosable;
            set
            {
                isClosable = value;
                OnPropertyChanged(nameof(IsClosable));
            }
        }

        /// <summary>
        /// Private, so instances come only from CreateAsync, which returns them after loading has
        /// finished.
        /// </summary>
        private SettingsViewModel()
        {
            PrinterQuerier.CurrentPrinterUpdated += PrinterQuerier_CurrentPrinterUpdated;
        }

        ~SettingsViewModel()
        {
            PrinterQuerier.CurrentPrinterUpdated -= PrinterQuerier_CurrentPrinterUpdated;
        }

        public static async Task<SettingsViewModel> CreateAsync()
        {
            var ret = new SettingsViewModel();
            await ret.InitializeAsync();
            return ret;
        }

        private void PrinterQuerier_CurrentPrinterUpdated(string currentPrinterName)
        {
            // Fills the status format with the name of the printer about to be queried.
            PrinterQuerierStatus = string.Format(Properties.Resources.PrinterQueryDisplayPrinter, currentPrinterName);
        }

        IAsyncCommand applySettingsCommand;
        public IAsyncCommand ApplySettingsCommand
        {
            get
            {
                // Created lazily on the first get and then reused.
                return applySettingsCommand ??
                    (applySettingsCommand = new ExecuteConsoleCommandAsync<bool>(
                        () => Options.SaveOptionsAsync()));
            }
        }

        ExecuteConsoleCommandAsync<bool> queryPrintersCommand;
        public ExecuteConsoleCommandAsync<bool> QueryPrintersCommand
        {
            get
            {
                return queryPrintersCommand ??
                    (queryPrintersCommand = new ExecuteConsoleCommandAsync<bool>(
                        () => QueryPrinters(PrinterOptionsCollection)));
            }
        }

        public async Task InitializeAsync()
        {
            // Both the printers and the options must be loaded before InitializeDefaultPrinter,
            // because it matches the saved name against the loaded list.
            await PrinterOptionsCollection.ReadOptionsAsync();
            await Options.ReadOptionsAsync();
            InitializeDefaultPrinter();
        }

        public async Task<bool> QueryPrinters(PrinterOptionsCollection printers)
        {
            // Status updates arrive through the event while this runs, and the assignments below
            // overwrite the last of them with the overall outcome.
            bool result = await PrinterQuerier.RunQuery(printers);

            if (result)
            {
                PrinterQuerierStatus = Properties.Resources.PrinterQuerySuccess;
            }
            else
            {
                PrinterQuerierStatus = Properties.Resources.PrinterQueryFail;
            }

            return result;
        }

        private void InitializeDefaultPrinter()
        {
            // Name matching is exact and picks the first match. No match gives null, which the
            // setter ignores.
            DefaultPrinter = PrinterOptionsCollection.Printers.FirstOrDefault(x => x.Name == Options.DefaultPrinter);
            // Cleared after the default-printer write, so loading alone does not count as an
            // unsaved change when UpdateIsClosableAsync checks IsDirty.
            Options.IsDirty = false;
        }

        public async Task UpdateIsClosableAsync()
        {
            // Only the general options are checked here; the printer list on this page is neither
            // checked nor saved.
            if (Options.IsDirty)
            {
                switch (MessageBox.Show(Resources.MainWindowExitDirty, Resources.MainWindowMessageBoxSave, MessageBoxButton.YesNoCancel, MessageBoxImage.Question))
                {
                    case MessageBoxResult.Yes:
                        // IsClosable is set to true once the save has finished, without looking at
                        // its returned value.
                        await Options.SaveOptionsAsync();
                        IsClosable = true;
                        break;
                    case MessageBoxResult.No:
                        IsClosable = true;
                        break;
                    case MessageBoxResult.Cancel:
                        IsClosable = false;
                        break;
                    // Any other result leaves IsClosable unchanged.
                    default:
                        break;
                }
            }
            else
            {
                IsClosable = true;
            }
        }
    }
}
