/*
 * Converts the full camera list to and from XML text with XmlSerializer. Both directions work on
 * strings, not files.
 */
using System;
using System.IO;
using System.Xml.Serialization;

namespace CameraSettings
{
    /// <summary>
    /// All cameras, as written to and read from CameraSettings.xml.
    /// </summary>
    [Serializable]
    public class CameraSettingsDataCollection
    {
        public CameraSettingsDataCollection()
        {
            // XmlSerializer runs this constructor before reading, so a document without a
            // SettingsData element still yields an empty array rather than null.
            SettingsData = new CameraSettingsData[0];
        }

        public CameraSettingsData[] SettingsData { get; set; }

        /// <summary>
        /// Text that does not parse yields an empty collection instead of throwing.
        /// </summary>
        public static CameraSettingsDataCollection FromXml(string str)
        {
            XmlSerializer s = new XmlSerializer(typeof(CameraSettingsDataCollection));
            try
            {
                using (StringReader stringReader = new StringReader(str))
                {
                    return (CameraSettingsDataCollection)s.Deserialize(stringReader);
                }
            }
            catch (InvalidOperationException)
            {
                // Deserialize wraps malformed XML in InvalidOperationException. A null string
                // throws ArgumentNullException from StringReader, which this catch does not
                // handle.
                return new CameraSettingsDataCollection();
            }
        }

        public static string ToXml(CameraSettingsDataCollection c)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(CameraSettingsDataCollection));
            using (StringWriter writer = new StringWriter())
            {
                serializer.Serialize(writer, c);
                return writer.ToString();
            }
        }
    }
}
