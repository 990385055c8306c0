using System.Threading;


namespace Beldemex.Library.Monitoring {
	/// <summary>
	/// While monitoring, calls CollectData(false) on a thread-pool timer every PollingInterval
	/// milliseconds, 1000 by default. Ticks can overlap when a collection takes longer than the
	/// interval.
	/// </summary>
	public abstract class PollingMonitor : Monitor, System.IDisposable {
		protected Timer Timer { get { return _timer; } }
		private Timer _timer;

		private bool _disposed;

		public int PollingInterval {
			get { return _pollingInterval; }
			set {
				if( value < 0 ) {
					throw new System.ArgumentOutOfRangeException("value", "Polling interval must be a non-negative number.");
				}
				
				_pollingInterval = value;

				// Restarting applies the new interval at once, and also triggers an immediate
				// collection, because StartMonitoring fires its first tick at 0 ms.
				if( IsMonitoring ) {
					StartMonitoring();
				}
			}
		}
		private int _pollingInterval = 1000;


		/// <summary>Default constructor</summary>
		/// <remarks>This method should be used if defaults are applicable and not to be specified</remarks>
		protected PollingMonitor() {
			// Initialize is virtual and runs here, before any derived constructor body. Overrides
			// must not depend on fields that a derived constructor sets.
			Initialize();
		}
		
		/// <summary>Overloaded constructor to set initial parameters for polling monitor at runtime</summary>
		/// <remarks>This method should be used if defaults are not applicable and need to be specified</remarks>
		protected PollingMonitor(int pollingInterval) : this() {
			PollingInterval = pollingInterval;
		}

		public override void StartMonitoring() {
			base.StartMonitoring();

			// A due time of 0 collects right away and then once per interval. An interval of 0
			// makes the timer fire only once.
			_timer.Change(0, _pollingInterval);
		}

		public override void StopMonitoring() {
			// The timer is stopped before the flag is cleared. A tick already in progress may
			// still finish after StopMonitoring returns.
			_timer.Change(-1, -1);

			base.StopMonitoring();
		}

		/// <summary>Prepare monitoring activities by initializing the timer callback and start/stop conditions</summary>
		/// <remarks>none</remarks>
		public override void Initialize() {
			_timer = new Timer(_timer_TimerCallback,	// The timer callback method to invoke for each tick
				null,									// Create the timer with a nondescript object and assign it the internal callback method
				Timeout.Infinite,						// Initially, the timer should be disabled
				Timeout.Infinite);						// Initially, the timer should be disabled

			base.Initialize();
		}
		
		private void _timer_TimerCallback(object state) {
			CollectData(false);
		}
	
		protected override void Dispose(bool disposing) {
			try {
				if( !_disposed ) {
					if (disposing) {
						// The timer is disposed only on an explicit Dispose. When called from the
						// finalizer, it is a managed object that may already have been finalized.
						_timer.Dispose();
					} 

					_disposed = true;
				}
			}
			finally {
				base.Dispose(disposing);
			}
		}
	}
}
