/*
 * Holds a native C++ class as an opaque 68-byte value.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 68)]
[NativeCppClass]
[UnsafeValueType]
internal struct StructBr
{
  private long _data;
}
