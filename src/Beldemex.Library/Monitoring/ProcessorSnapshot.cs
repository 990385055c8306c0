/*
 * Holds idle, kernel and user processor times next to decimal CPU and kernel usage figures.
 */
using System;

namespace Beldemex.Library.Monitoring
{
    public struct ProcessorSnapshot
    {
        public TimeSpan IdleTime;
        public TimeSpan KernelTime;
        public TimeSpan UserTime;

        public decimal CPUUsage;

        public decimal KernelUsage;
    }
}
