/*
 * Bindable preset: a display name, a list of log option names, and Mode and Visible flags. Each
 * setter raises PropertyChanged with the property name.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Beldemex.Library;

namespace Custom_Controls.Logging.LoggingModels
{
	public class Preset: INotifyPropertyChanged
	{
		private string name;
		public string Name
		{
			get { return this.name; }
			set
			{
				name = value;
				OnPropertyChanged("Name");
			}
		}

		private bool mode;
		public bool Mode
		{
			get { return this.mode; }
			set
			{
				mode = value;
				OnPropertyChanged("Mode");
			}
		}

		private bool visible;
		public bool Visible
		{
			get { return this.visible; }
			set
			{
				visible = value;
				OnPropertyChanged("Visible");
			}
		}

		/// <summary>
		/// Holds names of log options, not the options themselves. LoggingConfigurationModel
		/// matches them by Name, and names with no match are ignored.
		/// </summary>
		private ObservableCollectionEx<string> options;
		public ObservableCollectionEx<string> Options
		{
			get { return this.options; }
			set
			{
				options = value;
				OnPropertyChanged("Options");
			}
		}

		public event PropertyChangedEventHandler PropertyChanged;
		public void OnPropertyChanged([CallerMemberName]string propertyName = "")
		{
			PropertyChangedEventHandler handler = PropertyChanged;
			if (handler != null)
			{
				handler(this, new PropertyChangedEventArgs(propertyName));
			}
		}
	}
}
