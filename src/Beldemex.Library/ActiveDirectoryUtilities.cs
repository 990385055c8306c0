/*
 * Looks up Active Directory objects by GUID and group members by group name, and turns them into
 * readable names. GetCommonName is static and uncached: it binds by GUID in the default domain,
 * then in the forest's trusted domains, and formats the entry according to its schema class.
 * GetFriendlyNameFromGUID and GetADGroupMembers run on the single shared instance and store
 * results in two dictionaries that nothing here empties, so repeated lookups skip the directory.
 * Friendly names are parsed from the distinguished name after its forward slashes are escaped, not
 * read from a name attribute.
 */
using System;
using System.Collections.Generic;
using System.DirectoryServices;
using System.DirectoryServices.AccountManagement;
using System.DirectoryServices.ActiveDirectory;
using System.Linq;
using System.Security.Principal;
using System.Text;
using System.Threading.Tasks;
using Beldemex.Library.Logging;

namespace Beldemex.Library
{
	public class ActiveDirectoryUtilities
	{
		/// <summary>
		/// Cache entry that pairs the parsed friendly name with its distinguished name, so a cache
		/// hit can fill both the return value and the out parameter.
		/// </summary>
		private class NameInfo
		{
			public string FriendlyName { get; set; } = String.Empty;
			public string DN { get; set; } = String.Empty;
		}

		/// <summary>
		/// Private so that Instance is the only object, which makes both caches shared by every
		/// caller.
		/// </summary>
		private ActiveDirectoryUtilities()
		{ }

		private static readonly ActiveDirectoryUtilities _Instance = new ActiveDirectoryUtilities();
		/// <summary>
		/// Keyed by the GUID string exactly as passed, so two formats of one GUID are separate
		/// entries; only successful lookups are stored.
		/// </summary>
		private readonly Dictionary<string, NameInfo> m_DictionaryGuidFriendlyNames = new Dictionary<string, NameInfo>();
		/// <summary>
		/// Looked up by the caller's group name but filled under GroupPrincipal.Name; each value is
		/// the flattened list of nested member DNs.
		/// </summary>
		private readonly Dictionary<string, IEnumerable<string>> m_GroupNamesToGroupMemberDNs = new Dictionary<string, IEnumerable<string>>();

		/// <summary>
		/// Gets the singleton instance
		/// </summary>
		public static ActiveDirectoryUtilities Instance
		{
			get
			{
				return _Instance;
			}
		}

		/// <summary>
		/// Gets Common Name of the supplied guid for user, computers and organizational units
		/// </summary>
		/// <param name="guid">guid of user, container, organizational unit, etc.</param>
		/// <returns>common name of user, container, or organizational unit</returns>
		public static string GetCommonName(string guid)
		{
			// Starts as the input, so a GUID that cannot be parsed or found, or any exception
			// during the lookup, makes the method return the GUID itself.
			string commonName = guid;
			DirectoryEntry entry = null;
			try
			{
				// Guid.ToByteArray stores the first three groups little-endian, so the octet
				// string has those bytes reversed before it goes into the binding path.
				string octectGuid = ConvertGuidToOctets(guid);
				entry = GetDEFromAllDomains(octectGuid);
				if (entry != null)
				{
					if (entry.SchemaClassName.Equals("user"))
					{
						string upn = string.Empty;
						if (entry.Properties.Contains("userPrincipalName"))
						{
							upn = string.Format(" [{0}]", entry.Properties["userPrincipalName"].Value.ToString());
						}
						string name = string.Empty;
						if (entry.Properties.Contains("displayName"))
						{
							name = entry.Properties["displayName"].Value.ToString();
						}
						else
						{
							name = entry.Properties["name"].Value.ToString();
						}
						commonName = string.Format("{0}{1}", name, upn);
					}
					else if (entry.SchemaClassName.Equals("computer"))
					{
						// Computers follow the user pattern, with the DNS host name as the
						// bracketed suffix.
						string dnsHostName = string.Empty;
						if (entry.Properties.Contains("dNSHostName"))
						{
							dnsHostName = string.Format(" [{0}]", entry.Properties["dNSHostName"].Value.ToString());
						}
						string name = string.Empty;
						if (entry.Properties.Contains("displayName"))
						{
							name = entry.Properties["displayName"].Value.ToString();
						}
						else
						{
							name = entry.Properties["name"].Value.ToString();
						}
						commonName = string.Format("{0}{1}", name, dnsHostName);
					}
					else if (entry.SchemaClassName.Equals("organizationalUnit"))
					{
						//Organizational Unit
						if (entry.Properties.Contains("ou"))
						{
							commonName = entry.Properties["ou"].Value.ToString();
						}
						else
						{
							commonName = entry.Properties["name"].Value.ToString();
						}
					}
					else
					{
						// Any other class, such as a group, uses displayName or name alone.
						if (entry.Properties.Contains("displayName"))
						{
							commonName = entry.Properties["displayName"].Value.ToString();
						}
						else
						{
							commonName = entry.Properties["name"].Value.ToString();
						}
					}
				}
			}
			catch (Exception)
			{
			}
			finally
			{
				// This method owns the entry returned by GetDEFromAllDomains, so it closes it on
				// every path, including after a swallowed exception.
				if (entry != null)
					entry.Close();
			}
			return commonName;
		}

