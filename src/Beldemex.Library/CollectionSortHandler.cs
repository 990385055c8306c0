using System.ComponentModel;

namespace Beldemex.Library
{
    /// <summary>
    /// Manages sorting a collection.
    /// </summary>
    public class CollectionSortHandler : ObservableObject
    {
        #region Private Members
        private readonly ICollectionView _view;
        private string _sortPropertyName;
        private ListSortDirection _sortDirection;
        #endregion

        #region Public Members
        /// <summary>
        /// Gets the name of the property the collection is sorted on.
        /// </summary>
        public string SortPropertyName
        {
            get => _sortPropertyName;
            private set
            {
                _sortPropertyName = value;

                OnPropertyChanged("SortPropertyName");
            }
        }

        /// <summary>
        /// Gets the direction the collection is sorted.
        /// </summary>
        public ListSortDirection SortDirection
        {
            get => _sortDirection;
            private set
            {
                _sortDirection = value;

                OnPropertyChanged("SortDirection");
            }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Constructor that takes the view that is being sorted.
        /// </summary>
        /// <param name="view"></param>
        public CollectionSortHandler(ICollectionView view)
        {
            _view = view;
        }
        #endregion

        /// <summary>
        /// Updates the sort of the collection based on the property passed.
        /// </summary>
        /// <param name="property">The name of the property to sort on.</param>
        public void UpdateSort(string property)
        {
            // Clearing first leaves only one active sort on the view.
            _view.SortDescriptions.Clear();

            SortDescription newSort = new SortDescription(property, ListSortDirection.Ascending);

            // A repeated click on the column already sorted ascending flips it to descending. Any
            // other case, including a descending column, goes back to ascending.
            if (SortPropertyName == property && SortDirection == ListSortDirection.Ascending)
            {
                newSort.Direction = ListSortDirection.Descending;
            }

            // Both setters raise PropertyChanged even when the value has not changed.
            SortPropertyName = newSort.PropertyName;
            SortDirection = newSort.Direction;

            _view.SortDescriptions.Add(newSort);
        }
    }
}
