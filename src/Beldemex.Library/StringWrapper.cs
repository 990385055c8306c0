/*
 * Holds one string as a bindable object, raising PropertyChanged named "Text" on every assignment,
 * even when the new value equals the old one.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Beldemex.Library
{
    public class StringWrapper : INotifyPropertyChanged
    {
        string m_Text;

        public StringWrapper(string text)
        {
            m_Text = text;
        }

        public string Text
        {
            get { return m_Text; }
            set
            {
                m_Text = value;
                OnPropertyChanged("Text");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            // Copying the delegate first keeps a handler removed on another thread from making it
            // null between the check and the call.
            var temp = PropertyChanged;
            if (temp != null)
            {
                temp(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
