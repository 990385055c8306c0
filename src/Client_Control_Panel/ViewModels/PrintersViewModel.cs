/*
 * Backs the printers page. An async factory builds the view model, loads the printer list and
 * selects the first printer. The apply command and the Yes choice in the close prompt both save
 * through SavePrinters, which first rewrites each printer's Priority from its position in the
 * list. A caller reads IsClosable after awaiting UpdateIsClosableAsync.
 */
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using Beldemex.Library.Commands;
using Beldemex.Library.RegistryAccess;
using Beldemex.Library.WPF.Properties;

namespace Client_Control_Panel.ViewModels
{
    public class PrintersViewModel : Beldemex.Library.SimplifyViewModel, Beldemex.Library.IConfirmClose
    {
        private PrinterOptions selectedPrinterOption;

        private bool isClosable;
        private PrinterOptionsCollection printerOptionsCollection = new PrinterOptionsCollection();

        public PrinterOptionsCollection PrinterOptionsCollection
        {
            get
            {
                return printerOptionsCollection;
            }
            set
            {
                printerOptionsCollection = value;
                OnPropertyChanged(nameof(PrinterOptionsCollection));
            }
        }

        public PrinterOptions SelectedPrinterOption
        {
            get => selectedPrinterOption;
            set
            {
                selectedPrinterOption = value;
                OnPropertyChanged(nameof(SelectedPrinterOption));
            }
        }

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
        /// Private, so instances come only from CreateAsync, which returns them only after the
        /// printer options have loaded.
        /// </summary>
        private PrintersViewModel()
        {
        }

        public static async Task<PrintersViewModel> CreateAsync()
        {
            var ret = new PrintersViewModel();
            await ret.InitializeAsync();
            return ret;
        }

        /// <summary>
        /// Created lazily on the first get and then reused, so bindings always see the same
        /// command.
        /// </summary>
        IAsyncCommand applyLocalPrintersCommand;
        public IAsyncCommand ApplyLocalPrintersCommand
        {
            get
            {
                return applyLocalPrintersCommand ??
                    (applyLocalPrintersCommand = new ExecuteConsoleCommandAsync<bool>(
                        () => SavePrinters()));
            }
        }

        public async Task InitializeAsync()
        {
            await PrinterOptionsCollection.ReadOptionsAsync();
            // When the list is empty this gives null, which leaves nothing selected.
            SelectedPrinterOption = PrinterOptionsCollection.Printers.FirstOrDefault();
        }

        private async Task<bool> SavePrinters()
        {
            // Make sure the priority is updated based on order in the list
            for (int x = 0; x < PrinterOptionsCollection.Printers.Count; x++)
            {
                // Priority equals the list index. For example, moving C to the top of A, B, C
                // gives C=0, A=1 and B=2.
                PrinterOptions printer = PrinterOptionsCollection.Printers.ElementAt(x);
                printer.Priority = x;
            }

            bool result = await PrinterOptionsCollection.SaveOptionsAsync();

            return result;
        }

        public async Task UpdateIsClosableAsync()
        {
            // The prompt appears only when at least one printer reports IsDirty; otherwise the
            // page closes straight away.
            if (PrinterOptionsCollection.Printers.Any(x => x.IsDirty))
            {
                switch (MessageBox.Show(Resources.MainWindowExitDirty, Resources.MainWindowMessageBoxSave, MessageBoxButton.YesNoCancel, MessageBoxImage.Question))
                {
                    case MessageBoxResult.Yes:
                        // Saves through SavePrinters, so a reordered list keeps its new order.
                        // A failed save keeps the page open with its changes.
                        IsClosable = await SavePrinters();
                        break;
                    case MessageBoxResult.No:
                        IsClosable = true;
                        break;
                    case MessageBoxResult.Cancel:
                        IsClosable = false;
                        break;
                    // Any other result leaves IsClosable at its previous value.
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
