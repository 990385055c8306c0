using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

/// <summary>
/// Managed code reserves this byte count, so it must match the native type's size.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 24)]
[NativeCppClass]
internal struct NativeCapabilitiesTester
{
  private long _data;
}
