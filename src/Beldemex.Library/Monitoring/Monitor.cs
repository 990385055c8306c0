using System;


namespace Beldemex.Library.Monitoring {
	/// <summary>
	/// Base for objects that watch something and raise DataChanged. StartMonitoring and
	/// StopMonitoring here only track the flag. Overrides do the real work and must call base to
	/// keep IsMonitoring accurate.
	/// </summary>
	public abstract class Monitor : IDisposable {
		// An event handler that gets raised whenever DataChanged occurs.
		public event EventHandler<DataChangedEventArgs> DataChanged;


		private bool _isMonitoring;
		public bool IsMonitoring { get { return _isMonitoring; } }
		
		
		private bool _disposed;

		
		/// <summary>Start monitoring the monitored object.</summary>
		/// <remarks>none</remarks>
		public virtual void StartMonitoring() {
			_isMonitoring = true;
		}

		/// <summary>Stop monitoring the monitored object.</summary>
		/// <remarks>none</remarks>
		public virtual void StopMonitoring() {
			_isMonitoring = false;
		}

		/// <summary>Must be overridden by derived classes to perform initialization routines.</summary>
		/// <remarks>none</remarks>
		public virtual void Initialize() {}

		/// <summary>Default implementation for CollectData assumes the data collection is not being performed explicitly (ie OnTimer).</summary>
		/// <remarks>none</remarks>
		public void CollectData() {
			// The public entry point always passes true, while the PollingMonitor timer passes
			// false, so overrides can tell a manual call from a tick.
			CollectData(true);
		}
		
		/// <summary>Must be overridden by derived classes to perform data collection.</summary>
		/// <remarks>
		/// explicitlyCalled should be set to true so that a timer's internal callback
		/// method can pass in false to signify that the data collection was not
		/// explicitly called, but rather called by the timer itself. This also allows
		/// the routine to be called with the method signature default(object), which
		/// would compile the timer with a nondescript object that would not be
		/// useful when trying to determine which CollectData was explicitly called.</remarks>
		protected virtual void CollectData(bool explicitlyCalled) {}

		/// <summary>OnDataChanged forces the DataChanged method to be invoked.</summary>
		/// <remarks>none</remarks>
		protected void OnDataChanged() {
			// The delegate is copied first, so a handler removed on another thread between the
			// check and the call cannot cause a NullReferenceException.
			EventHandler<DataChangedEventArgs> dataChangedEvent = DataChanged;
			if( dataChangedEvent != null ) {
				dataChangedEvent(this, new DataChangedEventArgs());
			}
		}

		/// <summary>Finalization method.</summary>
		/// <remarks>none</remarks>
		~Monitor() {
			Dispose(false);
		}

		/// <summary>Dispose object and dependents.</summary>
		/// <remarks>none</remarks>
		public void Dispose() {
			Dispose(true);
			GC.SuppressFinalize(this);
		}
		
		/// <summary>Dispose object and dependents with advanced option.</summary>
		/// <remarks>none</remarks>
		protected virtual void Dispose(bool disposing) {
			// Calls after the first do nothing. Dispose() also suppresses finalization, so the
			// finalizer's Dispose(false) does not run after explicit disposal.
			if( !_disposed ) {
				_disposed = true;
			}
		}
	}

	public class DataChangedEventArgs : EventArgs {}
}
