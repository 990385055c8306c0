/*
 * Saves a GridView's column order and widths into two parallel string collections, exposed as
 * dependency properties, and can rebuild the columns from them. SaveColumnOrder rewrites both
 * lists from the current columns whenever the column collection changes (only once IsInitialized
 * is true) or a column's Width changes (only after HookColumnWidthsChangedEvents). SetColumnOrder
 * reads the saved lists through ReadColumnOrder and re-adds the columns in saved order with saved
 * widths. It detaches the collection handler while it clears and refills, so the rebuild does not
 * overwrite the saved lists.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Custom_Controls
{
	public class SaveRestoreGridView : GridView
	{
		public class ColumnInfo
		{
			public string Header { get; set; }
			public double Width { get; set; }
		}

		/// <summary>
		/// Stays null until ReadColumnOrder finds both lists non-null, of equal length and
		/// non-empty; it is not reset to null afterwards.
		/// </summary>
		private List<ColumnInfo> _desiredColumnInfo;
		public bool IsInitialized;

		public static readonly DependencyProperty ColumnWidthsProperty = DependencyProperty.Register(nameof(ColumnWidths), typeof(StringCollection), typeof(SaveRestoreGridView), new PropertyMetadata(null));
		public StringCollection ColumnWidths
		{
			get { return (StringCollection)GetValue(ColumnWidthsProperty); }
			set { SetValue(ColumnWidthsProperty, value); }
		}

		public static readonly DependencyProperty ColumnHeadersProperty = DependencyProperty.Register(nameof(ColumnHeaders), typeof(StringCollection), typeof(SaveRestoreGridView), new PropertyMetadata(null));
		public StringCollection ColumnHeaders
		{
			get { return (StringCollection)GetValue(ColumnHeadersProperty); }
			set { SetValue(ColumnHeadersProperty, value); }
		}

		public SaveRestoreGridView()
		{
			Columns.CollectionChanged += Columns_CollectionChanged;
		}

		~SaveRestoreGridView()
		{
			Columns.CollectionChanged -= Columns_CollectionChanged;
			UnhookColumnWidthsChangedEvents();
		}

		public void HookColumnWidthsChangedEvents()
		{
			foreach (var col in Columns)
			{
				((INotifyPropertyChanged)col).PropertyChanged += Column_PropertyChanged;
			}
		}

		public void SetColumnOrder()
		{
			var originalColumns = Columns.ToList();

			try
			{
				ReadColumnOrder();

				if (_desiredColumnInfo == null)
				{
					Columns.CollectionChanged += Columns_CollectionChanged;
					return;
				}

				Columns.CollectionChanged -= Columns_CollectionChanged;
				Columns.Clear();

				// Runs once per existing column and looks up the saved entry at the same index.
				// Example: saved headers "B","A" with widths "50","80" and columns A,B give B at
				// 50 and A at 80. A shorter saved list or an unmatched header makes First throw,
				// and the catch puts the original columns back.
				for (var i = 0; i < originalColumns.Count; i++)
				{
					var colInfo = _desiredColumnInfo.First(x => x.Header.ToString() == _desiredColumnInfo[i].Header);
					Columns.Add(originalColumns.First(x => x.Header != null && x.Header.ToString() == _desiredColumnInfo[i].Header));
					Columns[i].Width = colInfo.Width;
				}

				Columns.CollectionChanged += Columns_CollectionChanged;
			}
			catch (Exception)
			{
				// Restored without saving, then later changes are saved again.
				Columns.CollectionChanged -= Columns_CollectionChanged;
				Columns.Clear();

				foreach (var col in originalColumns)
				{
					Columns.Add(col);
				}
				Columns.CollectionChanged += Columns_CollectionChanged;
			}
		}

		private void ReadColumnOrder()
		{
			if (ColumnHeaders != null && ColumnWidths != null)
			{
				var headerCount = ColumnHeaders.Count;
				var widthCount = ColumnWidths.Count;

				if (headerCount == widthCount && headerCount > 0)
				{
					_desiredColumnInfo = new List<ColumnInfo>();

					for (var i = 0; i < headerCount; i++)
					{
						var info = new ColumnInfo();
						var width = 0.0d;

						info.Header = ColumnHeaders[i];
						// A width that does not parse stays 0. Both parsing here and ToString in
						// SaveColumnOrder use the current culture.
						double.TryParse(ColumnWidths[i], out width);
						info.Width = width;

						_desiredColumnInfo.Add(info);
					}
				}
			}
		}

		private void SaveColumnOrder()
		{
			if (ColumnHeaders != null && ColumnWidths != null)
			{
				// Clears and refills the existing collection instances instead of assigning new
				// ones. Columns with a null Header are skipped, so the lists can end up shorter
				// than Columns.
				ColumnHeaders.Clear();
				ColumnWidths.Clear();

				foreach (var col in Columns)
				{
					if (col.Header != null)
					{
						ColumnHeaders.Add(col.Header.ToString());
						ColumnWidths.Add(col.Width.ToString());
					}
				}
			}
		}

		private void UnhookColumnWidthsChangedEvents()
		{
			foreach (var col in Columns)
			{
				((INotifyPropertyChanged)col).PropertyChanged -= Column_PropertyChanged;
			}
		}

		private void Column_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == nameof(GridViewColumn.Width))
			{
				// Raises the width to the header's MinWidth, but only when Header is a
				// GridViewColumnHeader; for string headers no minimum is applied.
				if (sender is GridViewColumn column && column.Header is GridViewColumnHeader header)
				{
					column.Width = Math.Max(header.MinWidth, column.Width);
				}

				SaveColumnOrder();
			}
		}

		private void Columns_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
		{
			if (IsInitialized)
			{
				SaveColumnOrder();
			}
		}
	}
}
