/*
 * Reads a list of presets from an XML file whose root element is Presets. Any failure gives an
 * empty list instead of an exception.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace Custom_Controls.Logging.LoggingModels
{
	public class PresetLoader
	{
		public static async Task<List<Preset>> LoadPresetsFromXMLAsync(string presetURI)
		{
			List<Preset> presets = new List<Preset>();

			try
			{
				presets = await ParsePresets(presetURI);
			}
			catch (Exception)
			{
			}
			return presets;
		}

		private static async Task<List<Preset>> ParsePresets(string presetURI)
		{
			// Only the file load runs on a background thread; deserialization runs on the caller's
			// thread.
			string xmlFile = await Task.Run(() => XElement.Load(presetURI).ToString());
			StringReader reader = new StringReader(xmlFile);

			XmlSerializer xmlSerializer = new XmlSerializer(typeof(List<Preset>), new XmlRootAttribute("Presets"));
			return (List<Preset>)xmlSerializer.Deserialize(reader);
		}
	}
}
