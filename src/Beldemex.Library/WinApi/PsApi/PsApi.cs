/*
 * Wraps psapi.dll calls that read one process's memory counters or system-wide performance
 * figures. Each public method sets the structure's cb to its marshaled size, passes that byte
 * count to the native call, and turns a false return into a Win32Exception built from the last
 * Win32 error.
 */
using System.ComponentModel;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Security;

namespace Beldemex.Library.WinApi.PsApi
{
	public static class PsApi
	{

		public static PROCESS_MEMORY_COUNTERS GetProcessMemoryCounters(SafeProcessHandle processHandle)
		{
			PROCESS_MEMORY_COUNTERS result = new PROCESS_MEMORY_COUNTERS();
			result.cb = Marshal.SizeOf(result);

			if (!NativeMethods.GetProcessMemoryInfo(processHandle, out result, result.cb))
			{
				// The parameterless constructor picks up the error code saved by the failed call,
				// which needs SetLastError on the import.
				throw new Win32Exception();
			}

			return result;
		}

		public static PROCESS_MEMORY_COUNTERS_EX GetProcessMemoryCountersEx(SafeProcessHandle processHandle)
		{
			PROCESS_MEMORY_COUNTERS_EX result = new PROCESS_MEMORY_COUNTERS_EX();
			// The extended structure is larger, and this byte count is what lets
			// GetProcessMemoryInfo fill its extra fields.
			result.cb = Marshal.SizeOf(result);

			if (!NativeMethods.GetProcessMemoryInfo(processHandle, out result, result.cb))
			{
				throw new Win32Exception();
			}

			return result;
		}

		public static PERFORMANCE_INFORMATION GetPerformanceInfo()
		{
			PERFORMANCE_INFORMATION result = new PERFORMANCE_INFORMATION();
			result.cb = Marshal.SizeOf(result);

			if (!NativeMethods.GetPerformanceInfo(out result, result.cb))
			{
				throw new Win32Exception();
			}

			return result;
		}

		/// <summary>
		/// Skips the runtime security stack walk on each call into these imports.
		/// </summary>
		[SuppressUnmanagedCodeSecurity]
		private class NativeMethods
		{
			[DllImport("psapi.dll", EntryPoint = "GetProcessMemoryInfo", SetLastError = true)]
			public static extern bool GetProcessMemoryInfo(
				[In]SafeProcessHandle hProcess,
				out PROCESS_MEMORY_COUNTERS ppsMemCounters,
				[In]int cb
			);

			/// <summary>
			/// Same native entry point as above; overloading on the out type lets one function fill
			/// either structure.
			/// </summary>
			[DllImport("psapi.dll", EntryPoint = "GetProcessMemoryInfo", SetLastError = true)]
			public static extern bool GetProcessMemoryInfo(
				[In]SafeProcessHandle hProcess,
				out PROCESS_MEMORY_COUNTERS_EX ppsMemCounters,
				[In]int cb
			);

			/// <summary>
			/// arraySizeBytes counts bytes, not elements, and bytesCopied divided by sizeof(int)
			/// gives the number of IDs written.
			/// </summary>
			[DllImport("psapi.dll", EntryPoint = "EnumProcesses", SetLastError = true)]
			public static extern bool EnumProcesses(
				[In, Out, MarshalAs(UnmanagedType.LPArray)] int[] processIds,
				[In]int arraySizeBytes,
				out int bytesCopied
			);

			[DllImport("psapi.dll", EntryPoint = "GetPerformanceInfo", SetLastError = true)]
			public static extern bool GetPerformanceInfo(
				out PERFORMANCE_INFORMATION performanceInformation,
				[In]int cb
			);
		}

	}
}
