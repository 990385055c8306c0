/*
 * Builds text dumps for diagnostics. One lists each public field of an object as name = "value"
 * lines; the other writes a span of unmanaged memory as space-separated two-digit hex bytes.
 */
using System;
using System.Text;
using System.Reflection;
using System.Runtime.InteropServices;

namespace Beldemex.Library
{
	/// <summary>
	/// Return a string with all values in a struct marshaled from unmanaged memory
	/// </summary>
	public static class ObjectInfo
	{
		public static string GetStructFields(object obj)
		{
			if (obj == null)
			{
				throw new ArgumentNullException("obj");
			}

			StringBuilder sb = new StringBuilder();
			Type type = obj.GetType();
			// GetFields with no flags returns only public fields, both instance and static;
			// properties are not listed.
			FieldInfo[] fields = type.GetFields();
			object value;

			foreach (FieldInfo info in fields)
			{
				value = info.GetValue(obj);
				sb.AppendFormat("{0} = \"{1}\"\n", info.Name, value);
			}

			return sb.ToString();
		}

		public static string GetMemoryContents(IntPtr ptr, int length)
		{
			StringBuilder sb = new StringBuilder();

			for (int i = 0; i < length; i++)
			{
				sb.Append(Marshal.ReadByte(ptr, i).ToString("x2", System.Globalization.CultureInfo.CurrentCulture)).Append(" ");
			}

			return sb.ToString();
		}
	}
}
