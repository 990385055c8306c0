using System;

namespace Beldemex.Library.Monitoring
{
    [Serializable]
    public struct ServerSnapshot
    {
        public int ID;                              // Snapshot of which server is is representing.
        /// <summary>
        /// CPUUsage is a fraction. It is scaled by 100 and shown with at least two digits and no
        /// decimals: 0.456 gives "46", 0.05 gives "05", 1.5 gives "150".
        /// </summary>
        public string CPUUsageString { get { return String.Format("{0:#00}", (double)CPUUsage*100.0); } }              // Percent CPU usage (100.0% is 100)
        /// <summary>
        /// Used share of physical memory as a whole percentage: 8 GiB total with 2 GiB available
        /// gives 0.75, shown as "75".
        /// </summary>
        public string PhysicalMemUsageString { get { float usage = ((float)(PhysicalTotal - PhysicalAvailable)/(float)PhysicalTotal); return String.Format("{0:#00}", usage*100.0f); } }              // Percent memory usage (100.0% is 100)
        /// <summary>
        /// ServerMonitor sets this to the number of entries in Processors.
        /// </summary>
        public uint ProcessorCount;                 // Number of CPUs on the system, includes hyperthreaded CPUs.
        public ProcessorSnapshot[] Processors;      // Information about each processor, live.

        public UInt64 CommitTotal;                  // Physical + Page file bytes committed (i.e. swap utilization)
        public UInt64 CommitLimit;                  // Physical + Page file bytes available (i.e. max virtual memory)
        public UInt64 CommitPeak;                   // Maximum physical + page file bytes used (i.e. maximum swap utilization)

        /// <summary>
        /// ServerMonitor fills both physical fields as page counts multiplied by PageSize.
        /// </summary>
        public UInt64 PhysicalTotal;                // Physical bytes installed on the system
        public UInt64 PhysicalAvailable;            // Physical bytes available for programs and system use
        public UInt64 SystemCache;                  // Physical bytes used as system cache

        public UInt64 KernelTotal;                  // Paged + Nonpaged pool memory utilized
        public UInt64 KernelPaged;                  // Paged pool memory utilized
        public UInt64 KernelNonpaged;               // Nonpaged memory utilized

        public UInt64 PageSize;                     // Size in bytes of a memory page used during the last measurement

        public UInt32 HandleCount;                  // Total system handle count at last measurement
        public UInt32 ProcessCount;                 // Total process count at last measurement
        public UInt32 ThreadCount;                  // Total thread count at last measurement
        public UInt32 SessionCount;                 // Number of terminal services sessions connected or in degraded connect state at last measurement
        public UInt32 DisconnectedSessions;         // The number of terminal services sessions in disconnected state at last measurement
        public UInt32 RemainingSessionCapacity;     // Number of terminal sessions the server can support without impacting performance at last measurement

        /// <summary>
        /// ServerMonitor fills BootTime and CurrentTime with DateTimeKind.Utc values.
        /// </summary>
        public DateTime BootTime;                   // Serverwide time at which the computer was last started
        public DateTime CurrentTime;                // Current local time maintained by the computer
        public DateTime SnapshotServerTime;         // The time at which the snapshot was generated on the Terminal Server
        public DateTime SnapshotDBTime;             // The time at which the snapshot was refreshed in the Monitor Table

        /// <summary>
        /// These are sums over every processor, so on a multi-processor server they can exceed the
        /// elapsed wall-clock time.
        /// </summary>
        public TimeSpan IdleTime;                   // Time spent executing the system idle thread
        public TimeSpan KernelTime;                 // Time spent in kernel mode
        public TimeSpan UserTime;                   // Time spent in user mode

        public decimal CPUUsage;                    // Percentage of one our cores this system is using on average (0.0 is 0%, 1.0 is 100%)
        public decimal KernelUsage;                 // Percentage of time spent in kernel mode during the capture period (0.0 is 0%, 1.0 is 100%)
        public decimal Load;                        // Percent load based on session count over capacity.

        /// <summary>
        /// Load is formatted as is, without the ×100 used by the other strings, so a Load of 42.4
        /// gives "42".
        /// </summary>
        public string LoadString { get { return String.Format("{0:#00}", Load); } }
    }
}
