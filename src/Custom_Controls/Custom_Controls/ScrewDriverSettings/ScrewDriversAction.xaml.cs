/*
 * Code-behind for a user control whose constructor only calls InitializeComponent to build the
 * markup-defined layout; no other behaviour here.
 */
using System.Windows.Controls;

namespace Custom_Controls.ScrewDriverSettings
{
    /// <summary>
    /// Interaction logic for ScrewDriversAction.xaml
    /// </summary>
    public partial class ScrewDriversAction : UserControl
    {
        public ScrewDriversAction()
        {
            InitializeComponent();
        }
    }
}
