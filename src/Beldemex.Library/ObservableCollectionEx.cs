/*
 * Extends ObservableCollection with an IsDirty flag and an ErrorMessage that views can bind to.
 * Each constructor hooks CollectionChangedEx, which subscribes to PropertyChanged on items that
 * arrive and unsubscribes from items that leave. ItemPropertyChanged then marks the collection
 * dirty, except that an "Error" change copies the sender's IDataErrorInfo.Error into ErrorMessage.
 * AddRange and Reset write to Items directly and raise one Reset notification instead of one per
 * item.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;

namespace Beldemex.Library
{
	public class ObservableCollectionEx<T> : ObservableCollection<T>
	{
		/// <summary>
		/// Set true by adds, removals and item changes; only a caller sets it back to false, and
		/// every set raises PropertyChanged even when the value is unchanged.
		/// </summary>
		public bool IsDirty
		{
			get { return m_bIsDirty; }
			set { m_bIsDirty = value; OnPropertyChanged(new PropertyChangedEventArgs("IsDirty")); }
		}
		private bool m_bIsDirty = false;



		public string ErrorMessage
		{
			get { return m_sErrorMessage; }
			set { m_sErrorMessage = value; OnPropertyChanged(new PropertyChangedEventArgs("ErrorMessage")); }
		}
		private string m_sErrorMessage = string.Empty;



		public ObservableCollectionEx() : base()
		{
			CollectionChanged += new NotifyCollectionChangedEventHandler(CollectionChangedEx);
		}

		public ObservableCollectionEx(IEnumerable<T> collection)
			: base(collection)
		{
			CollectionChanged += new NotifyCollectionChangedEventHandler(CollectionChangedEx);
		}

		public ObservableCollectionEx(List<T> list)
			: base(list)
		{
			CollectionChanged += new NotifyCollectionChangedEventHandler(CollectionChangedEx);
		}




		/// <summary>
		/// Example with duplicates disallowed: range {a, a, b} over Items {b} adds only a. Distinct
		/// drops the repeat using default equality, and comparer, when given, is used only for the
		/// check against Items.
		/// </summary>
		public void AddRange(IEnumerable<T> range, bool bAllowDuplicates = true, IEqualityComparer<T> comparer = null)
		{
			if (bAllowDuplicates)
			{
				foreach (T item in range)
				{
					// Writing to Items raises no CollectionChanged, so CollectionChangedEx never
					// sees these items and the handler is attached here.
					Items.Add(item);
					if (item is INotifyPropertyChanged)
					{
						(item as INotifyPropertyChanged).PropertyChanged += ItemPropertyChanged;
					}
				}
			}
			else
			{
				foreach (T item in range.Distinct())
				{
					bool added = false;
					if (comparer != null)
					{
						if (!Items.Contains(item, comparer))
						{
							Items.Add(item);
							added = true;
						}
					}
					else
					{
						if (!Items.Contains(item))
						{
							Items.Add(item);
							added = true;
						}
					}
					// Only an item that was added is tracked.
					if (added && item is INotifyPropertyChanged)
					{
						(item as INotifyPropertyChanged).PropertyChanged += ItemPropertyChanged;
					}
				}
			}

			// The collection is marked dirty and Reset is raised even when no item was added.
			IsDirty = true;

			OnPropertyChanged(new PropertyChangedEventArgs("Count"));
			OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
			OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
		}



		public void Reset(IEnumerable<T> range)
		{
			// It would be nice to use the Remove function to
			// achieve this where possible in preference to the 
			// more heavy handed OnCollectionChanged(...NotifyCollectionChangedEventArgs.Reset)
			// which requires a complete redraw of any bound collection controls
			foreach (T item in Items)
			{
				if (item is INotifyPropertyChanged)
				{
					(item as INotifyPropertyChanged).PropertyChanged -= ItemPropertyChanged;
				}
			}
			Items.Clear();

			OnPropertyChanged(new PropertyChangedEventArgs("Count"));
			OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
			OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));

			// AddRange with its defaults keeps duplicates and raises a second Reset.
			AddRange(range);
		}




		protected void CollectionChangedEx(object sender, NotifyCollectionChangedEventArgs e)
		{
			if (e.NewItems != null)
			{
				IsDirty = true;

				foreach (var item in e.NewItems)
				{
					if (item is INotifyPropertyChanged)
					{
						(item as INotifyPropertyChanged).PropertyChanged += ItemPropertyChanged;
					}
				}
			}

			if (e.OldItems != null)
			{
				IsDirty = true;

				foreach (var item in e.OldItems)
				{
					if (item is INotifyPropertyChanged)
					{
						(item as INotifyPropertyChanged).PropertyChanged -= ItemPropertyChanged;
					}
				}
			}
		}



		protected void ItemPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// An "Error" change only updates ErrorMessage and never marks the collection dirty; a
			// sender without IDataErrorInfo is ignored.
			if ("Error".Equals(e.PropertyName))
			{
				if (sender is IDataErrorInfo)
				{
					var item = sender as IDataErrorInfo;
					ErrorMessage = item.Error;
				}
			}
			else
			{
				IsDirty = true;
			}
		}
	}
}
