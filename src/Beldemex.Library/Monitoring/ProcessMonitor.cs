using System;
using System.Collections.Generic;
using Beldemex.Library.WinApi.NtDll;

using System.Threading;

namespace Beldemex.Library.Monitoring
{
    /// <summary>
    /// Monitor that periodically collects information about all system
    /// processes and raises events when processes start or end.
    /// </summary>
    public class ProcessMonitor : PollingMonitor, IDisposable
    {
        /// <summary>
        /// The writer lock is held while a pass adds or removes entries. Other threads reading
        /// ProcessManagers can take the reader lock to avoid seeing those changes half done.
        /// </summary>
        public ReaderWriterLock rwl;
        private Dictionary<int, ProcessManager> processManagers;
        /// <summary>
        /// Cumulative kernel plus user ticks at the previous pass. It starts at 0, so the first
        /// pass's period is the whole cumulative total and the first CPU usage values come out
        /// small.
        /// </summary>
        private long _lastSystemTicks;
        /// <summary>
        /// A pass is skipped, not queued, while one is still running. The flag is cleared in the
        /// finally below even when the pass throws.
        /// </summary>
        private bool _collecting;

        #region Properties
        public Dictionary<int, ProcessManager> ProcessManagers { get { return processManagers; } }
        #endregion

        #region Events
        public event EventHandler<ProcessStartedEventArgs> ProcessStarted;
        public event EventHandler<ProcessEndedEventArgs> ProcessEnded;
        #endregion

        #region Constructors
        /// <summary>
        /// Upon instantiation, guarantees a status invariant containing 
        /// non-volatile values representing all of the static properties
        /// of the class.
        /// </summary>
        public ProcessMonitor()
        {
            this.Initialize();
        }

        public override void Initialize()
        {
            processManagers = new Dictionary<int, ProcessManager>();
            rwl = new ReaderWriterLock();
            base.Initialize();
        }
        #endregion

        #region CollectData
        protected override void CollectData(bool explicitlyCalled)
        {
            Log.WriteVerbose("Begin ProcessMonitor.CollectData({0})", explicitlyCalled);
            if (!_collecting)
            {
                try
                {
                    _collecting = true;
                    // Captured once and given to every update, so each manager updated this pass
                    // carries exactly this stamp. The ended-process check depends on that
                    // equality.
                    System.DateTime currentServerTime = System.DateTime.Now;
                    long systemPeriodTicks = 0L;

                    long totalCPUTicks = 0L;
                    long idleTime = 0L;
                    long kernelTime = 0L;
                    long userTime = 0L;
                    NtDll.GetSystemTimes(out idleTime, out kernelTime, out userTime);
                    totalCPUTicks = kernelTime + userTime;

                    // Example: 1,000,000 ticks last pass and 1,400,000 now give a 400,000-tick
                    // period, which divides every process's CPU delta.
                    systemPeriodTicks = totalCPUTicks - _lastSystemTicks;
                    _lastSystemTicks = totalCPUTicks;
                    List<int> newPIDs = new List<int>();
                    List<Beldemex.Library.WinApi.NtDll.SYSTEM_PROCESS_INFORMATION> spi = NtDll.GetSystemProcessInformation();

                    try
                    {
                        ProcessManager pm;

                        foreach (SYSTEM_PROCESS_INFORMATION process in spi)
                        {
                            // Narrowed through uint to the int PID used as the dictionary key.
                            int pid = (int)(uint)process.ProcessId;

                            if (processManagers.ContainsKey(pid))
                            {
                                pm = (ProcessManager)processManagers[pid];
                            }
                            else
                            {
                                // The writer lock is taken before the dictionary is first
                                // written, and then held for the rest of the pass.
                                if (!rwl.IsWriterLockHeld)
                                {
                                    rwl.AcquireWriterLock(Timeout.Infinite);
                                }
                                pm = new ProcessManager(pid, process.ProcessName);
                                processManagers.Add(pid, pm);
                                if (newPIDs.Contains(pid))
                                {
                                    // Something weird is wrong here.
                                    Log.WriteWarning("Attempt to add PID #{0} when it already exists in the newPIDs collection.", pid);
                                }
                                else
                                {
                                    newPIDs.Add(pid);
                                }
                            }

                            // Intentionally updating outside the if-else clause,
                            // in response to bug #15122.
                            pm.UpdateVolatileNumbers(currentServerTime, systemPeriodTicks, process);
                            if (!rwl.IsWriterLockHeld)
                            {
                                rwl.AcquireWriterLock(Timeout.Infinite);
                            }
                            processManagers[pid] = pm;
                        }

                        // Post-Epoch Processing
                        foreach (int pid in newPIDs)
                        {
                            // A new process was added to the collection.
                            OnProcessStarted(pid, processManagers[pid]);
                        }

                        // Removals are collected first because the dictionary cannot be changed
                        // while its Values are enumerated.
                        List<int> deadPIDs = new List<int>();
                        foreach (ProcessManager manager in processManagers.Values)
                        {
                            // Every process in this pass's list was stamped with
                            // currentServerTime, so an older stamp means the PID has left the
                            // system list. The final update runs before ProcessEnded, so handlers
                            // get the last counters that could be read.
                            if (manager.LastUpdateTimestamp < currentServerTime)
                            {
                                // Something weird is wrong here.  This process had a
                                // reference, but the last time it was updated was 
                                // before this update.  As of v6.0, the handle is not
                                // kept opened unless the ProcessManager was directly
                                // queried.  Therefore, update is passed an empty(0)
                                // value and no failures result.
                                manager.UpdateVolatileNumbers(currentServerTime, systemPeriodTicks);
                                OnProcessEnded(manager.Pid, manager);
                                manager.CloseHandle();   // Closes the handle when needed.
                                deadPIDs.Add(manager.Pid);
                            }
                        }

                        // The writer lock is only taken when there is something to remove.
                        if (deadPIDs.Count > 0)
                        {
                            if (!rwl.IsWriterLockHeld)
                            {
                                // Switch to Writer Lock if it isn't already taken.
                                rwl.AcquireWriterLock(Timeout.Infinite);
                            }
                            foreach (int pid in deadPIDs)
                                processManagers.Remove(pid);
                        }
                    }
                    finally
                    {
                        // Release the lock at the end, whether or not the method
                        // executed successfully.
                        if (rwl.IsWriterLockHeld)
                            rwl.ReleaseWriterLock();
                        if (rwl.IsReaderLockHeld)
                            rwl.ReleaseReaderLock();
                    }
                    // Base collection and DataChanged run after the lock is released.
                    base.CollectData(explicitlyCalled);

                    OnDataChanged();
                }
                finally
                {
                    _collecting = false;
                }
            }
            else
            {
                Log.WriteInformation("ProcessMonitor.CollectData - Is still collecting, skipping iteration.");
            }
            Log.WriteVerbose("End ProcessMonitor.CollectData({0})", explicitlyCalled);
        }
        #endregion

