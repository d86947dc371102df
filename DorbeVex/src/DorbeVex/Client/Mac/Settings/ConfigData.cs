/*
 * Stores two settings for removing deleted files as XML under a "Config" root element. Load reads
 * them from an existing file, and Save overwrites the file with indented XML that has no
 * declaration.
 */
using System.Xml.Serialization;
using VALSAFEN.Client.Core.Helpers;

namespace DorbeVex.Client.Mac.Settings {
    [System.Serializable]
    [XmlRoot("Config")]
    public class ConfigData
	{
        /// <summary>
        /// XmlSerializer builds objects through this parameterless constructor, so any element
        /// missing from the file keeps these defaults.
        /// </summary>
        public ConfigData() {
            FileFolderRemoveDeletedEnabled = false;
            RemoveDeletedFilesAfterDays = 3;
        }
        public bool FileFolderRemoveDeletedEnabled
        {
            get;
            set;
        }

        public int RemoveDeletedFilesAfterDays
        {
            get;
            set;
        }

        public static ConfigData Load(string configFileName)
        {
            // FileMode.Open throws when the file does not exist, and FileShare.Read still lets
            // other readers open it.
            using (System.IO.FileStream fs = new System.IO.FileStream(configFileName, System.IO.FileMode.Open,
				System.IO.FileAccess.Read, System.IO.FileShare.Read))
            {
                return (ConfigData)XmlSerializers.Get(typeof(ConfigData)).Deserialize(fs);
			}

        }

        public static void Save(string fileName, ConfigData configData)
        {
            // FileMode.Create truncates an existing file before writing.
            using (System.IO.FileStream fs = new System.IO.FileStream(fileName, System.IO.FileMode.Create))
            {
                var ns = new System.Xml.Serialization.XmlSerializerNamespaces();
                // Mapping the empty prefix to the empty namespace stops the serializer from
                // writing the default xsi and xsd declarations on the root.
                ns.Add(string.Empty, string.Empty);
				using (var writer = System.Xml.XmlWriter.Create(fs, new System.Xml.XmlWriterSettings { OmitXmlDeclaration = true, Indent = true }))
					XmlSerializers.Get(typeof(ConfigData)).Serialize(writer, configData, ns);
            }
        }
    }
}
