/*
 * Code-behind for a user control with no logic of its own; its constructor only loads the
 * control's markup via InitializeComponent.
 */
using System.Windows.Controls;

namespace Custom_Controls.ScrewDriverSettings
{
    /// <summary>
    /// Interaction logic for ScrewDriversEndpointGeneral.xaml
    /// </summary>
    public partial class ScrewDriversEndpointGeneral : UserControl
    {
        public ScrewDriversEndpointGeneral()
        {
            InitializeComponent();
        }
    }
}
