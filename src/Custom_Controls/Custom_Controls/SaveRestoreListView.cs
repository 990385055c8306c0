using System.Windows.Controls;

namespace Custom_Controls
{
    public class SaveRestoreListView : ListView
    {
        /// <summary>
        /// Custom gridview
        /// </summary>
        private SaveRestoreGridView _gridView;

        /// <summary>
        /// Custom listview is a listview which has a saved view which holds the column sort order and the widths
        /// of columns for a specific list. For example a device list which shows devices might have different column orderings
        /// for the list of printers and a list of scanners. The functionality behind this control will keep track of these columns
        /// and persist them throughout the application.
        /// </summary>
        public SaveRestoreListView() : base()
        {
            // Waits for Initialized so that a View set in XAML is already assigned.
            this.Initialized += SaveRestoreListView_Initialized;
        }

        /// <summary>
        /// Handler that sets the column order and hooks the column width events once initialized
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <param name="e">event args</param>
        private void SaveRestoreListView_Initialized(object sender, System.EventArgs e)
        {
            _gridView = View as SaveRestoreGridView;

            // Does nothing unless the View is a SaveRestoreGridView.
            if (_gridView == null)
                return;

            //initialize the list view to set columns with imported column data
            _gridView.IsInitialized = true;
            // Column order is applied after the flag is set and before the width-change handlers
            // are attached.
            _gridView.SetColumnOrder();
            _gridView.HookColumnWidthsChangedEvents();
        }
    }
}
