using System.Windows.Controls;

namespace Custom_Controls.RegisterCitrixPlugin
{
	/// <summary>
	/// Interaction logic for RegisterCitrixPluginView.xaml
	/// </summary>
	public partial class RegisterCitrixPluginView : UserControl
	{
		/// <summary>
		/// No logic here; InitializeComponent only loads the markup.
		/// </summary>
		public RegisterCitrixPluginView()
		{
			InitializeComponent();
		}
	}
}
