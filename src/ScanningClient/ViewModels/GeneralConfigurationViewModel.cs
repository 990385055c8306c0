/*
 * Backs the general settings page, where the blank margin is either one of the Margin enum values
 * applied to all four sides or a custom mix. Choosing a Margin through UpdateMarginsCommand writes
 * that value divided by 100 to every side. After each successful load or save, IsCustomBlankMargin
 * is recomputed from the stored margins, so it reflects what the settings source holds.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Beldemex.Library.Commands;
using Beldemex.Library.DataAccess;
using Beldemex.Library.RegistryAccess.Scanning;

namespace ScanningClient.ViewModels {
	public class GeneralConfigurationViewModel : ConfigurationViewModelBase {
		private bool _isCustomBlankMargin;
		private ICommand _updateMarginsCommand;

		public bool IsCustomBlankMargin {
			get {
				return _isCustomBlankMargin;
			}
			set {
				_isCustomBlankMargin = value;
				OnPropertyChanged("IsCustomBlankMargin");
			}
		}

		public GeneralConfigurationViewModel(IDataProvider<ScanningClientSettings> settingsService) : base(settingsService) {
		}

		public ICommand UpdateMarginsCommand {
			get {
				if (_updateMarginsCommand == null) {
					_updateMarginsCommand = new ExecuteTemplatedConsoleCommand<Margin>((newValue) => UpdateMargins(newValue));
				}
				return _updateMarginsCommand;
			}
		}

		protected override async Task<bool> LoadAsync() {
			bool success;
			if (success = await base.LoadAsync()) {
				UpdateIsCustomBlankMargin();
			}
			return success;
		}

		protected override async Task<bool> SaveAsync() {
			bool success;
			if (success = await base.SaveAsync()) {
				UpdateIsCustomBlankMargin();
			}
			return success;
		}

		private void UpdateMargins(Margin newValue) {
			// A Margin member whose value is 25 gives 0.25 on every side.
			Settings.BlankMarginLeft = (int)newValue / 100.0;
			Settings.BlankMarginRight = (int)newValue / 100.0;
			Settings.BlankMarginTop = (int)newValue / 100.0;
			Settings.BlankMarginBottom = (int)newValue / 100.0;
		}

		private void UpdateIsCustomBlankMargin() {
			double[] margins = { Settings.BlankMarginLeft, Settings.BlankMarginRight, Settings.BlankMarginTop, Settings.BlankMarginBottom };
			IsCustomBlankMargin = !AllMarginsMatchAnEnumValue(margins);
		}

		// If left/right/top/bottom all equal one of the predetermined Margin enum options
		private bool AllMarginsMatchAnEnumValue(double[] margins) {
			// A margin set counts as standard only when one single enum value, divided by 100,
			// equals all four sides. For example, 0.25 on every side matches a member of 25, but
			// 0.25 with one side at 0.5 matches none.
			return Enum.GetValues(typeof(Margin)).Cast<int>().Any(v =>
				margins.All(m => m * 100 == v)
			);
		}
	}
}
