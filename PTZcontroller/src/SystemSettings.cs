/*
 * Holds user options, axis mapping, recording server details and window placement, and converts
 * them to and from XML with XmlSerializer. FromXml fills a zero port with 4001 and a zero
 * recording time with 300. When the input cannot be parsed, it falls back to a default instance
 * read through the same path.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace PTZcontroller
{
  [Serializable]
  public class SystemSettings
  {
    /// <summary>
    /// These are public read/write properties because XmlSerializer writes and reads only those.
    /// </summary>
    public int SpeedP { get; set; }
    public int SpeedT { get; set; }
    public int SpeedZ { get; set; }
    public bool InvertP { get; set; }
    public bool InvertT { get; set; }
    public bool InvertZ { get; set; }
    public int AxisP { get; set; }
    public int AxisT { get; set; }
    public int AxisZ { get; set; }
    public string RecordingServerIP { get; set; }
    public string RecordingDomain { get; set; }
    public string RecordingPassword { get; set; }
    public string RecordingPath { get; set; }
    public string RecordingUser { get; set; }
    public string RecordingDriveLetter { get; set; }
    public short RecordingServerPort { get; set; }
    public int MaxRecordingTime { get; set; }
    public bool ControlledCameraHD { get; set; }
    public Point WindowLocation { get; set; }
    public Size WindowSize { get; set; }
    public FormWindowState WindowState { get; set; }

    /// <summary>
    /// Any parse failure or wrong root element yields the defaults of an empty settings entry
    /// instead of throwing.
    /// </summary>
    public static SystemSettings FromXml(string str)
    {
      XmlSerializer s = new XmlSerializer(typeof(SystemSettings));
      try
      {
        using (StringReader stringReader = new StringReader(str))
        {
          if (s.Deserialize(stringReader) is SystemSettings result)
          {
            // Zero is the int default when the element is missing, so a stored port or time of 0
            // does not survive a load and is replaced.
            if (result.RecordingServerPort == 0)
            {
              result.RecordingServerPort = 4001;
            }
            if (result.MaxRecordingTime == 0)
            {
              result.MaxRecordingTime = 300;
            }
            return result;
          }
        }
      }
      catch
      { }
      // A default instance is read back like a settings file, so the port and time defaults apply.
      return FromXml(ToXml(new SystemSettings()));
    }

    /// <summary>
    /// Writes every public property as an XML element, in the format FromXml reads back.
    /// </summary>
    public static string ToXml(SystemSettings s)
    {
      XmlSerializer serializer = new XmlSerializer(typeof(SystemSettings));
      using (StringWriter writer = new StringWriter())
      {
        serializer.Serialize(writer, s);
        return writer.ToString();
       }
    }
  }
}