		/// <summary>
		/// Gets the AD Friendly Name based on the guid supplied
		/// </summary>
		/// <param name="guidString"></param>
		/// <returns></returns>
		public string GetFriendlyNameFromGUID(string guidString, out string dn, bool ignoreTrustedDomains)
		{
			dn = string.Empty;
			NameInfo ni;
			// A cache hit skips the directory entirely; misses, including lookups that failed
			// before, query the directory again on every call.
			if (!m_DictionaryGuidFriendlyNames.TryGetValue(guidString, out ni))
			{
				try
				{
					string friendlyName = string.Empty;
					bool found = false;
					// First look in the default domain
					string ldapPath = string.Format("LDAP://<GUID={0}>", guidString);
					// A serverless GUID path binds to the current domain. Otherwise ldapPath is
					// rebuilt for each trust and keeps the last path tried, and found marks
					// whether that path is the hit.
					if (DirectoryEntry.Exists(ldapPath))
					{
						found = true;
					}
					else if (!ignoreTrustedDomains)
					{
						// Second look in the trusted domains
						Domain domain = Domain.GetCurrentDomain();
						if (domain != null)
						{
							TrustRelationshipInformationCollection trustInfoCollection = domain.GetAllTrustRelationships();
							// Only the current domain's outbound trusts are tried here, whereas
							// GetCommonName walks the forest's outbound and bidirectional trusts.
							foreach (TrustRelationshipInformation trustInfo in trustInfoCollection.Cast<TrustRelationshipInformation>().Where(x => x.TrustDirection == TrustDirection.Outbound))
							{
								ldapPath = string.Format("LDAP://{0}/<GUID={1}>", trustInfo.TargetName, guidString);
								if (DirectoryEntry.Exists(ldapPath))
								{
									found = true;
									break;
								}
							}
						}
					}
					if (found)
					{
						using (DirectoryEntry entry = new DirectoryEntry(ldapPath))
						{
							if (entry != null)
							{
								// The friendly name comes from parsing distinguishedName, so it
								// follows GetFriendlyName's rules rather than any name attribute.
								dn = entry.Properties["distinguishedName"].Value.ToString();
								friendlyName = GetFriendlyName(dn);
								ni = new NameInfo() { FriendlyName = friendlyName, DN = dn };
								m_DictionaryGuidFriendlyNames.Add(guidString, ni);
							}
						}
					}
				}
				catch (Exception)
				{
					// Its ok to catch all exceptions. It will occur quite frequently
				}
			}

			// On a miss ni is still null, so both outputs become empty strings.
			dn = ni?.DN ?? string.Empty;
			return ni?.FriendlyName ?? string.Empty;
		}

