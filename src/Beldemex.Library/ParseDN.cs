/*
 * Parses an LDAP-style distinguished name into typed levels. Parse splits the string at unescaped
 * commas or semicolons and stores the RDNs in reverse, so index 0 holds the rightmost one.
 * InitLevels then turns each RDN into a CN, OU or DC SLevel with escapes removed. Parse returns
 * false on blank input, or when any RDN lacks a recognised prefix or a value.
 */
using System.Collections.Generic;
using System.Linq;


namespace Beldemex.Library
{
	/// <summary>
	/// The kind of one relative distinguished name: common name, organizational unit or domain
	/// component.
	/// </summary>
	public enum ERDNType
	{
		eUNKNOWN,
		eCN,
		eOU,
		eDC
	}

	/// <summary>
	/// One parsed RDN: its kind and its value with backslash escapes removed; type stays eUNKNOWN
	/// until InitLevels sets it.
	/// </summary>
	public class SLevel
	{
		public SLevel()
		{
			type = ERDNType.eUNKNOWN;
		}


		public ERDNType type { get; set; }
		
		public string name { get; set; }
	}

	public class ParseDN
	{
		public bool Parse(string strDN)
		{
			bool bOK = false;

			// Cleared first so results of an earlier call never mix with this one.
			m_saRDNs.Clear();
			m_saLevels.Clear();

			if (!string.IsNullOrWhiteSpace(strDN))
			{
				bOK = this.ParseRDNs(strDN);

				if (bOK)
					bOK = this.InitLevels();
			}

			return bOK;
		}


		public int GetLevelCount()
		{
			return m_saLevels.Count();
		}


		/// <summary>
		/// Returns null for an index outside 0..count-1; index 0 is the rightmost RDN of the parsed
		/// string.
		/// </summary>
		public SLevel GetLevel(int nLevel)
		{
			SLevel sl = null;

			if (nLevel >= 0 && nLevel < this.GetLevelCount())
				sl = m_saLevels.ElementAtOrDefault(nLevel);

			return sl;
		}


		private int GetRDNCount()
		{
			return m_saRDNs.Count();
		}


		private string GetRDN(int nIndex)
		{
			string strRDN = null;

			if (nIndex >= 0 && nIndex < this.GetRDNCount())
				strRDN = m_saRDNs.ElementAtOrDefault(nIndex);

			return strRDN;
		}


		private bool InitLevels()
		{

			foreach (string sRDN in m_saRDNs)
			{
				SLevel sl = new SLevel();
				int idx;

				// IndexOf is case-sensitive and matches the prefix anywhere, so cn=x is not
				// recognised. An RDN with nothing after the prefix is skipped, which makes the
				// final count check fail.
				if ((idx = sRDN.IndexOf("CN=")) >= 0)
				{
					if (idx + 3 < sRDN.Length)
					{
						sl.type = ERDNType.eCN;
						string strName = sRDN.Substring(idx + 3);
						sl.name = this.RemoveEscapes(strName);
						m_saLevels.Add(sl);
					}
				}
				else if ((idx = sRDN.IndexOf("OU=")) >= 0)
				{
					if (idx + 3 < sRDN.Length)
					{
						sl.type = ERDNType.eOU;
						string strName = sRDN.Substring(idx + 3);
						sl.name = this.RemoveEscapes(strName);
						m_saLevels.Add(sl);
					}
				}
				else if ((idx = sRDN.IndexOf("DC=")) >= 0)
				{
					if (idx + 3 < sRDN.Length)
					{
						sl.type = ERDNType.eDC;
						string strName = sRDN.Substring(idx + 3);
						sl.name = this.RemoveEscapes(strName);
						m_saLevels.Add(sl);
					}
				}
				else
				{
					// An unrecognised RDN stops the loop, leaving fewer levels than RDNs.
					break;
				}
			}

			return (m_saRDNs.Count() == m_saLevels.Count());
		}


