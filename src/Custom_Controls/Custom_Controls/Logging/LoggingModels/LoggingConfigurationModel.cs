/*
 * Holds the state of a logging settings screen: the log options, the presets that group options by
 * name, and a universal on/off flag. The constructor derives each preset's Mode and Visible and
 * the universal flag from the current option states. The public Enable and Disable methods apply a
 * user change. When universal logging is off, turning on a preset or option first asks the user
 * with a Yes/No dialog. Preset Mode is only a marker; RefreshPresetsAsync turns on the options of
 * every preset whose Mode is true.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using Beldemex.Library;
using Beldemex.Library.Logging;
using Properties = Beldemex.Library.WPF.Properties;

namespace Custom_Controls.Logging.LoggingModels
{
	public class LoggingConfigurationModel: INotifyPropertyChanged
	{
		private bool universalLogging;
		public bool UniversalLogging
		{
			get { return this.universalLogging; }
			set
			{
				this.universalLogging = value;
				OnPropertyChanged("UniversalLogging");
			}
		}

		private ObservableCollection<LogOptions> logs = new ObservableCollection<LogOptions>();
		public ObservableCollection<LogOptions> Logs
		{
			get { return this.logs; }
			set
			{
				logs = value;
				OnPropertyChanged("Logs");
			}
		}

		private ObservableCollectionEx<Preset> presets = new ObservableCollectionEx<Preset>();
		public ObservableCollectionEx<Preset> Presets
		{
			get { return this.presets; }
			set
			{
				presets = value;
				OnPropertyChanged("Presets");
			}
		}

		public LoggingConfigurationModel(ObservableCollection<LogOptions> logs, IEnumerable<Preset> presets)
		{
			// Logs must be assigned before SetUpPresets, because that method looks each option
			// name up in Logs; presets are appended into the existing collection rather than
			// replacing it.
			Logs = logs;
			Presets.AddRange(presets);

			SetUpPresets();
			SetUpUniversalLogging();
		}

		public void EnableUniversalLogging()
		{
			// Only a No answer changes anything here: it clears the flag, while Yes leaves
			// UniversalLogging as it already stands.
			if (!UniversalLoggingWarning())
				UniversalLogging = false;
		}

		public async Task<bool> DisableUniversalLoggingAsync()
		{
			return await ToggleAllLoggingAsync(false);
		}

		public async Task<bool> EnablePresetAsync(Preset preset)
		{
			bool success = true;

			if (!UniversalLogging)
			{
				//ask if logging toggled
				if (SpecificLoggingWarning())
				{
					UniversalLogging = true;
					preset.Mode = true;
				}
				else
					success &= await ToggleAllLoggingAsync(false);
			}
			else
				preset.Mode = true;

			// Runs on every path, so presets that are still marked on have their options switched
			// on again.
			success &= await RefreshPresetsAsync();
			return success;
		}

		public async Task<bool> DisablePresetAsync(Preset preset)
		{
			bool success = true;

			preset.Mode = false;
			// Turning the preset's options off before the refresh matters: the refresh turns back
			// on any option shared with another preset that is still on.
			success &= await TogglePresetLoggingOptionsAsync(preset, false);
			success &= await RefreshPresetsAsync();
			return success;
		}

		public async Task<bool> EnableLoggingOptionAsync(LogOptions loggingOption)
		{
			bool success = true;

			if (!UniversalLogging)
			{
				//ask if logging toggled
				if (SpecificLoggingWarning())
				{
					UniversalLogging = true;
					success &= await loggingOption.SetModeAsync(true);
				}
				else
					success &= await ToggleAllLoggingAsync(false);
			}
			else
				success &= await loggingOption.SetModeAsync(true);
			return success;
		}

		public async Task<bool> DisableLoggingOptionAsync(LogOptions loggingOption)
		{
			bool success = true;

			success &= await loggingOption.SetModeAsync(false);

			// A preset listing this option is no longer fully on, so its marker is cleared, but
			// its other options are left as they are.
			foreach (Preset preset in Presets.Where(x => x.Options.Contains(loggingOption.Name)))
			{
				preset.Mode = false;
			}
			return success;
		}

		private async Task<bool> ToggleAllLoggingAsync(bool mode)
		{
			bool success = true;

			UniversalLogging = mode;
			foreach (LogOptions log in Logs)
				success &= await log.SetModeAsync(mode);

			foreach (Preset preset in Presets)
				preset.Mode = mode;
			return success;
		}

		private async Task<bool> TogglePresetLoggingOptionsAsync(Preset preset, bool mode)
		{
			bool success = true;

			foreach (string logName in preset.Options)
			{
				LogOptions log = Logs.Where(x => x.Name == logName).FirstOrDefault();

				// Names in a preset that match no loaded option are skipped silently.
				if (log != null)
					success &= await log.SetModeAsync(mode);
			}
			return success;
		}

		private async Task<bool> RefreshPresetsAsync()
		{
			bool success = true;

			foreach (Preset preset in Presets.Where(x => x.Mode))
				success &= await TogglePresetLoggingOptionsAsync(preset, true);
			return success;
		}

		/// <summary>
		/// A preset is on only if every listed option that exists in Logs is on. It is visible if
		/// at least one of its options exists. For example, options {A, B} with A on and B missing
		/// gives Mode true, Visible true. A preset whose options all match nothing stays Mode true
		/// but Visible false.
		/// </summary>
		private void SetUpPresets()
		{
			foreach (Preset preset in Presets)
			{
				bool visible = false;
				bool mode = true;
				foreach (string option in preset.Options)
				{
					LogOptions log = Logs.FirstOrDefault(x => x.Name == option);

					if (log != null)
					{
						visible = true;

						if (!log.Mode)
							mode = false;
					}
				}
				preset.Mode = mode;
				preset.Visible = visible;
			}
		}

		private void SetUpUniversalLogging()
		{
			// Universal logging counts as on if any single option is on.
			UniversalLogging = Logs.FirstOrDefault(x => x.Mode) != null;
		}

		private bool SpecificLoggingWarning()
		{
			MessageBoxResult result = MessageBox.Show(Properties.Resources.DoNotTurnOnLogging + "\n\n" +
				Properties.Resources.LoggingDebugging + "\n\n" +
				Properties.Resources.TurnOnLogging,
				Properties.Resources.Warning,
				MessageBoxButton.YesNo,
				MessageBoxImage.Warning);

			// Yes means the user chose to go ahead and turn logging on.
			if (result == MessageBoxResult.Yes)
				return true;
			else
				return false;
		}

		private bool UniversalLoggingWarning()
		{
			MessageBoxResult result = MessageBox.Show(Properties.Resources.LoggingIsOff + "\n\n" +
					Properties.Resources.LoggingEnable,
				Properties.Resources.Warning,
				MessageBoxButton.YesNo,
				MessageBoxImage.Warning);

			if (result == MessageBoxResult.Yes)
				return true;
			else
				return false;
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
