using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Client_Control_Panel.ViewModels;
using Beldemex.Library;

namespace Client_Control_Panel.Views
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        private MainViewModel mainViewModel;

        public MainWindow()
        {
            InitializeComponent();

            mainViewModel = new MainViewModel();
            this.DataContext = mainViewModel;

            Closing += MainWindow_Closing;
        }

        /// <summary>
        /// Called when [source initialized].
        /// </summary>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        protected override void OnSourceInitialized(EventArgs e)
        {
            // The window handle exists from this point, before the window is first shown, so the
            // saved placement is applied without a visible jump.
            base.OnSourceInitialized(e);

            this.SetPlacement(Properties.Settings.Default.MainWindowPlacement);
        }

        /// <summary>
        /// Handles the Closing event of the MainWindow control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.ComponentModel.CancelEventArgs"/> instance containing the event data.</param>
        private void MainWindow_Closing(object sender, CancelEventArgs e)
        {
            // Check if viewmodel allows closing
            if (mainViewModel.SelectedViewModel is IConfirmClose)
            {
                // If it does not allow closing
                var closingViewModel = mainViewModel.SelectedViewModel as IConfirmClose;
                if (!closingViewModel.IsClosable)
                {
                    // Update IsClosable and check again, possibly attempting to resolve issues
                    closingViewModel.UpdateIsClosableAsync().ContinueWith(a =>
                    {
                        // IsClosable is read again after the update; if it is still false, the
                        // close stays cancelled and nothing more happens.
                        if (closingViewModel.IsClosable)
                        {
                            // The continuation runs off the UI thread, so Close is marshalled
                            // back. This re-enters the handler, which now passes and saves
                            // placement.
                            this.Dispatcher.Invoke(new Action(() => { this.Close(); }));
                        }
                    });
                    // Cancel close after kicking off issue resolution
                    e.Cancel = true;
                    // Skips saving placement, so a cancelled close persists nothing.
                    return;
                }
            }

            //save the window size state
            Properties.Settings.Default.MainWindowPlacement = this.GetPlacement();
            Properties.Settings.Default.Save();
        }
    }
}
