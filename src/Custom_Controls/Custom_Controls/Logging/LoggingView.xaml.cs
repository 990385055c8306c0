/*
 * Code-behind for the logging list. When the selection changes, it hands the option that lost
 * selection to the view model.
 */
using System.Windows;
using System.Windows.Controls;
using Beldemex.Library.Logging;

namespace Custom_Controls.Logging
{
	/// <summary>
	/// Interaction logic for LoggingView.xaml
	/// </summary>
	public partial class LoggingView : UserControl
	{
		public LoggingView()
		{
			InitializeComponent();
		}

		private async void lvLogs_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			// Skips the call when there is no view model, or when nothing was deselected, such as
			// on the first selection.
			if (this.DataContext != null && e.RemovedItems.Count > 0)
			{
				await ((LoggingViewModel)this.DataContext).SelectionChangedAsync((LogOptions)e.RemovedItems[0]);
			}
		}
	}
}
