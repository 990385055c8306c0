using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

using Beldemex.Library.WinApi.WtsApi;
using Beldemex.Library.WinApi.WinSta;
using Beldemex.Library.WinApi.PsApi;
using Beldemex.Library.WinApi.NtDll;
using Beldemex.Library.WinApi;

namespace Beldemex.Library.Monitoring
{
    /// <summary>
    /// Wrapper class for querying system information.  Does not maintain a
    /// reference to any handles, unless upon client request.
    /// </summary>
    public class ServerMonitor : PollingMonitor, IDisposable
    {
        /// <summary>
        /// Most recent snapshot object containing data collected from the server.
        /// </summary>
        private ServerSnapshot _currentSnapshot;                // Snapshot values of the server's health; public object is retrieved
                                                                // by exposing the CurrentSnapshot property.
        private bool _isUpdating = false;                       // Set to true when collecting information from the server.

        /// <summary>
        /// Latest snapshot of the system's statistics
        /// </summary>
        public ServerSnapshot CurrentSnapshot { get { return _currentSnapshot; } }

        /// <summary>
        /// Each pass builds a new ServerSnapshot, so only the session count, which a failed read
        /// keeps, carries over from the previous pass. CurrentSnapshot returns a copy, since the
        /// snapshot is a value type.
        /// </summary>
        protected override void CollectData(bool explicitlyCalled)
        {
            // Overlapping passes are skipped, not queued. The flag is cleared even if a step
            // throws.
            if (!_isUpdating)
            {
                try
                {
                    _isUpdating = true;
                    _currentSnapshot = new ServerSnapshot() { SessionCount = _currentSnapshot.SessionCount };
                    GetSystemInformation();
                    GetWinStationLoadInformation();
                    GetProcessorAndSystemTimes();
                    GetTimeOfDayInfo();
                    

                    base.CollectData(explicitlyCalled);
                    OnDataChanged();
                }
                finally
                {
                    _isUpdating = false;
                }
            }
        }

        private void GetSystemInformation()
        {
            // Pre-XP systems take the NtDll path; every other system reads from PsApi.
            if (WinApiHelper.IsOSOlderThanXP)
            {
                GetSystemInformationNtDll();
                return;
            }
            GetSystemInformationPsApi();
        }

        private void GetSystemInformationPsApi()
        {
            // This function doesn't work yet - even after turning off session and
            // user isolation, this always returns information to SESSION 0, not to
            // the session calling the stored procedure.
            PERFORMANCE_INFORMATION perfInfo = PsApi.GetPerformanceInfo();
 
            _currentSnapshot.CommitTotal = ((System.UIntPtr)perfInfo.CommitTotal).ToUInt64();
            _currentSnapshot.CommitLimit = ((System.UIntPtr)perfInfo.CommitLimit).ToUInt64();
            _currentSnapshot.CommitPeak = ((System.UIntPtr)perfInfo.CommitPeak).ToUInt64();
            // PageSize must be set before the page counts below are converted to bytes with it:
            // 1,048,576 pages × 4,096 bytes = 4 GiB.
            _currentSnapshot.PageSize = ((System.UIntPtr)perfInfo.PageSize).ToUInt64();
            _currentSnapshot.PhysicalTotal = ((System.UIntPtr)perfInfo.PhysicalTotal).ToUInt64() * _currentSnapshot.PageSize;
            _currentSnapshot.PhysicalAvailable = ((System.UIntPtr)perfInfo.PhysicalAvailable).ToUInt64() * _currentSnapshot.PageSize;
            _currentSnapshot.SystemCache = ((System.UIntPtr)perfInfo.SystemCache).ToUInt64() * _currentSnapshot.PageSize;
            _currentSnapshot.KernelTotal = ((System.UIntPtr)perfInfo.KernelTotal).ToUInt64() * _currentSnapshot.PageSize;
            _currentSnapshot.KernelPaged = ((System.UIntPtr)perfInfo.KernelPaged).ToUInt64() * _currentSnapshot.PageSize;
            _currentSnapshot.KernelNonpaged = ((System.UIntPtr)perfInfo.KernelNonpaged).ToUInt64() * _currentSnapshot.PageSize;
            _currentSnapshot.HandleCount = perfInfo.HandleCount;
            _currentSnapshot.ProcessCount = perfInfo.ProcessCount;
            _currentSnapshot.ThreadCount = perfInfo.ThreadCount;
        }

