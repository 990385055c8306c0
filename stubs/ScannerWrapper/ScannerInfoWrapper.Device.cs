// Stand-in for the scanner wrapper's device information (see StandInDevices) and for the native
// object that ScannerInfoWrapper frees.
using System.Runtime.InteropServices;

namespace ScannerWrapper
{
    public partial class ScannerInfoWrapper
    {
        public unsafe ScannerInfoWrapper()
        {
            _infoProvider = (NativeScannerInfo*)Marshal.AllocHGlobal(sizeof(NativeScannerInfo));
        }

        public TwainInfo GetTwainInfo(ClientScanner scanner)
        {
            string[] device = StandInDevices.Attached(scanner);
            return new TwainInfo(device[4], device[5], device[6], device[7], device[8]);
        }

        public WiaInfo GetWiaInfo(ClientScanner scanner)
        {
            string[] device = StandInDevices.Attached(scanner);
            return new WiaInfo(device[4], device[5], device[6], device[7]);
        }
    }
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct NativeScannerInfo
{
    private long _data;
}

internal static class Module1
{
    public static unsafe void delete(void* pointer, ulong size)
    {
        Marshal.FreeHGlobal((System.IntPtr)pointer);
    }
}
