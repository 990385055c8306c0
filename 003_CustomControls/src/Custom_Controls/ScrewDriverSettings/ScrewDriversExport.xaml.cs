using System.Windows.Controls;
using Common.Class;
using Common.Interface;
using DataController.Interface;
using Custom_Controls.Global.KeyControl;
using Windows.Policies;
using Beldemex.Common;
using Common.CustomControlEventArgs;

namespace Custom_Controls.ScrewDriverSettings
{
    /// <summary>
    /// Interaction logic for ScrewDriversExport.xaml
    /// </summary>
    public partial class ScrewDriversExport : UserControl
    {
        /// <summary>
        /// InitializeComponent builds the control tree from the XAML; named elements stay null
        /// until this call, so nothing may touch them before it.
        /// </summary>
        public ScrewDriversExport()
        {
            InitializeComponent();
        }
    }
}
