/*
 * Adds a byte offset to an IntPtr, using 32-bit arithmetic in a 32-bit process and 64-bit
 * arithmetic in a 64-bit one. Any other pointer size throws NotSupportedException.
 */
using System;


namespace Beldemex.Library
{
	public static class Pointer
	{
		public static IntPtr Offset(IntPtr src, int offsetAmount)
		{
			int sizePointer = IntPtr.Size;
			IntPtr ptrNew;

			switch (sizePointer)
			{
				case 4:
					ptrNew = new IntPtr(src.ToInt32() + offsetAmount);
					break;

				case 8:
					ptrNew = new IntPtr(src.ToInt64() + offsetAmount);
					break;

				default:
					throw new NotSupportedException("Surprise!  This is running on a machine where pointers are " + IntPtr.Size + " bytes and arithmetic doesn't work in .NET on them.");
			}

			return ptrNew;
		}

		public static IntPtr Offset(IntPtr src, long offsetAmount)
		{
			int sizePointer = IntPtr.Size;
			IntPtr ptrNew;
			long ptrNewValue;

			switch (sizePointer)
			{
				case 4:
					ptrNewValue = src.ToInt64();

					// The long overload checks the sum against Int32.MaxValue before building the
					// pointer and throws OverflowException when it is larger.
					if (ptrNewValue + offsetAmount > Int32.MaxValue)
					{
						throw new OverflowException("Resultant IntPtr would be larger than int.MaxSize.");					
					}

					ptrNew = new IntPtr(src.ToInt32() + offsetAmount);
					break;

				case 8:
					ptrNew = new IntPtr(src.ToInt64() + offsetAmount);
					break;

				default:
					throw new NotSupportedException("Surprise!  This is running on a machine where pointers are " + IntPtr.Size + " bytes and arithmetic doesn't work in .NET on them.");
			}

			return ptrNew;
		}
	}
}
