/*
 * Looks up a printer's driver through the details factory. GetSavedDriverForPrinter also resolves
 * that driver to a ManagedDrivers ID, inserting a row the first time the driver is seen. It then
 * copies the name, environment and version strings into a plain SavedDriver.
 */
using System.Threading.Tasks;
using Beldemex.Library.Logging;

namespace Custom_Controls.PrinterProfiles.Drivers
{
	public class LocalPrinterDriverQuerier
	{
		private readonly SQLDriverRepository _driverRepository;
		private readonly IDriverDetailsFactory _driverDetailsFactory;

		public LocalPrinterDriverQuerier( SQLDriverRepository driverRepository, IDriverDetailsFactory driverDetailsFactory )
		{
			_driverRepository = driverRepository;
			_driverDetailsFactory = driverDetailsFactory;
		}

		public async Task<string> GetDriverNameForPrinter( string printerName )
		{
			IDriverDetails driverDetails = await _driverDetailsFactory.CreateDriverDetails( printerName );
			return driverDetails.Name;
		}

		public async Task<IDriverDetails> GetDriverDetailsForPrinter( string printerName )
		{
			IDriverDetails driverDetails = await _driverDetailsFactory.CreateDriverDetails( printerName );
			return driverDetails;
		}

		public async Task<SavedDriver> GetSavedDriverForPrinter( Logger logger, string printerName )
		{
			logger.LogMessage( MessageLogLevel.Verbose, "Enter" );
			IDriverDetails printerDriverDetails = await _driverDetailsFactory.CreateDriverDetails( printerName );
			// Create runs only when GetDriverId yields null, meaning either no row or a value that
			// is not a Guid; the Guid it generates becomes the Id.
			var savedDriverId = await _driverRepository.GetDriverId( logger, printerDriverDetails ) ?? await _driverRepository.Create( logger, printerDriverDetails );
			logger.LogMessage( MessageLogLevel.Verbose, "Exit" );

			return new SavedDriver()
			{
				Id = savedDriverId,
				Name = printerDriverDetails.Name,
				Environment = printerDriverDetails.Environment,
				Version = printerDriverDetails.Version
			};
		}
	}
}
