using System.Windows.Controls;

namespace Custom_Controls.ScrewDriverSettings
{
    /// <summary>
    /// Interaction logic for PrinterExport.xaml
    /// </summary>
    public partial class PrinterExport : UserControl
    {
        /// <summary>
        /// InitializeComponent builds the control tree from the XAML; named elements stay null
        /// until it has run, so it must come first.
        /// </summary>
        public PrinterExport()
        {
            InitializeComponent();
        }
    }
}
