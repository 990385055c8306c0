/*
 * Holds a native C++ class as an opaque 28-byte value.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 28)]
internal struct StructBi
{
  private int _data;
}