        private void GetSystemInformationNtDll()
        {
            SYSTEM_PERFORMANCE_INFORMATION perfInfo = NtDll.GetSystemPerformanceInformation();
            SYSTEM_BASIC_INFORMATION basicInfo = NtDll.GetSystemBasicInformation();
            SYSTEM_HANDLE_INFORMATION handleInfo = NtDll.GetSystemHandleInformation();
            SYSTEM_CACHE_INFORMATION cacheInfo = NtDll.GetSystemCacheInformation();
            List<SYSTEM_PROCESS_INFORMATION> processInfos = NtDll.GetSystemProcessInformation();

            // Totals come from walking the full process list: three processes with 4, 10 and 2
            // threads give ProcessCount 3 and ThreadCount 16.
            UInt32 processCount = 0;
            UInt32 threadCount = 0;

            foreach (SYSTEM_PROCESS_INFORMATION pi in processInfos)
            {
                processCount++;
                threadCount += pi.ThreadCount;
            }

            // Must come before the byte conversions below.
            _currentSnapshot.PageSize = basicInfo.PhysicalPageSize;

            _currentSnapshot.CommitTotal = perfInfo.TotalCommittedPages;
            _currentSnapshot.CommitLimit = perfInfo.TotalCommitLimit;
            _currentSnapshot.CommitPeak = perfInfo.PeakCommitment;
            _currentSnapshot.PhysicalTotal = basicInfo.NumberOfPhysicalPages * _currentSnapshot.PageSize;
            _currentSnapshot.PhysicalAvailable = perfInfo.AvailablePages * _currentSnapshot.PageSize;
            _currentSnapshot.SystemCache = cacheInfo.TransitionSharedPages * _currentSnapshot.PageSize;
            _currentSnapshot.KernelPaged = perfInfo.PagedPoolUsage * _currentSnapshot.PageSize;
            _currentSnapshot.KernelNonpaged = perfInfo.NonPagedPoolUsage * _currentSnapshot.PageSize;
            // Derived rather than read, so it depends on the two fields above being set first.
            _currentSnapshot.KernelTotal = _currentSnapshot.KernelPaged + _currentSnapshot.KernelNonpaged;
            _currentSnapshot.HandleCount = handleInfo.NumberOfHandles;
            _currentSnapshot.ProcessCount = processCount;
            _currentSnapshot.ThreadCount = threadCount;
        }

        private void GetProcessorAndSystemTimes()
        {
            long idleTime;
            long kernelTime;
            long userTime;

            idleTime = 0L;
            kernelTime = 0L;
            userTime = 0L;

            // The aggregate SYSTEM_PROCESSORTIMES structure can't be cast, as
            // it contains a fixed-size array longer than 64 entries.  For this
            // reason, I had to implement a new method to collect processor
            // information.
            List<SYSTEM_PROCESSOR_TIMES> spt = NtDll.GetSystemProcessorTimeInformation();

            // ProcessorCount always equals the length of Processors.
            _currentSnapshot.ProcessorCount = (uint)spt.Count;
            _currentSnapshot.Processors = new ProcessorSnapshot[spt.Count];

            // Totals are sums over all processors, so they grow faster than wall-clock time: two
            // processors each idle for 10 minutes add 20 minutes of IdleTime.
            for (int i = 0; i < spt.Count; i++)
            {
                kernelTime += spt[i].KernelTime;
                userTime += spt[i].UserTime;
                idleTime += spt[i].IdleTime;

                _currentSnapshot.Processors[i] = new ProcessorSnapshot();
                _currentSnapshot.Processors[i].KernelTime = TimeSpan.FromTicks(spt[i].KernelTime);
                _currentSnapshot.Processors[i].UserTime = TimeSpan.FromTicks(spt[i].UserTime);
                _currentSnapshot.Processors[i].IdleTime = TimeSpan.FromTicks(spt[i].IdleTime);
            }

            _currentSnapshot.IdleTime = TimeSpan.FromTicks(idleTime);
            _currentSnapshot.KernelTime = TimeSpan.FromTicks(kernelTime);
            _currentSnapshot.UserTime = TimeSpan.FromTicks(userTime);
        }

        private void GetTimeOfDayInfo()
        {
            SYSTEM_TIME_OF_DAY_INFORMATION timeOfDay = NtDll.GetSystemTimeOfDayInformation();
            // Both times are converted as UTC, so their Kind is Utc.
            _currentSnapshot.BootTime = DateTime.FromFileTimeUtc(timeOfDay.BootTime);
            _currentSnapshot.CurrentTime = DateTime.FromFileTimeUtc(timeOfDay.CurrentTime);
        }

        private void GetWinStationLoadInformation()
        {
            // Load data is read once, before the session-count attempts, and supplies the
            // disconnected and capacity fields below.
            WINSTATIONLOADINDICATORDATA wlid = WinSta.GetWinStationLoad();
            uint currentSessionCount = _currentSnapshot.SessionCount;
            
            try
            {
                // A Win32Exception gets one retry. Any other exception leaves this method.
                _currentSnapshot.SessionCount = (uint)WtsApi.GetSessionCount(WtsApi.WTS_CURRENT_SERVER_HANDLE);
            }
            catch (System.ComponentModel.Win32Exception)
            {
                // If this doesn't work, try once more to make sure it isn't a collision with
                // multiple monitors...
                try
                {
                    _currentSnapshot.SessionCount = (uint)WtsApi.GetSessionCount(WtsApi.WTS_CURRENT_SERVER_HANDLE);

                }
                catch (System.ComponentModel.Win32Exception)
                {
                    // In the event of absolute failure, keep the previous sessions count to
                    // maintain monitoring consistency
                    _currentSnapshot.SessionCount = currentSessionCount;
                }
            }

            _currentSnapshot.DisconnectedSessions = (uint)wlid.DisconnectedSessions;
            _currentSnapshot.RemainingSessionCapacity = (uint)wlid.RemainingSessionCapacity;
        }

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
}
