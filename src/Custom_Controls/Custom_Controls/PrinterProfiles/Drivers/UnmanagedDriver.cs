using System;

namespace Custom_Controls.PrinterProfiles.Drivers
{
	public class UnmanagedDriver : IDriverDetails
	{
		private readonly IntPtr _driverPointer;
		private readonly IUnmanagedDriverImports _imports;

		/// <summary>
		/// Each property read calls into the native imports again; values are not cached.
		/// </summary>
		public string Name => KeepAlive( _imports.GetDriverName( _driverPointer ) );
		public string Environment => KeepAlive( _imports.GetDriverEnvironment( _driverPointer ) );
		public string Version => KeepAlive( _imports.GetDriverVersion( _driverPointer ) );

		public UnmanagedDriver( IntPtr driverPointer, IUnmanagedDriverImports imports )
		{
			_driverPointer = driverPointer;
			_imports = imports;
		}

		/// <summary>
		/// The native driver behind the pointer is released only when the garbage collector
		/// finalizes this object.
		/// </summary>
		~UnmanagedDriver()
		{
			_imports.DeleteDriver( _driverPointer );
		}

		/// <summary>
		/// Returns a native call's result once the call has ended, keeping this object, and so
		/// its finalizer, away from the driver until then.
		/// </summary>
		private string KeepAlive( string result )
		{
			GC.KeepAlive( this );
			return result;
		}
	}
}
