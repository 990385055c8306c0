/*
 * Reads a T out of unmanaged memory with Marshal.PtrToStructure, either at the pointer or at a
 * byte offset past it.
 */
using System;
using System.Runtime.InteropServices;

namespace Beldemex.Library
{
	public static class Marshaler<T> where T : new()
	{
		static public T MarshalPtr(IntPtr ptr)
		{
			return (T)Marshal.PtrToStructure(ptr, typeof(T));
		}

		static public T MarshalPtr(IntPtr ptr, int ofs)
		{
			IntPtr ptrNew = new IntPtr(ptr.ToInt64() + ofs);
			return (T)Marshal.PtrToStructure(ptrNew, typeof(T));
		}
	}
}
