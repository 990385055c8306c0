/*
 * Carries one license feature's display fields as text for usage rows; the constructor sets every
 * field to an empty string so that none starts out null.
 */
using System;
using Beldemex.Library.Licensing.Properties;
namespace Beldemex.Library.Licensing.Models
{
    public class UsageData
    {
        public UsageData()
        {
            Name = string.Empty;
            LicenseType = string.Empty;
            ExpirationDate = string.Empty;
            Version = string.Empty;
            LicenseCount = string.Empty;
        }

        public string Name { get; set; }
        public string LicenseType { get; set; }
        public string ExpirationDate { get; set; }
        public string Version { get; set; }
        public string LicenseCount { get; set; }
    }
}
