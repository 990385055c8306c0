/*
 * Holds a native C++ class as an opaque 88-byte value.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 88)]
[NativeCppClass]
[UnsafeValueType]
internal struct StructBb
{
  private long _data;
}