		// strip backslash escapes; an escaped backslash is kept as a single backslash
		private string RemoveEscapes(string strNameIn)
		{
			// Example: the value a\,b comes out as a,b; a lone backslash before any other
			// character is dropped and that character is kept.
			string strNameOut = string.Empty;

			for (int i = 0; i < strNameIn.Length; i++)
			{
				char c = strNameIn[i];

				if (c == '\\')
				{
					if ((strNameIn[i] == '\\') && (i + 1 < strNameIn.Length) && (strNameIn[i + 1] == '\\'))
					{
						strNameOut += strNameIn[i + 1];
						i++;
					}
					else
						continue;
				}
				else
				{
					strNameOut += strNameIn[i];
				}
			}

			return strNameOut;
		}


		private bool ParseRDNs(string strDN)
		{
			bool bOK = false;

			if (!string.IsNullOrWhiteSpace(strDN))
			{
				string strItem = string.Empty;

				for (int i = 0; i < strDN.Length; i++)
				{
					bool bParse = false;

					switch (strDN[i])
					{
						case ',':
							{
								// A separator counts only when the character before it is not a
								// backslash; a separator at index 0 stays in the text. Each
								// finished RDN goes to the front of the list.
								if ((i > 0) && (strDN[i - 1] != '\\'))
									bParse = true;
								else
									strItem += strDN[i];

								break;
							}

						case ';':
							{
								if ((i > 0) && (strDN[i - 1] != '\\'))
									bParse = true;
								else
									strItem += strDN[i];

								break;
							}

						default:
							{
								strItem += strDN[i];
								break;
							}
					}

					if (bParse)
					{
						m_saRDNs.Insert(0, strItem);
						strItem = string.Empty;
					}
				}

				// The text after the last separator is always added, so a trailing comma leaves an
				// empty RDN that InitLevels rejects.
				m_saRDNs.Insert(0, strItem);

				bOK = (m_saRDNs.Count() > 0);
			}

			return bOK;
		}


		private string GetDomainDN()
		{
			string strDomainDN = string.Empty;
			int nLevels = this.m_saLevels.Count();

			if (nLevels > 0)
			{
				for (int i = nLevels - 1; i >= 0; i--)
				{
					if (this.m_saLevels[i].type == ERDNType.eDC)
					{
						strDomainDN += "DC=";
						strDomainDN += m_saLevels[i].name;

						if (i > 0)
							strDomainDN += ",";
					}
				}
			}

			return strDomainDN;
		}


		// DC=mysubdomain,DC=mydomain,DC=com becomes mysubdomain.mydomain.com
		public int GetDNSDomainName(out string strDNSDomainName)
		{
			int nDepth = 0;
			strDNSDomainName = string.Empty;
			int nLevels = this.m_saLevels.Count();

			if (nLevels > 0)
			{
				// Walks from the leftmost component down to index 0, so
				// CN=Bob,OU=Staff,DC=sub,DC=ex gives sub.ex and returns 2.
				for (int i = nLevels - 1; i >= 0; i--)
				{
					if (this.m_saLevels[i].type == ERDNType.eDC)
					{
						nDepth++;

						strDNSDomainName += m_saLevels[i].name;

						if (i > 0)
							strDNSDomainName += ".";
					}
				}
			}

			return nDepth;
		}


		// to get this parent DN from a DN you just need to strip off the first RDN 
		// after the CN buildout.
		//
		private string GetParentDN()
		{
			string strParentDN = string.Empty;
			int nLevels = m_saLevels.Count();
			int nRDNs = m_saRDNs.Count();

			// can't do this if the last level is DC, top of the food chain
			if (nLevels > 1 && nLevels == nRDNs && m_saLevels[nLevels - 1].type != ERDNType.eDC)
			{
				// Joins every RDN but the leftmost, raw with escapes intact, so
				// CN=Bob,OU=Staff,DC=ex gives OU=Staff,DC=ex.
				for (int i = nRDNs - 2; i >= 0; i--)
				{
					strParentDN += m_saRDNs[i];

					if (i > 0)
						strParentDN += ",";
				}
			}

			return strParentDN;
		}



		private List<string> m_saRDNs = new List<string>();
		private List<SLevel> m_saLevels = new List<SLevel>();
	}
}
