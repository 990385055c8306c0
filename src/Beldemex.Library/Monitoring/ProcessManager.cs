using System;
using System.Security.Principal;
using Beldemex.Library.WinApi;
using Beldemex.Library.WinApi.AdvApi32;
using Beldemex.Library.WinApi.PsApi;
using Beldemex.Library.WinApi.Kernel32;
using Beldemex.Library.WinApi.NtDll;

namespace Beldemex.Library.Monitoring
{
    /// <summary>
    /// Wrapper class for querying system process information.  Does not
    /// maintain a handle unless the client calls OpenHandle().
    /// </summary>
    public class ProcessManager : IDisposable
    {
        private int _pid;                                       // Process Identifier, unique across the terminal services cluster
        private ProcessSnapshot _snapshot;                      // Snapshot values of the process at any given moment in time.
        private SafeProcessHandle _handle;                      // WinApi Process handle, preferably kept private and opened only on demand when it is more efficient.
        private bool _handleOpen;                               // True if the _handle has not been closed.
        private bool _handleFailed;                             // True if the system tried, but failed, to open the process's handle.
        private System.DateTime _lastUpdateTimestamp;                  // DateTime of last update to the object, for purging old process handles.

        private const int IdlePID = 0;

        #region Properties
        /// <summary>
        /// Constant Process Identifier for this process, useful for comparing
        /// instances of this object.
        /// </summary>
        public int Pid { get { return _pid; } }

        /// <summary>
        /// A WinApi Process Handle for use with the Kernel32/NTDll/PsApi classes.
        /// </summary>
        public SafeProcessHandle Handle { get { if (!_handleOpen) { OpenHandle(false); } return _handle; } }

        /// <summary>
        /// Snapshot values of the process at any given point in time.
        /// </summary>
        /// <remarks>
        /// Values should be updated and dynamic process statistics using
        /// UpdateVolatileNumbers.
        /// </remarks>
        public ProcessSnapshot Snapshot { get { return _snapshot; } }

        /// <summary>
        /// Set to the pass time on every update, even when no counters could be read.
        /// ProcessMonitor compares it with the pass time to find processes that have ended.
        /// </summary>
        public System.DateTime LastUpdateTimestamp { get { return _lastUpdateTimestamp; } }
        #endregion

        #region Constructors

        /// <summary>
        /// Upon instantiation, guarantees a status invariant containing 
        /// non-volatile values representing all of the static properties
        /// of the class.
        /// </summary>
        /// <param name="processId"></param>
        /// <param name="processName"></param>
        public ProcessManager(int processId, string processName)
        {
            // A process that cannot be opened does not fail construction, since the Handle getter
            // opens with throwException false. When the open succeeds, the handle is closed again
            // at the end, so it is kept open only while the manager is queried.
            _pid = processId;

            // Initialized the current snapshot -- requires at a
            // minimum the Process ID and the process image name
            _snapshot = new ProcessSnapshot();
            _snapshot.Pid = processId;
            _snapshot.ImageName = processName;

            // Initialize the process handle, default to Destop Heap if the handle fails/doesn't exist
            if (!Handle.IsInvalid)
            {
                // Security and argument exceptions from the owner lookup are logged and leave
                // UserSID and UserName unset. Any other exception propagates to the caller.
                try
                {
                    // Initialize security information
                    WindowsIdentity retval = AdvApi32.GetProcessOwner(this.Handle);
                    _snapshot.UserSID = retval.Token;
                    _snapshot.UserName = retval.Name;
                }
                catch (System.Security.SecurityException ex)
                {
                    Log.WriteWarning("ProcessManager.ctor({0}, {1})", processId, processName);
                    Log.WriteWarning(ex.ToString());
                }
                catch (System.ArgumentException ex)
                {
                    Log.WriteWarning("ProcessManager.ctor({0}, {1})", processId, processName);
                    Log.WriteWarning(ex.ToString());
                }
            }
            else
            {
                // Without a handle the owner cannot be read, so every such process is reported as
                // SYSTEM with no UserSID.
                _snapshot.UserName = "SYSTEM";
            }

            // Initialize session id
            _snapshot.SessionID = (int)Kernel32.GetSessionId((uint)processId);

            CloseHandle();
        }
        #endregion

        #region Process Handle Functions
        /// <summary>
        /// Opens the process handle.
        /// </summary>
        /// <remarks>
        /// Invoke this method if performance gains are realized if the process
        /// handle is kept open.
        /// </remarks>
        public void OpenHandle()
        {
            // Throws Win32Exception if the process cannot be opened. OpenHandle(false) leaves an
            // invalid handle instead.
            this.OpenHandle(true);
        }