		/// <summary>
		/// Returns an empty list for a null or empty name, or for a group that FindByIdentity does
		/// not find. A cached hit on the caller's string needs no directory call. Because the walk
		/// caches under GroupPrincipal.Name, an identity in another form, such as a SAM account
		/// name, still costs a FindByIdentity on each call but then reuses the stored list.
		/// </summary>
		public async Task<IEnumerable<string>> GetADGroupMembers(Logger logger, string groupName)
		{
			logger.LogMessage(MessageLogLevel.Debug, "Enter");
			IEnumerable<string> foundMemberDNs = null;

			if (!string.IsNullOrEmpty(groupName)
				&& !m_GroupNamesToGroupMemberDNs.TryGetValue(groupName, out foundMemberDNs))
			{
				// FindByIdentity blocks, so it runs on the thread pool; the context and the group
				// are disposed only after the whole walk has finished.
				using (var ctx = new PrincipalContext(ContextType.Domain))
				using (GroupPrincipal group = await Task.Run(() => GroupPrincipal.FindByIdentity(ctx, groupName)))
				{
					foundMemberDNs = await GetADGroupMembersRecursive(logger, group);
				}
			}

			logger.LogMessage(MessageLogLevel.Debug, "Exit");

			return foundMemberDNs ?? new List<string>();
		}

		/// <summary>
		/// Flattens depth-first: each direct member's DN is added, and a nested group's DN is
		/// followed at once by its own members. For example, group A holding user U and group B,
		/// where B holds user V, gives [U, B, V] in the order GetMembers returns them.
		/// alreadySearched is passed down the recursion, so each group GUID is walked at most once
		/// per top-level call.
		/// </summary>
		private async Task<IEnumerable<string>> GetADGroupMembersRecursive(Logger logger, GroupPrincipal group, HashSet<Guid> alreadySearched = null)
		{
			logger.LogMessage(MessageLogLevel.Debug, "Enter");

			alreadySearched = alreadySearched ?? new HashSet<Guid>();
			IEnumerable<string> foundMemberDNs = null;

			if (group != null)
			{
				if (!alreadySearched.Contains(group.Guid.GetValueOrDefault()))
				{
					alreadySearched.Add(group.Guid.GetValueOrDefault());

					// A group whose walk has finished gives its cached list, also to a second group
					// that contains it; a group still being walked (a cycle) gives an empty list. A
					// user in two separate nested groups still appears twice.
					if (!m_GroupNamesToGroupMemberDNs.TryGetValue(group.Name, out foundMemberDNs))
					{
						var foundDNs = new List<string>();

						logger.LogMessage(MessageLogLevel.Debug, "Calling GetMembers");

						PrincipalSearchResult<Principal> members = await Task.Run(() => group.GetMembers());

						foreach (var member in members)
						{
							logger.LogMessage(MessageLogLevel.Debug, "Adding " + member.DistinguishedName + " to foundMemberDNs");
							logger.LogMessage(MessageLogLevel.Debug, "SamAccountName: " + member.SamAccountName);
							logger.LogMessage(MessageLogLevel.Debug, "DisplayName: " + member.DisplayName);
							logger.LogMessage(MessageLogLevel.Debug, "UserPrincipalName: " + member.UserPrincipalName);
							logger.LogMessage(MessageLogLevel.Debug, "Name: " + member.Name);

							foundDNs.Add(member.DistinguishedName);

							if (member is GroupPrincipal memberAsGroup)
							{
								logger.LogMessage(MessageLogLevel.Debug, "Member is group principal, recursing");

								foundDNs.AddRange(await GetADGroupMembersRecursive(logger, memberAsGroup, alreadySearched));
							}
						}

						logger.LogMessage(MessageLogLevel.Debug, "Called GetMembers");
						members.Dispose();

						foundMemberDNs = foundDNs;

						// The stored list includes every nested member, so a later top-level
						// lookup of this group makes no GetMembers calls.
						m_GroupNamesToGroupMemberDNs.Add(group.Name, foundMemberDNs);
					}
				}
				else
				{
					m_GroupNamesToGroupMemberDNs.TryGetValue(group.Name, out foundMemberDNs);
				}
			}

			logger.LogMessage(MessageLogLevel.Debug, "Exit");

			return foundMemberDNs ?? new List<string>();
		}

