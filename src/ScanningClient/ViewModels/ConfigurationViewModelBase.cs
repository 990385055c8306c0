using System;
using System.Threading.Tasks;
using System.Windows;
using Beldemex.Library;
using Beldemex.Library.Commands;
using Beldemex.Library.DataAccess;
using Beldemex.Library.RegistryAccess.Scanning;

namespace ScanningClient.ViewModels {
	/// <summary>
	/// Base for pages that edit ScanningClientSettings. IsClosable holds the outcome of the
	/// unsaved-changes prompt.
	/// </summary>
	public abstract class ConfigurationViewModelBase : SimplifyViewModel, IConfirmClose {
        private readonly IDataProvider<ScanningClientSettings> _settingsService;
        private ScanningClientSettings _settings;
		private IAsyncCommand _loadCommandAsync;
		private IAsyncCommand _saveSettingsCommandAsync;

		public ScanningClientSettings Settings {
			get { return _settings; }
			set {
				_settings = value;
				OnPropertyChanged("Settings");
			}
		}

		public bool IsClosable { get; set; }

		/// <summary>
		/// The load is started but not awaited, so Settings is assigned only when it finishes.
		/// </summary>
		public ConfigurationViewModelBase(IDataProvider<ScanningClientSettings> settingsService) {
			_settingsService = settingsService;

			//load settings here for derived class constructors
			LoadCommandAsync.ExecuteAsync(null);
		}

		public IAsyncCommand LoadCommandAsync {
			get { return _loadCommandAsync ?? (_loadCommandAsync = new ExecuteConsoleCommandAsync<bool>(() => LoadAsync())); }
		}

		public IAsyncCommand SaveSettingsCommandAsync {
			get { return _saveSettingsCommandAsync ?? (_saveSettingsCommandAsync = new ExecuteConsoleCommandAsync<bool>(() => SaveAsync())); }
		}

		/// <summary>
		/// Load settings from source
		/// </summary>
		/// <returns><c>true</c> if load succeeded, otherwise <c>false</c></returns>
		protected virtual async Task<bool> LoadAsync() {
			bool loadSuccess = true;

			// Any exception from Load counts as failure, and Settings keeps its previous value,
			// which is null on the first load.
			try {
				Settings = await _settingsService.Load();
			}
			catch (Exception) {
				loadSuccess = false;
				MessageBox.Show(Properties.Resources.ConfigurationLoadFail, Properties.Resources.Error, MessageBoxButton.OK, MessageBoxImage.Error);
			}
			return loadSuccess;
		}

		/// <summary>
		/// Save current settings
		/// </summary>
		/// <returns><c>true</c> if save succeeded, otherwise <c>false</c></returns>
		protected virtual async Task<bool> SaveAsync() {
			bool success;
			// Save reports failure through its result, not an exception, and nothing here catches
			// one.
			if (!(success = await _settingsService.Save(Settings))) {
				MessageBox.Show(Properties.Resources.ConfigurationSaveFail, Properties.Resources.Error, MessageBoxButton.OK, MessageBoxImage.Error);
			}
			return success;
		}

		/// <summary>
		/// Sets IsClosable from the Yes/No/Cancel prompt; Cancel, or Yes with a failed save, keeps
		/// the page open. Await this before reading IsClosable.
		/// </summary>
		public async Task UpdateIsClosableAsync() {
			if (Settings != null && Settings.IsDirty) {
				var result = MessageBox.Show(Properties.Resources.MainWindowExitDirty, Properties.Resources.Save, MessageBoxButton.YesNoCancel, MessageBoxImage.Question);

				switch (result) {
				case MessageBoxResult.Yes:
					//save changes
					IsClosable = await SaveAsync();
					break;
				case MessageBoxResult.No:
					IsClosable = true;
					break;
				case MessageBoxResult.Cancel:
					IsClosable = false;
					break;
				}
			}
			else {
				IsClosable = true;
			}
		}
	}
}
