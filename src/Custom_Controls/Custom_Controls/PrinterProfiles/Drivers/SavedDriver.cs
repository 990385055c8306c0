/*
 * Plain driver details, plus the database Id that GetSavedDriverForPrinter fills in.
 */
using System;

namespace Custom_Controls.PrinterProfiles.Drivers
{
	public class SavedDriver : IDriverDetails
	{
		public Guid Id { get; set; }
		public string Name { get; set; }
		public string Environment { get; set; }
		public string Version { get; set; }
	}
}
