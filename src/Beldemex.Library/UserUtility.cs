using System;
using System.Collections.Generic;
using System.Security;
using System.Security.Claims;
using System.Security.Principal;

namespace Beldemex.Library
{
    public static class UserUtility
    {

        /// <summary>
        /// Returns true only when a claim of the current Windows identity matches the
        /// BUILTIN\Administrators SID.
        /// </summary>
        public static bool IsUserMemberOfAdministratorsGroup()
        {
            // get the current user's identity
            try
            {
                using (var identity = WindowsIdentity.GetCurrent())
                {
                    // create a SecurityIdentifier object which is the SID for the BuiltinAdministrators SID
                    var sid = new SecurityIdentifier(WellKnownSidType.BuiltinAdministratorsSid, null);

                    // check if the array of user claims (user groups)
                    // contain a claim to the group represented by the sid created above
                    var claims = new List<Claim>(identity.UserClaims);
                    // The match is string containment of the SID's text form inside each claim
                    // value.
                    var actualClaim = claims.Find(p => p.Value.Contains(sid.Value));
                    if (actualClaim != null)
                        return true;
                }
            }
            catch (SecurityException)
            {
            }

            return false;
        }
    }
}
