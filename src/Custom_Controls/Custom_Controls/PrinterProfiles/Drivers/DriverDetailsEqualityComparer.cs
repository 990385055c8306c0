/*
 * Treats two driver details as equal when their Name, Environment and Version strings all match,
 * whatever their concrete type.
 */
using System.Collections.Generic;

namespace Custom_Controls.PrinterProfiles.Drivers
{
	public class DriverDetailsEqualityComparer : IEqualityComparer<IDriverDetails>
	{
		public bool Equals( IDriverDetails x, IDriverDetails y )
		{
			return x != null && y != null && x.Name == y.Name && x.Environment == y.Environment && x.Version == y.Version;
		}

		public int GetHashCode( IDriverDetails obj )
		{
			if( obj == null )
			{
				return 0;
			}

			// Lets the 17/31 multiply-add wrap around on overflow instead of throwing in a checked
			// build.
			unchecked
			{
				int hash = 17;
				hash = hash * 31 + ( obj.Name?.GetHashCode() ?? 0 );
				hash = hash * 31 + ( obj.Environment?.GetHashCode() ?? 0 );
				hash = hash * 31 + ( obj.Version?.GetHashCode() ?? 0 );
				return hash;
			}
		}
	}
}
