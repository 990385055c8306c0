/*
 * View model for a dialog that edits the default log settings of a LogOptionsCollection.
 * LogDefaults is the collection's own object, so edits change it directly. Apply saves those
 * defaults, has the collection read its options again, then closes. Cancel closes without saving,
 * though any edits already made stay on the shared object. Browse picks the default log folder.
 * Each command is created on first access and cached.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Beldemex.Library;
using Beldemex.Library.Commands;
using Beldemex.Library.Logging;

namespace Custom_Controls.Logging
{
	public class SetDefaultsViewModel: SimplifyViewModel
	{
		private LogOptionsCollection logOptions;

		private LogAdvancedOptions logDefaults;
		public LogAdvancedOptions LogDefaults
		{
			get { return this.logDefaults; }
			set
			{
				this.logDefaults = value;
				OnPropertyChanged("LogDefaults");
			}
		}

		#region Commands
		private ICommand m_CancelCommand;
		private IAsyncCommand m_ApplyDefaultsCommand;
		private ICommand m_BrowseCommand;

		public ICommand CancelCommand
		{
			get
			{
				if (m_CancelCommand == null)
				{
					m_CancelCommand = new ExecuteConsoleCommand((args) => { this.CloseAction(); });
				}
				return m_CancelCommand;
			}
		}

		public IAsyncCommand ApplyDefaultsCommand
		{
			get
			{
				if (m_ApplyDefaultsCommand == null)
				{
					m_ApplyDefaultsCommand = new ExecuteConsoleCommandAsync<bool>(() => ApplyDefaultsAsync());
				}
				return m_ApplyDefaultsCommand;
			}
		}

		public ICommand BrowseCommand
		{
			get
			{
				if (m_BrowseCommand == null)
				{
					m_BrowseCommand = new ExecuteConsoleCommand((args) => { BrowseFolders(); });
				}
				return m_BrowseCommand;
			}
		}
		#endregion

		public SetDefaultsViewModel(LogOptionsCollection logOptions)
		{
			this.logOptions = logOptions;
			LogDefaults = logOptions.LogDefaults;
		}

		/// <summary>
		/// The options are read again and the dialog closes even if the save failed. The returned
		/// value reports only the save result.
		/// </summary>
		private async Task<bool> ApplyDefaultsAsync()
		{
			bool success = await LogDefaults.SaveOptionsAsync();

			await logOptions.ReadOptionsAsync();

			this.CloseAction();
			return success;
		}

		private void BrowseFolders()
		{
			string selectedPath = FileUtility.BrowseFolders(LogDefaults.DefaultLogDirectory, "Select Default Log Directory");
			// The directory is written only when the chosen path differs from the current one.
			if (selectedPath != LogDefaults.DefaultLogDirectory)
			{
				LogDefaults.DefaultLogDirectory = selectedPath;
			}
		}
	}
}
