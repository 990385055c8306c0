/*
 * Holds a native C++ class as an opaque 36-byte value.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 36)]
[UnsafeValueType]
[NativeCppClass]
internal struct StructBe
{
  private long _data;
}
