/*
 * Binds the window to a main view model, restores the saved placement when the window source is
 * initialized, and writes the placement back to settings on closing. A close is held back while
 * the selected view model, if it supports close confirmation, reports it isn't closable: it is
 * asked to refresh that state, and the window retries closing afterwards.
 */
using System;
using System.ComponentModel;
using System.Windows;
using ScanningClient.Properties;
using ScanningClient.ViewModels;
using Beldemex.Library;

namespace ScanningClient
{
    public partial class MainWindow
    {
        private readonly MainViewModel _mainViewModel = new MainViewModel();

        public MainWindow()
        {
            InitializeComponent();

            DataContext = _mainViewModel;
        }

        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);

            this.SetPlacement(Settings.Default.MainWindowPlacement);
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            if (_mainViewModel.SelectedViewModel is IConfirmClose)
            {
                IConfirmClose closingViewModel = _mainViewModel.SelectedViewModel as IConfirmClose;

                if (!closingViewModel.IsClosable)
                {
                    closingViewModel.UpdateIsClosableAsync().ContinueWith(action =>
                    {
                        if (closingViewModel.IsClosable)
                        {
                            Dispatcher.Invoke(() => Close());
                        }
                    });
                    // The current close is cancelled either way, and a later Close call re-enters
                    // this method and goes through once IsClosable is true.
                    e.Cancel = true;
                    return;
                }
            }
            Settings.Default.MainWindowPlacement = this.GetPlacement();
            Settings.Default.Save();
        }
    }
}
