/*
 * Base for objects that raise PropertyChanged; with no argument, OnPropertyChanged reports the
 * calling member's name, so setters can call it bare.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;


namespace Beldemex.Library 
{
    public abstract class ObservableObject : INotifyPropertyChanged
    {
	    public event PropertyChangedEventHandler PropertyChanged;


		public void OnPropertyChanged([CallerMemberName] string propertyName = "")
		{
			if (PropertyChanged != null)
			{
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
    }
}
