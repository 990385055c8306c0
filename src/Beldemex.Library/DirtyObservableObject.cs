using System.Runtime.CompilerServices;

namespace Beldemex.Library
{
    /// <summary>
    /// An observable object whose edits through Set mark it dirty; loading and saving clear
    /// IsDirty again.
    /// </summary>
    public abstract class DirtyObservableObject : ObservableObject
    {
        private bool _isDirty;
        public bool IsDirty
        {
            get { return _isDirty; }
            set { _isDirty = value; OnPropertyChanged(); }
        }

        protected void Set<T>(ref T field, T value, [CallerMemberName] string propertyName = "")
        {
            field = value;
            IsDirty = true;
            OnPropertyChanged(propertyName);
        }
    }
}
