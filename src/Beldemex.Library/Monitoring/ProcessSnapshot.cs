using System;
using Beldemex.Library.Monitoring;
using System.Runtime.Serialization;

namespace Beldemex.Library.Monitoring
{
    /// <summary>
    /// Temporal processes snapshot at a given instant.  The snapshot is not
    /// usually considered to be 100% accurate and only presents its readings as
    /// approximations of the readings that existed at its creation time.  The
    /// creation time is also dependent on the Last* counters, indicating the
    /// last snapshot taken in the event the counters were not needed during
    /// this tenure.
    /// </summary>
    [Serializable]
    public struct ProcessSnapshot : IBinderSerializable
    {
        // Information Metrics, can be cast directly from ProcessInformation struct

        public string ImageName;    // Name of the Image selected, not unique in a service cluster
        public int Pid;             // Process identifier, unique in a service cluster
        public int SessionID;       // Terminal Services Session ID, 0-65537, services counted as user 0.


        // Security Metrics

        public IntPtr UserSID;      // SID of the process owner.  This doesn't work in
                                    // Server 2003/XP and I don't know why.
        public string UserName;     // Username of the process owner, or
                                    // SYSTEM if the process is idle/system.


        // General System Metrics (Updated on each pass)

        public float CPUUsage;  // CPU Usage, as a percentage of one core.  Works
                                // like Sysinternals/Taskmgr/Powershell get-process,
                                // so that one core pegged shows up to be 1.00, or
                                // 100%, but 24 cores pegged shows to be 24.00.
                                // This appears to be calculated outside the BBX
                                // system, so that high use of the Task Manager will 
                                // cause the CPU use to be higher than normal.

        // Memory metrics
        public UInt32 PageFaultCount;
        /// <summary>
        /// Byte counts, widened to 64 bits by both update paths.
        /// </summary>
        public UInt64 PeakWorkingSetSize;
        public UInt64 WorkingSetSize;
        public UInt64 QuotaPeakPagedPoolUsage;
        public UInt64 QuotaPagedPoolUsage;
        public UInt64 QuotaPeakNonPagedPoolUsage;
        public UInt64 QuotaNonPagedPoolUsage;
        public UInt64 PageFileUsage;
        public UInt64 PeakPageFileUsage;


        // Process Metrics
        public UInt32 ThreadCount;
        /// <summary>
        /// Only the process-list update sets ThreadCount, HandleCount and BasePriority. The
        /// handle-based update keeps their previous values.
        /// </summary>
        public UInt32 HandleCount;
        public Int32 BasePriority;


        // Timers, including CPU Time (Updated each pass)
        public DateTime CreationTime;       // Time process started
        /// <summary>
        /// Only the handle-based update sets ExitTime, so it stays at its default for processes
        /// updated only from the process list.
        /// </summary>
        public DateTime ExitTime;           // Time process exited
        public TimeSpan KernelTime;         // Current Kernel Time
        public TimeSpan UserTime;           // Current User Time
        /// <summary>
        /// These hold the values from the previous update, so KernelTime minus LastKernelTime is
        /// the kernel time used during the last period.
        /// </summary>
        public TimeSpan LastKernelTime;     // Last Kernel Time
        public TimeSpan LastUserTime;       // Last User Time

        // Calculated timers (lazy-evaluated)
        public TimeSpan CpuTime { get { return (UserTime + KernelTime); } }

        /// <summary>
        /// Each access returns a new binder instance.
        /// </summary>
        SerializationBinder IBinderSerializable.DefaultBinder
        {
            get
            {
                return new IgnoreVersionSerializationBinder();
            }
        }
    }
}
