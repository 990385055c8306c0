/*
 * Code-behind for a user control whose constructor only loads its XAML-defined content.
 */
using System.Windows;
using System.Windows.Controls;

namespace Custom_Controls.ScanningServer.Views.ProfileSettings
{
    public partial class DPIConfigurationView : UserControl
    {

        public DPIConfigurationView()
        {
            InitializeComponent();
        }
    }
}
