using System;
using System.Windows.Forms;
using System.ComponentModel;

namespace Beldemex.Library.Controls
{
    /// <summary>
    /// A special ColumnHeader that provides control over the width of a column, and allows specification of a sorting
    /// procedure that is consistent with the contents of the column.
    /// </summary>
    [Description("Replacement for ColumnHeader that supports sorting.  Used with ListViewEx control.")]
    public class ColumnHeaderEx
        :ColumnHeader
    {
        // members

        #region #member IDs

        private const int UNRESTRICTED_COLUMN_WIDTH = -1;

        #endregion #member IDs

        #region #member variables

        private bool _sortAscending;
        private SortType _sortType;
        private bool _widthLocked;
        private bool _visible;
        private int _restoreWidth;
        private int _minWidth;
        private int _maxWidth;

        #endregion #member variables

        // constructors

        #region #constructors & destructors

        /// <summary>
        /// Constructs a ColumnHeaderEx object.
        /// Column state is set to ascending order and sorting should be text insensitive.
        /// </summary>
        public ColumnHeaderEx()
        {
            _sortAscending = true;
            _sortType = SortType.SortAsString;
            _widthLocked = false;
            _visible = true;
            _restoreWidth = 0;
            // -1 marks both bounds as unrestricted until set.
            _minWidth = UNRESTRICTED_COLUMN_WIDTH;
            _maxWidth = UNRESTRICTED_COLUMN_WIDTH;
        }

        #endregion #constructors & destructors

        // methods

        #region #methods

        /// <summary>
        /// Determines if a given width is undergoing a limiting adjustment for this instance based on the
        /// MinWidth and MaxWidth settings.
        /// </summary>
        /// <param name="width">The width in question</param>
        /// <returns>True if the width would be changed if used for assignment</returns>
        public bool IsWidthLimited(int width)
        {
            bool widthLimited = false;
            // With both bounds at -1 no width is ever limited, so clamping is skipped.
            if (IsWidthRestricted)
            {
                int limitedWidth = width;
                // A width counts as limited only when clamping would change it, so a width exactly
                // at a bound is not limited.
                if (limitedWidth != LimitWidth(width))
                {
                    widthLimited = true;
                }
            }
            return widthLimited;
        }


        /// <summary>
        /// Adjusts a given width based on the system settings for MinWidth and MaxWidth, if applicable.
        /// </summary>
        /// <param name="width">The width in question</param>
        /// <returns>A possibly new computed width based on MinWidth and MaxWidth</returns>
        public int LimitWidth(int width)
        {
            int limitedWidth = width;
            // Only one bound applies per call; minimum is checked first, so when MinWidth exceeds
            // MaxWidth a small width is raised to MinWidth and a large one lowered to MaxWidth.
            // Example: Min 50, Max 200 gives 30 to 50, 250 to 200, 120 unchanged.
            if (_minWidth > UNRESTRICTED_COLUMN_WIDTH && width < _minWidth)
            {
                limitedWidth = _minWidth;
            }
            else if (_maxWidth > UNRESTRICTED_COLUMN_WIDTH && width > _maxWidth)
            {
                limitedWidth = _maxWidth;
            }
            return limitedWidth;
        }


        /// <summary>
        /// Notifies subscriber of the column visibility state change.
        /// </summary>
        public event EventHandler<VisibilityChangedEventArgs> VisibilityChanged;
        /// <summary>
        /// Raises event when the column visibility state changes.
        /// </summary>
        protected void OnVisibilityChanged()
        {
            // The handler is copied to a local so an unsubscribe on another thread between the
            // null check and the call cannot cause a null reference.
            EventHandler<VisibilityChangedEventArgs> eventHandler = this.VisibilityChanged;
            if (eventHandler != null)
            {
                Log.WriteVerbose("[ColumnHeaderEx.OnVisibilityChanged] Firing event");
                eventHandler(this, new VisibilityChangedEventArgs());
            }
        }

        #endregion #methods

        // properties

        #region #properties

        #region #property:  SortAscending

        /// <summary>
        /// Specifies the sorting order of the contents of the column.
        /// </summary>
        public bool SortAscending
        {
            get { return _sortAscending; }
            set { _sortAscending = value; }
        }

        #endregion SortAscending

        #region #property:  SortAsType

        /// <summary>
        /// Specifies the sorting method to use when sorting the contents of the column.
        /// The method used should match the content type of the column.
        /// </summary>
        public SortType SortAsType
        {
            get { return _sortType; }
            set { _sortType = value; }
        }

        #endregion SortAsType

        #region #property:  WidthLocked

        /// <summary>
        /// Determines if the column width can be changed.
        /// </summary>
        public bool WidthLocked
        {
            get { return _widthLocked; }
            set { _widthLocked = value; }
        }

        #endregion WidthLocked

        #region #property:  IsWidthRestricted

        /// <summary>
        /// Reports if the current width restriction by this object is operating on an object.
        /// </summary>
        public bool IsWidthRestricted
        {
            get
            {
                // Either bound above -1 turns restriction on; zero is a real bound, not
                // unrestricted.
                bool restricted = ((_minWidth > UNRESTRICTED_COLUMN_WIDTH) || (_maxWidth > UNRESTRICTED_COLUMN_WIDTH));
                return restricted;
            }
        }

        #endregion IsWidthRestricted

        #region #property:  Visible

        /// <summary>
        /// Allows toggling of column display in the container object.  Visibility can be changed
        /// programatically or by the user if the container offers a menu capability.
        /// Uses a little hokey pokey to do the show/hide action.  Gets and sets the column
        /// width to do the trick, but raises no width changed event.
        /// </summary>
        public bool Visible
        {
            get
            {
                return _visible;
            }
            set
            {
                // Assigning the current value does nothing and raises no event.
                if (_visible != value)
                {
                    _visible = value;
                    if (_visible)
                    {
                        // A column that starts visible and is shown again without first being
                        // hidden is not affected, because the setter only acts on a real change;
                        // _restoreWidth begins at 0 otherwise.
                        this.Width = _restoreWidth;
                    }
                    else
                    {
                        // The current width is saved before zeroing so showing the column again
                        // can restore it; hiding then showing without a resize returns the same
                        // width.
                        _restoreWidth = this.Width;
                        this.Width = 0;
                    }
                    // Raised only after the width change, so subscribers see the new width and
                    // fire once per actual toggle.
                    this.OnVisibilityChanged();
                }
            }
        }

        #endregion #member:  Visible

        #region #property:  MinWidth

        /// <summary>
        /// Specifies the minimum width the column may assume through UI interaction.
        /// A value of -1 means unrestricted.  Minimum value accepted is -1.
        /// </summary>
        public int MinWidth
        {
            get { return _minWidth; }
            set
            {
                // Values below -1 are silently ignored and the previous minimum is kept.
                if (value >= UNRESTRICTED_COLUMN_WIDTH)
                {
                    _minWidth = value;
                }
            }
        }

        #endregion MinWidth

        #region #property:  MaxWidth

        /// <summary>
        /// Specifies the maximum width the column may assume through UI interaction.
        /// A value of -1 means unrestricted.  Minimum value accepted is -1.
        /// </summary>
        public int MaxWidth
        {
            get { return _maxWidth; }
            set
            {
                // Values below -1 are silently ignored and the previous maximum is kept; no check
                // against MinWidth is made.
                if (value >= UNRESTRICTED_COLUMN_WIDTH)
                {
                    _maxWidth = value;
                }
            }
        }

        #endregion MaxWidth

        #endregion #properties

    }
}
