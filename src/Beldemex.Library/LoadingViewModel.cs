using System.Threading.Tasks;

namespace Beldemex.Library
{
    /// <summary>
    /// Drives the busy overlay (Custom_Controls.Loading) of the main window.
    /// </summary>
    public class LoadingViewModel : ObservableObject
    {
        public static LoadingViewModel Instance { get; } = new LoadingViewModel();

        private bool _isShown;
        public bool IsShown
        {
            get { return _isShown; }
            private set { _isShown = value; OnPropertyChanged(); }
        }

        private string _text = string.Empty;
        public string Text
        {
            get { return _text; }
            private set { _text = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// Shows the overlay with the text while the work runs and returns its result.
        /// </summary>
        public async Task<T> Execute<T>(Task<T> work, string text)
        {
            Text = text;
            IsShown = true;
            try
            {
                return await work;
            }
            finally
            {
                IsShown = false;
            }
        }
    }
}
