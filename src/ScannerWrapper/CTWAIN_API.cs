/*
 * Holds a native C++ class as an opaque 440-byte value.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 440)]
[UnsafeValueType]
internal struct CTWAIN_API
{
  private long _data;
}
