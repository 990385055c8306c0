/*
 * Holds the state of the about screen: version details, a link-opening helper and a list of screw
 * driver files from an injected data source. The constructor builds the child view models, wraps
 * the default view of Files in a sort handler, then starts loading without waiting for it.
 * LoadAsync passes the source's result to Files.Reset, and on any exception shows an error box and
 * reports false. UpdateSortCommand hands a property name to the sort handler, which acts on the
 * same view the bindings use.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;

using Microsoft.Win32;

using Beldemex.Library;
using Beldemex.Library.Commands;
using Beldemex.Library.DataAccess;
using Beldemex.Library.ScrewDriverFiles;
using Beldemex.Library.WPF.Properties;

namespace Custom_Controls.About
{
	public class AboutViewModel : SimplifyViewModel
	{
		private readonly CollectionSortHandler _sorter;
		private readonly IDataSource<IEnumerable<ScrewDriverFile>> _fileSource;
		private VersionViewModel _versionViewModel;
		private BeldemexHyperLinksViewModel _beldemexHyperLinksViewModel;
		private IAsyncCommand _loadCommandAsync;
		private ExecuteTemplatedConsoleCommand<string> _updateSortCommand;
		public VersionViewModel VersionViewModel
		{
			get { return _versionViewModel; }
			set
			{
				_versionViewModel = value;
				OnPropertyChanged(nameof(VersionViewModel));
			}
		}

		public BeldemexHyperLinksViewModel BeldemexHyperLinksViewModel
		{
			get { return _beldemexHyperLinksViewModel; }
			set
			{
				_beldemexHyperLinksViewModel = value;
				OnPropertyChanged(nameof(BeldemexHyperLinksViewModel));
			}
		}

		private readonly ObservableCollectionEx<ScrewDriverFile> _files = new ObservableCollectionEx<ScrewDriverFile>();
		public ObservableCollectionEx<ScrewDriverFile> Files { get { return _files; } }
		/// <summary>
		/// GetDefaultView returns the same view object for the same collection on every call, so
		/// the sorter created in the constructor and any binding to FilesView share one sort order.
		/// </summary>
		public ICollectionView FilesView { get { return CollectionViewSource.GetDefaultView(Files); } }
		/// <summary>
		/// Uses "Version" as the registry value name when the caller gives only the key.
		/// </summary>
		public AboutViewModel(IDataSource<IEnumerable<ScrewDriverFile>> fileSource, string versionKey)
			: this(fileSource, versionKey, "Version")
		{
		}

		public AboutViewModel(IDataSource<IEnumerable<ScrewDriverFile>> fileSource, string versionKey, string versionValue)
		{
			VersionViewModel = new VersionViewModel(versionKey, versionValue);
			BeldemexHyperLinksViewModel = new BeldemexHyperLinksViewModel();
			// _fileSource must be set before the load starts below, because LoadAsync reads it.
			_fileSource = fileSource;
			_sorter = new CollectionSortHandler(FilesView);
			// The task is not awaited, so the constructor returns while Files is still empty and
			// the files appear once the load completes.
			LoadCommandAsync.ExecuteAsync(null);
		}

		public IAsyncCommand LoadCommandAsync { get { return _loadCommandAsync ?? (_loadCommandAsync = new ExecuteConsoleCommandAsync<bool>(LoadAsync)); } }
		public ExecuteTemplatedConsoleCommand<string> UpdateSortCommand { get { return _updateSortCommand ?? (_updateSortCommand = new ExecuteTemplatedConsoleCommand<string>(property => _sorter.UpdateSort(property))); } }

		private async Task<bool> LoadAsync()
		{
			bool success = false;

			try
			{
				Files.Reset(await _fileSource.Load());
				// success becomes true only if both the load and the reset finish without
				// throwing.
				success = true;
			}
			catch
			{
				// Every exception from the load or the reset ends here and is not rethrown, so the
				// command's result is false.
				MessageBox.Show(Resources.FilesLoadFail, Resources.Error, MessageBoxButton.OK, MessageBoxImage.Hand);
			}

			return success;
		}
	}
}
