using System.Windows.Controls;
using Common.Class;
using Common.Interface;
using DataController.Interface;
using Custom_Controls.Global.KeyControl;
using Windows.Policies;
using Common.CustomControlEventArgs;

namespace Custom_Controls.ScrewDriverSettings
{
    /// <summary>
    /// Interaction logic for PrinterAction.xaml
    /// </summary>
    public partial class PrinterAction : UserControl
    {
        /// <summary>
        /// InitializeComponent must run before any named element from the XAML is touched, since
        /// those fields stay null until then.
        /// </summary>
        public PrinterAction()
        {
            InitializeComponent();
        }
    }
}
