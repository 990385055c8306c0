/*
 * Describes a stored driver profile: descriptive text, a devmode byte blob and a printer name,
 * tied to a SavedDriver that the constructor creates.
 */
using System;
using Custom_Controls.PrinterProfiles.Drivers;

namespace Custom_Controls.PrinterProfiles.DriverProfiles
{
	public class DriverProfile
	{
		public Guid DriverProfileID { get; set; }
		public SavedDriver Driver { get; set; }
		public Guid DriverID
		{
			// Forwards to Driver.Id, so both accessors throw if Driver is set to null.
			get => Driver.Id;
			set => Driver.Id = value;
		}
		public string Name { get; set; }
		public string Description { get; set; }
		public string Creator { get; set; }
		public byte[] Devmode { get; set; }
		public string ReferencingObjectName { get; set; }

		public string PrinterName { get; set; }

		public DriverProfile()
		{
			Driver = new SavedDriver();
		}

		public static readonly string ADMIN_CREATOR_NAME = Beldemex.Library.Properties.Resources.AdminCreatorName;
	}
}
