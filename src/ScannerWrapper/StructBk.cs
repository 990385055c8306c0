/*
 * Holds a native C++ class as an opaque 36-byte value.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 36)]
[NativeCppClass]
internal struct StructBk
{
  private int _data;
}