        /// <summary>
        /// Does nothing while a handle is open. Otherwise it tries again, so an earlier failure is
        /// not permanent here, and a successful open clears _handleFailed.
        /// </summary>
        public void OpenHandle(bool throwException)
        {
            if (!_handleOpen)
            {
                _handle = Kernel32.GetProcessHandle((UInt32)_pid);
                _handleOpen = !_handle.IsInvalid;
                _handleFailed = _handle.IsInvalid;

                // The parameterless Win32Exception picks up the last Win32 error, so it must be
                // created right after the failed open, before other API calls overwrite that
                // error.
                if(_handle.IsInvalid && throwException)
                    throw new System.ComponentModel.Win32Exception();
            }
        }

        /// <summary>
        /// Closes the process handle, if the handle was previously opened.
        /// </summary>
        public void CloseHandle()
        {
            // After closing, _handleFailed stays false, so the next handle-based update reopens
            // the process.
            if (_handleOpen)
            {
                _handle.Close();
                _handleOpen = false;
            }
        }
        #endregion

        #region Update Methods
        /// <summary>
        /// Uses the handle to the process to get performance data about the
        /// process.
        /// </summary>
        /// <remarks>
        /// The caller is responsible for managing the handle, including opening,
        /// closing, and purging it when the process reference is no longer
        /// maintained.
        /// </remarks>
        /// <param name="currentServerTime">DateTime during this monitor epoch.</param>
        /// <param name="systemPeriodTicks">Measuring quantum of time between data collections, in ticks.</param>
        public void UpdateVolatileNumbers(System.DateTime currentServerTime, long systemPeriodTicks)
        {
            // Handle-based update. ProcessMonitor uses it for processes missing from the current
            // system process list. Unlike the SPI overload it sets ExitTime but leaves
            // ThreadCount, HandleCount and BasePriority untouched.
            Log.WriteVerbose("Begin ProcessManager.UpdateVolatileNumbers({0}, {1})", currentServerTime, systemPeriodTicks);
                        
            // After a failed open, _handleFailed stops this method from trying again. Only the
            // timestamp below is then updated.
            if (!_handleOpen && !_handleFailed)
                OpenHandle(false);

            if (!_handleFailed)
            {
                // Initialize handle-based process counters, linked with handle.
                PROCESS_MEMORY_COUNTERS mem = PsApi.GetProcessMemoryCounters(_handle);
                _snapshot.PageFaultCount = mem.PageFaultCount;
                // Pointer-sized counters are widened to UInt64, so values above 4 GB fit on both
                // 32- and 64-bit builds.
                _snapshot.PeakWorkingSetSize = ((System.UIntPtr)mem.PeakWorkingSetSize).ToUInt64();
                _snapshot.WorkingSetSize = ((System.UIntPtr)mem.WorkingSetSize).ToUInt64();
                _snapshot.QuotaPeakPagedPoolUsage = ((System.UIntPtr)mem.QuotaPeakPagedPoolUsage).ToUInt64();
                _snapshot.QuotaPagedPoolUsage = ((System.UIntPtr)mem.QuotaPagedPoolUsage).ToUInt64();
                _snapshot.QuotaPeakNonPagedPoolUsage = ((System.UIntPtr)mem.QuotaPeakNonPagedPoolUsage).ToUInt64();
                _snapshot.QuotaNonPagedPoolUsage = ((System.UIntPtr)mem.QuotaNonPagedPoolUsage).ToUInt64();
                _snapshot.PageFileUsage = ((System.UIntPtr)mem.PageFileUsage).ToUInt64();
                _snapshot.PeakPageFileUsage = ((System.UIntPtr)mem.PeakPageFileUsage).ToUInt64();
                // Update CPU time and CPU usage
                _snapshot.LastKernelTime = _snapshot.KernelTime;
                _snapshot.LastUserTime = _snapshot.UserTime;
                long lastCPUTime = _snapshot.CpuTime.Ticks;
                Kernel32.GetProcessTimes(_handle,
                    out _snapshot.CreationTime,
                    out _snapshot.ExitTime,
                    out _snapshot.KernelTime,
                    out _snapshot.UserTime);

                // CPUUsage is the process's share of the CPU ticks the whole system used this
                // period: 50,000 process ticks in a 200,000-tick period gives 0.25. A new manager
                // starts with zero CpuTime, so its first value covers the whole life of the
                // process so far.
                long cpuTime = _snapshot.CpuTime.Ticks;
                // Intentionally avoiding division by zero here; CPU usage is a
                // floating point number to enhance its value.
                _snapshot.CPUUsage = systemPeriodTicks <= 0 ? 0.0f : (float)(cpuTime - lastCPUTime) / (float)systemPeriodTicks;
            }

            _lastUpdateTimestamp = currentServerTime;

            Log.WriteVerbose("End ProcessManager.UpdateVolatileNumbers({0}, {1})", currentServerTime, systemPeriodTicks);
        }


