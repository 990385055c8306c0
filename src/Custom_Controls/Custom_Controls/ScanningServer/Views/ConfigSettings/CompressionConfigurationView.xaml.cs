/*
 * Code-behind for a user control whose constructor only loads the content defined in its XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace Custom_Controls.ScanningServer.Views.ConfigSettings
{
    public partial class CompressionConfigurationView : UserControl
    {

        public CompressionConfigurationView()
        {
            InitializeComponent();
        }
    }
}
