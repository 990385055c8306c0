using System.Windows.Controls;

namespace Custom_Controls.Logging
{
	/// <summary>
	/// Interaction logic for SetDefaultsView.xaml
	/// </summary>
	public partial class SetDefaultsView : UserControl
	{
		/// <summary>
		/// Behaviour is defined in the XAML; the code-behind only loads it.
		/// </summary>
		public SetDefaultsView()
		{
			InitializeComponent();
		}
	}
}
