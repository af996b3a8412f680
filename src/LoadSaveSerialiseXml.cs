using System.IO;
using System.Text;
using System.Xml.Serialization;

namespace NorsaNex.LoadSaveAndSerialise
{
    /// <summary>
    /// Reads and writes the game's data classes as XML, from files and from strings.
    /// </summary>
    public static class LoadSaveSerialiseXml
    {
        public static T LoadFileViaPath<T>(string path)
        {
            using (FileStream stream = File.OpenRead(path))
            {
                return (T)new XmlSerializer(typeof(T)).Deserialize(stream);
            }
        }

        public static void SaveFileViaPath<T>(T data, string path)
        {
            using (StreamWriter writer = new StreamWriter(path, false, new UTF8Encoding(false)))
            {
                new XmlSerializer(typeof(T)).Serialize(writer, data);
            }
        }

        public static string SerializeToString<T>(T data)
        {
            using (StringWriter writer = new StringWriter())
            {
                new XmlSerializer(typeof(T)).Serialize(writer, data);
                return writer.ToString();
            }
        }

        public static T DeserializeFromString<T>(string data)
        {
            using (StringReader reader = new StringReader(data))
            {
                return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
            }
        }
    }
}
