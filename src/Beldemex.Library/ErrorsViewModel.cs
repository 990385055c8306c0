using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;

namespace Beldemex.Library
{
    /// <summary>
    /// Manages errors against properties on the ViewModel this is attached to.
    /// </summary>
    public class ErrorsViewModel
    {
        #region Private Members
        private readonly Action<DataErrorsChangedEventArgs> _onErrorsChanged;

        private readonly Dictionary<string, List<string>> _errors = new Dictionary<string, List<string>>();
        #endregion

        #region Public Members
        /// <summary>
        /// If the ViewModel has any errors.
        /// </summary>
        public bool HasErrors => _errors.Any(e => e.Value != null && e.Value.Count > 0);
        #endregion

        #region Constructor
        /// <summary>
        /// Default constructor.
        /// </summary>
        /// <param name="onErrorsChanged"></param>
        public ErrorsViewModel(Action<DataErrorsChangedEventArgs> onErrorsChanged = null)
        {
            _onErrorsChanged = onErrorsChanged;
        }
        #endregion

        /// <summary>
        /// Gets the list of errors associated with the propertyName passed in.
        /// </summary>
        /// <param name="propertyName">The name of teh property to get the list of errors for.</param>
        /// <returns>The list of errors for the propertyName passed in.</returns>
        public IEnumerable GetErrors(string propertyName)
        {
            // if no prop name gave, return all errors, one message after another
            if (string.IsNullOrEmpty(propertyName))
                return _errors.Values.SelectMany(propertyErrors => propertyErrors);

            List<string> errors;
            if (_errors.TryGetValue(propertyName, out errors))
            {
                return errors;
            }

            // no errors
            return null;
        }

        /// <summary>
        /// Adds an error to the list of errors for given propertyName.
        /// </summary>
        /// <param name="error">The error to apply.</param>
        /// <param name="propertyName">The name of the property to apply the error to.</param>
        public void AddError(string error, [CallerMemberName] string propertyName = null)
        {
            if (!_errors.ContainsKey(propertyName))
            {
                _errors.Add(propertyName, new List<string>());
            }

            if (!_errors[propertyName].Contains(error))
            {
                _errors[propertyName].Add(error);

                OnErrorsChanged(propertyName);
            }
        }

        /// <summary>
        /// Clears the list of errors for the property passed in.
        /// </summary>
        /// <param name="propertyName">The name of the property to clear the list of errors for.</param>
        public void ClearErrors([CallerMemberName] string propertyName = null)
        {
            if (_errors.ContainsKey(propertyName))
            {
                _errors.Remove(propertyName);

                OnErrorsChanged(propertyName);
            }
        }

        #region Override Methods
        private void OnErrorsChanged([CallerMemberName] string propertyName = null)
        {
            _onErrorsChanged?.Invoke(new DataErrorsChangedEventArgs(propertyName));
        }
        #endregion
    }
}
