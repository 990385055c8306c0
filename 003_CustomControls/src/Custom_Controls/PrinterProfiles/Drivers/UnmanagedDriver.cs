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
		public string Name => _imports.GetDriverName( _driverPointer );
		public string Environment => _imports.GetDriverEnvironment( _driverPointer );
		public string Version => _imports.GetDriverVersion( _driverPointer );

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
	}
}
