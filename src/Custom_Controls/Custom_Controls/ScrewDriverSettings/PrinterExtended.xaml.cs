using System.Windows.Controls;

namespace Custom_Controls.ScrewDriverSettings
{
    /// <summary>
    /// Interaction logic for PrinterExtended.xaml
    /// </summary>
    public partial class PrinterExtended : UserControl
    {
        /// <summary>
        /// InitializeComponent must run first, because named elements defined in the XAML stay null
        /// until it has built them.
        /// </summary>
        public PrinterExtended()
        {
            InitializeComponent();
        }
    }
}