		/// <summary>
		/// Converts the guid string in to the octet string equivalent for example:
		/// input:"1825b555-3ad7-4681-8a64-64b5d627407c"
		/// output:"55b52518d73a81468a6464b5d627407c"
		/// </summary>
		/// <param name="guidString"></param>
		/// <returns></returns>
		private static string ConvertGuidToOctets(string guidString)
		{
			Guid guid = new Guid(guidString);
			byte[] guidBytes = guid.ToByteArray();
			StringBuilder hexGuid = new StringBuilder();

			// "x2" writes each byte as two lowercase hex digits with no separators, giving 32
			// characters.
			foreach (byte b in guidBytes)
			{
				hexGuid.AppendFormat("{0}", b.ToString("x2"));
			}
			return hexGuid.ToString();
		}

		/// <summary>
		/// Returns the DirectoryEntry object from all domains (if any) based on the Guid supplied
		/// </summary>
		/// <param name="adGuid"></param>
		/// <returns></returns>
		private static DirectoryEntry GetDEFromAllDomains(string adGuid)
		{
			// The caller owns and must close the returned entry; null means neither the default
			// domain nor any trusted domain has the GUID.
			DirectoryEntry qualifiedEntry = null;

			qualifiedEntry = GetDEFromDefaultDomain(adGuid);

			if (qualifiedEntry == null)
			{
				qualifiedEntry = GetDEFromTrustedDomains(adGuid);
			}
			return qualifiedEntry;
		}

		/// <summary>
		/// Returns the DirectoryEntry object from the default domain
		/// </summary>
		/// <param name="adGuid"></param>
		/// <returns></returns>
		private static DirectoryEntry GetDEFromDefaultDomain(string adGuid)
		{
			DirectoryEntry entry = null;
			string ldapPath = string.Format("LDAP://<GUID={0}>", adGuid);
			// Exists only tests the path; on success a new, unclosed entry is returned.
			if (DirectoryEntry.Exists(ldapPath))
			{
				entry = new DirectoryEntry(ldapPath);
			}
			return entry;
		}

		/// <summary>
		/// Get second set of DirectoryEntry object from all trusted foreign domains
		/// </summary>
		/// <param name="adGuid"></param>
		/// <returns></returns>
		private static DirectoryEntry GetDEFromTrustedDomains(string adGuid)
		{
			DirectoryEntry entry = null;
			// Trusts are enumerated at forest level, and the first trusted domain whose path
			// exists wins; inbound-only trusts are skipped.
			using (Forest currentForest = Forest.GetCurrentForest())
			{
				foreach (TrustRelationshipInformation trustRelationshipInfo in currentForest.GetAllTrustRelationships())
				{
					if (trustRelationshipInfo.TrustDirection == TrustDirection.Outbound ||
						trustRelationshipInfo.TrustDirection == TrustDirection.Bidirectional)
					{
						entry = GetDEFromDomain(adGuid, trustRelationshipInfo.TargetName);
						if (entry != null)
							break;
					}
				}
			}
			return entry;
		}

		/// <summary>
		/// Gets the DirectoryEntry object from the supplied domain name
		/// </summary>
		/// <param name="adGuid"></param>
		/// <param name="domain"></param>
		/// <returns></returns>
		private static DirectoryEntry GetDEFromDomain(string adGuid, string domain)
		{
			DirectoryEntry entry = null;
			string ldapPath = string.Format("LDAP://{1}/<GUID={0}>", adGuid, domain);
			if (DirectoryEntry.Exists(ldapPath))
			{
				entry = new DirectoryEntry(ldapPath);
			}
			return entry;
		}

