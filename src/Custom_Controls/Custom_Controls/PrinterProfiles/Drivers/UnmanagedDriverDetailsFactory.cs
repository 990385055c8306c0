/*
 * Wraps the native driver handle for a printer, obtained through the imports, in an
 * UnmanagedDriver, which frees it in its finalizer.
 */
using System;
using System.Threading.Tasks;

namespace Custom_Controls.PrinterProfiles.Drivers
{
	public class UnmanagedDriverDetailsFactory : IDriverDetailsFactory
	{
		private readonly IUnmanagedDriverImports _imports;

		public UnmanagedDriverDetailsFactory( IUnmanagedDriverImports imports )
		{
			_imports = imports;
		}

		public async Task<IDriverDetails> CreateDriverDetails( string printerName )
		{
			IntPtr driverPointer = await _imports.CreateDriver( printerName );
			// A zero handle means no driver was obtained.
			if( driverPointer == IntPtr.Zero )
			{
				throw new Exception( "Failed to get driver for printer." );
			}

			return new UnmanagedDriver( driverPointer, _imports );
		}
	}
}