        #region Event Raisers
        /// <summary>
        /// Raised only after the whole list has been processed, so handlers see the complete
        /// dictionary. This thread may still hold the writer lock, so handlers must not wait on
        /// another thread that needs it.
        /// </summary>
        protected void OnProcessStarted(int pid, ProcessManager manager)
        {
            // Copy to a temporary variable to be thread-safe
            EventHandler<ProcessStartedEventArgs> caller = ProcessStarted;
            if (caller != null)
            {
                caller(this, new ProcessStartedEventArgs(pid, manager));
            }
        }

        /// <summary>
        /// The manager has had its final update. Its handle is closed and its entry removed after
        /// the handlers return.
        /// </summary>
        protected void OnProcessEnded(int pid, ProcessManager manager)
        {
            // Copy to a temporary variable to be thread-safe
            EventHandler<ProcessEndedEventArgs> caller = ProcessEnded;
            if (caller != null)
            {
                caller(this, new ProcessEndedEventArgs(pid, manager));
            }
        }
        #endregion

        #region Dispose methods
        private bool _disposed;

        protected override void Dispose(bool disposing)
        {
            try
            {
                if (!_disposed)
                {
                    _disposed = true;
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }
        #endregion
    }

    /// <summary>
    /// As raised by ProcessMonitor, Pid always equals Manager.Pid.
    /// </summary>
    public class ProcessStartedEventArgs : EventArgs
    {
        public ProcessStartedEventArgs(int pid, ProcessManager manager)
        {
            _pid = pid;
            _manager = manager;
        }

        private int _pid;
        public int Pid { get { return _pid; } }

        private ProcessManager _manager;
        public ProcessManager Manager { get { return _manager; } }
    }

    public class ProcessEndedEventArgs : EventArgs
    {
        public ProcessEndedEventArgs(int pid, ProcessManager manager)
        {
            _pid = pid;
            _manager = manager;
        }

        private int _pid;
        public int Pid { get { return _pid; } }

        private ProcessManager _manager;
        public ProcessManager Manager { get { return _manager; } }
    }
}
