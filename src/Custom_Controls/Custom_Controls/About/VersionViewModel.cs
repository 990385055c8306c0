using Microsoft.Win32;

using System;
using System.Reflection;

using Beldemex.Library;

namespace Custom_Controls.About
{
	public class VersionViewModel : SimplifyViewModel
	{
		#region Fields

		private readonly string _versionKey;
		private readonly string _versionValue;

		#endregion Fields

		#region Properties

		public string AssemblyCopyright
		{
			get { return ((AssemblyCopyrightAttribute)typeof(AboutViewModel).Assembly.GetCustomAttribute(typeof(AssemblyCopyrightAttribute))).Copyright; }
		}

		public string SuiteVersion
		{
			get
			{
				var version = string.Empty;

				try
				{
					// A missing key or value gives an empty string, and any failure, such as
					// denied access or a non-string value failing the cast, is swallowed and also
					// gives an empty string.
					using (var key = Registry.LocalMachine.OpenSubKey(_versionKey))
					{
						if (key != null)
						{
							version = (string)key.GetValue(_versionValue, string.Empty);
						}
					}
				}
				catch (Exception)
				{
				}

				return version;
			}
		}

		#endregion Properties

		public VersionViewModel(string versionKey, string versionValue)
		{
			_versionKey = versionKey;
			_versionValue = versionValue;
		}
	}
}
