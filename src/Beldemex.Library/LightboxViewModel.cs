namespace Beldemex.Library
{
    /// <summary>
    /// Drives the lightbox (Custom_Controls.Lightbox) of the main window: one view model at a time
    /// is shown over the window until it calls its CloseAction.
    /// </summary>
    public class LightboxViewModel : ObservableObject
    {
        public static LightboxViewModel Instance { get; } = new LightboxViewModel();

        private SimplifyViewModel _content;
        public SimplifyViewModel Content
        {
            get { return _content; }
            private set { _content = value; OnPropertyChanged(); }
        }

        public void Show(SimplifyViewModel content)
        {
            content.CloseAction = () => Content = null;
            Content = content;
        }
    }
}
