/*
 * Extends ComboBox with a Filter string that the template's PART_FilterTextBox edits through a
 * two-way binding. It also keeps the previous selection while the drop-down is open. Opening
 * caches and clears SelectedItem, a new pick is pushed to the binding source explicitly, and
 * closing without a pick restores the cached item.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;

namespace Custom_Controls
{
    [TemplatePart(Name = PartFilterTextBox, Type = typeof(TextBox))]
    public class FilterComboBox : ComboBox
    {
        #region Private Fields

        private const string PartFilterTextBox = "PART_FilterTextBox";

        /// <summary>
        /// Holds the SelectedItem taken when the drop-down opened. OnSelectionChanged compares it
        /// by reference, and it is restored on close.
        /// </summary>
        private object _cachedValue;

        #endregion Private Fields

        #region Dependency Properties

        public static readonly DependencyProperty FilterProperty;

        #endregion Dependency Properties

        #region Public Constructors

        static FilterComboBox()
        {
            FilterProperty = DependencyProperty.Register("Filter",
                typeof(string), typeof(FilterComboBox),
                new FrameworkPropertyMetadata("", FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, null, null, false, UpdateSourceTrigger.PropertyChanged));
            DefaultStyleKeyProperty.OverrideMetadata(typeof(FilterComboBox), new FrameworkPropertyMetadata(typeof(FilterComboBox)));
            // SelectedItem updates its binding source only when UpdateSource is called. Clearing
            // it to null on open therefore never reaches the bound data.
            SelectedItemProperty.OverrideMetadata(typeof(FilterComboBox), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, null, null, false, UpdateSourceTrigger.Explicit));
        }

        #endregion Public Constructors

        #region Public Properties

        /// <summary>
        /// The filter or search text that the user can use to filter the contents of the ComboBox.
        /// </summary>
        public string Filter
        {
            get
            {
                return (string)GetValue(FilterProperty);
            }
            set
            {
                SetValue(FilterProperty, value);
            }
        }

        #endregion Public Properties

        #region Protected Methods

        protected override void OnDropDownOpened(EventArgs e)
        {
            Filter = string.Empty;
            _cachedValue = SelectedItem;
            // The item is cached before it is cleared. Clearing raises OnSelectionChanged with a
            // null selection, which pushes nothing to the source.
            SelectedItem = null;
            base.OnDropDownOpened(e);
        }

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            if (SelectedItem != null)
            {
                var bindingExpression = GetBindingExpression(SelectedItemProperty);

                // Picking the cached item again skips the update. For example, if A was selected
                // on open and A is chosen again, the source is left alone.
                if (bindingExpression != null && _cachedValue != SelectedItem)
                {
                    bindingExpression.UpdateSource();
                }
            }

            base.OnSelectionChanged(e);
        }

        protected override void OnDropDownClosed(EventArgs e)
        {
            Filter = string.Empty;

            // When the cache is restored, the resulting OnSelectionChanged finds the item equal to
            // the cache, so it does not write back.
            if (SelectedItem == null)
            {
                SelectedItem = _cachedValue;
            }
            base.OnDropDownClosed(e);
        }

        public override void OnApplyTemplate()
        {
            TextBox filterTextBox = GetTemplateChild(PartFilterTextBox) as TextBox;
            if (filterTextBox != null)
            {
                filterTextBox.SetBinding(TextBox.TextProperty, CreateFilterBinding());
            }
            base.OnApplyTemplate();
        }

        #endregion Protected Methods

        #region Private Methods

        private Binding CreateFilterBinding()
        {
            return new Binding("Filter") { Source = this, Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged };
        }

        #endregion Private Methods
    }
}
