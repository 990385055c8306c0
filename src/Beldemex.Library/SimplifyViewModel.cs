/*
 * View-model base that raises PropertyChanged with the caller's member name. Dispose runs
 * DisposeOverride only while CanDispose is true, which it is by default.
 */
using System;
using System.Windows;
using System.Runtime.CompilerServices;
using System.ComponentModel;


namespace Beldemex.Library
{
	public class SimplifyViewModel : INotifyPropertyChanged, IDisposable
	{
		/// <summary>
		/// Stored for callers; nothing in this class invokes it.
		/// </summary>
		public Action CloseAction { get; set; }



		public void Dispose()
		{
			if (this.CanDispose)
			{
				this.DisposeOverride();
			}
		}



		protected virtual void DisposeOverride()
		{
		}



		public event PropertyChangedEventHandler PropertyChanged;

		public void OnPropertyChanged([CallerMemberName] string propertyName = "")
		{
			if (this.PropertyChanged != null)
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}



		public bool CanDispose { get; set; } = true;
	}
}