        /// <summary>
        /// Uses a System Process Information Structure to update process counters
        /// for this process.
        /// </summary>
        /// <remarks>
        /// The caller is responsible for managing the handle, including opening,
        /// closing, and purging it when the process reference is no longer
        /// maintained.
        /// </remarks>
        /// <param name="currentServerTime">DateTime during this monitor epoch.</param>
        /// <param name="systemPeriodTicks">Measuring quantum of time between data collections, in ticks.</param>
        public void UpdateVolatileNumbers(System.DateTime currentServerTime, long systemPeriodTicks, SYSTEM_PROCESS_INFORMATION spi)
        {
            // Everything comes from the system process list, so no handle is opened. This is what
            // lets the monitor poll every process without holding handles.
            Log.WriteVerbose("Begin ProcessManager.UpdateVolatileNumbers({0}, {1}, spi)", currentServerTime, systemPeriodTicks);

            // Update SPI-based counters
            _snapshot.PageFaultCount = spi.VmCounters.PageFaultCount;
            _snapshot.PeakWorkingSetSize = (UInt64)spi.VmCounters.PeakWorkingSetSize.ToInt64();
            _snapshot.WorkingSetSize = (UInt64)spi.VmCounters.WorkingSetSize.ToInt64();
            _snapshot.QuotaPeakPagedPoolUsage = (UInt64)spi.VmCounters.QuotaPeakPagedPoolUsage.ToInt64();
            _snapshot.QuotaPagedPoolUsage = (UInt64)spi.VmCounters.QuotaPagedPoolUsage.ToInt64();
            _snapshot.QuotaPeakNonPagedPoolUsage = (UInt64)spi.VmCounters.QuotaPeakNonPagedPoolUsage.ToInt64();
            _snapshot.QuotaNonPagedPoolUsage = (UInt64)spi.VmCounters.QuotaNonPagedPoolUsage.ToInt64();
            _snapshot.PageFileUsage = (UInt64)spi.VmCounters.PagefileUsage.ToInt64();
            _snapshot.PeakPageFileUsage = (UInt64)spi.VmCounters.PeakPagefileUsage.ToInt64();
            _snapshot.BasePriority = spi.BasePriority;
            _snapshot.HandleCount = spi.HandleCount;
            _snapshot.ThreadCount = spi.ThreadCount;
            // Same ordering rule as the handle-based overload: save the previous times and the
            // baseline before overwriting them.
            _snapshot.LastKernelTime = _snapshot.KernelTime;
            _snapshot.LastUserTime = _snapshot.UserTime;
            long lastCPUTime = _snapshot.CpuTime.Ticks;
            // FromFileTime converts to local time. KernelTime and UserTime are in 100 ns units,
            // the same as TimeSpan ticks, so no scaling is needed.
            _snapshot.CreationTime = System.DateTime.FromFileTime(spi.CreateTime);
            _snapshot.KernelTime = System.TimeSpan.FromTicks(spi.KernelTime);
            _snapshot.UserTime = System.TimeSpan.FromTicks(spi.UserTime);

            // Update CPU usage
            long cpuTime = _snapshot.CpuTime.Ticks;
            // Intentionally avoiding division by zero here; CPU usage is a
            // floating point number to enhance its value.
            _snapshot.CPUUsage = systemPeriodTicks <= 0 ? 0.0f : (float)(cpuTime - lastCPUTime) / (float)systemPeriodTicks;

            // Must equal the pass time exactly, because ProcessMonitor treats any manager with an
            // older stamp as ended.
            _lastUpdateTimestamp = currentServerTime;
            Log.WriteVerbose("End ProcessManager.UpdateVolatileNumbers({0}, {1}, spi)", currentServerTime, systemPeriodTicks);
        }

        #endregion

        #region Dispose methods
        ~ProcessManager()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            this.Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        private bool _disposed;

        /// <summary>
        /// Only the first call closes the handle; later calls do nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                CloseHandle();
                _disposed = true;
            }
        }
        #endregion
    }
}
