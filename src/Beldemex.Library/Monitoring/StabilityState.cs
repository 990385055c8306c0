/*
 * Flags that combine ignored, priority-managed and CPU-managed states, with zero meaning normal.
 */
using System;

namespace Beldemex.Library.Monitoring
{
    [Flags]
    public enum StabilityState
    {
        Normal = 0x0,
        Ignored = 0x1,
        PriorityManaged = 0x2,
        CpuManaged = 0x4,

    }
}