		/// <summary>
		/// Parses the distinguished name and retrieves the display name from it
		/// </summary>
		/// <param name="strDN"></param>
		/// <returns></returns>
		private static string GetFriendlyName(string strDN)
		{
			string friendlyName = string.Empty;
			bool toContinue = true;
			bool domainPart = false;

			int length = strDN.Length;
			int count = 0;
			int prevIndex = 0;

			char currentChar;
			string tokenString = string.Empty;
			string key = string.Empty;
			string val = string.Empty;

			int index;

			// Parsing runs over the escaped copy, so a slash in a value comes back as "\/", and
			// the fallback below returns the escaped DN.
			string escapedForwardSlashesDN = EscapeForwardSlashInDN(strDN);

			// A component ends at a ',' or ';' that has no backslash directly before it, so an
			// escaped comma stays inside its value and keeps the backslash. Each component must
			// contain '=', or Substring throws.
			while (toContinue && count < length)
			{
				currentChar = escapedForwardSlashesDN[count];
				if (currentChar == ',' || currentChar == ';')
				{
					if (count > 0 && escapedForwardSlashesDN[count - 1] != '\\')
					{
						tokenString = escapedForwardSlashesDN.Substring(prevIndex, count - prevIndex);
						index = tokenString.IndexOf('=');
						key = tokenString.Substring(0, index);
						val = tokenString.Substring(index + 1, tokenString.Length - index - 1);
						// The match is case-sensitive. Leading DC values are joined with dots,
						// while the first non-DC value replaces the result and stops the scan, so
						// "CN=Sales,OU=Groups,DC=example,DC=com" yields "Sales".
						if (key.Equals("DC"))
						{
							if (domainPart)
								friendlyName += ".";
							friendlyName += val;
							domainPart = true;
						}
						else
						{
							friendlyName = val;
							toContinue = false;
						}
						if (count < length)
							prevIndex = prevIndex + tokenString.Length + 1;
					}
				}
				count++;
			}
			// Handles the last component, which has no separator after it. For "DC=example,DC=com"
			// the loop gives "example" and this step appends ".com", giving "example.com".
			if (toContinue && length >= 0)
			{
				tokenString = escapedForwardSlashesDN.Substring(prevIndex, count - prevIndex);
				index = tokenString.IndexOf('=');
				key = tokenString.Substring(0, index);
				val = tokenString.Substring(index + 1, tokenString.Length - index - 1);
				if (key.Equals("DC"))
				{
					if (domainPart)
						friendlyName += ".";
					friendlyName += val;
				}
				else
				{
					friendlyName = val;
				}
			}
			if (string.IsNullOrWhiteSpace(friendlyName))
			{
				// There doesn't seem to be a common name for this dn value. 
				// Let's return the dn in the friendly name Otherwise the email details are going to be empty which looks terrible.
				friendlyName = escapedForwardSlashesDN;
			}
			return friendlyName;
		}

		private static string EscapeForwardSlashInDN(string strDN)
		{
			string strEscapedForwardSlash = strDN;

			// Escaping starts just past the first "://", so the scheme's slashes stay as they are;
			// without one, the whole string is scanned.
			int initialPos = strEscapedForwardSlash.IndexOf("://", 0);
			if (initialPos != -1)
			{
				initialPos += 3;
			}
			else
			{
				initialPos = 0;
			}
			strEscapedForwardSlash = EscapeAll('\\', '/', strEscapedForwardSlash, initialPos);

			return strEscapedForwardSlash;
		}

		private static string EscapeAll(char escapeChar, char toEscape, string strInput, int initialPos)
		{
			string strEscapedInput = strInput;
			int indexOfToEscape = strEscapedInput.IndexOf(toEscape, initialPos);
			while (indexOfToEscape != -1)
			{
				// Counts the run of escape characters directly before this occurrence. An even
				// run, including none, means the character is unescaped and gets one escape
				// character inserted: "a/b" becomes "a\/b", "a\/b" stays unchanged, and "a\\/b"
				// becomes "a\\\/b".
				int count = 0;
				while (indexOfToEscape - count - 1 >= 0 && strEscapedInput[indexOfToEscape - count - 1] == escapeChar)
				{
					count++;
				}
				bool lastCharacterIsEscapeCharacter = ((count % 2) == 0);
				if (lastCharacterIsEscapeCharacter)
				{
					strEscapedInput = strEscapedInput.Insert(indexOfToEscape, escapeChar.ToString());
					// The insert moved the found character one place right, so this step and the
					// next one move the search past it.
					indexOfToEscape++;
				}
				indexOfToEscape++;
				indexOfToEscape = strEscapedInput.IndexOf(toEscape, indexOfToEscape);
			}
			return strEscapedInput;
		}
	}
}
