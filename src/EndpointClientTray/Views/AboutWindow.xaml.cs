using Custom_Controls.About;
using EndpointClientTray.Utilities;
using System.ComponentModel;
using System.Windows;

namespace EndpointClientTray.Views
{
    /// <summary>
    /// Interaction logic for AboutWindow.xaml
    /// </summary>
    public partial class AboutWindow
    {
        public AboutWindow(RegistryTCPSettings registryTCPSettings)
        {
            InitializeComponent();

            BeldemexHyperLinksViewModel = new BeldemexHyperLinksViewModel();
            // The version is read from the Scanning Client key only in Scanning mode. Endpoint and
            // Both read the Endpoint Client key.
            string regKey = @"Software\Beldemex\ScrewDrivers\Endpoint Client";
            if(registryTCPSettings.ProgramMode == RegistryTCPSettings.eProgramMode.Scanning)
            {
                regKey = @"Software\Beldemex\ScrewDrivers\Scanning Client";
            }
            VersionViewModel = new VersionViewModel(regKey, "Version");
            // Bindings in the XAML resolve against this window's own properties, which are set
            // by now.
            DataContext = this;

            ProgramMode.Text = "ScrewDrivers ";
            if(registryTCPSettings.ProgramMode == RegistryTCPSettings.eProgramMode.Both)
            {
                ProgramMode.Text += "Endpoint and Scanning";
            }
            else
            {
                // Other modes show the enum name, e.g. "ScrewDrivers Endpoint".
                ProgramMode.Text += registryTCPSettings.ProgramMode.ToString();
            }
        }

        /// <summary>
        /// The same instance created in App.OnStartup is shown again each time, and a closed WPF
        /// window cannot be reopened.
        /// </summary>
        public void Window_Closing(object sender, CancelEventArgs e)
        {
            // Cancel the actual close and just hide the window instead
            e.Cancel = true;

            Hide();
        }

        public BeldemexHyperLinksViewModel BeldemexHyperLinksViewModel { get; set; }

        public VersionViewModel VersionViewModel { get; set; }
    }
}
