/*
 * Code-behind for a user control with no logic of its own; its constructor only loads the
 * control's markup via InitializeComponent.
 */
using System.Windows.Controls;

namespace Custom_Controls.ScrewDriverSettings.General.Common
{
    /// <summary>
    /// Interaction logic for CommonPrinterCreation.xaml
    /// </summary>
    public partial class CommonPrinterCreation : UserControl
    {
        public CommonPrinterCreation()
        {
            InitializeComponent();
        }
    }
}
