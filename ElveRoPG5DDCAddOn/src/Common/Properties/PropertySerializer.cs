using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Text;

namespace ElveRo.PG5.DDC_Add_On.Common.Properties
{
    /// <summary>
    /// Class for serialize and deserialize any type of xml based configuration file
    /// </summary>
    internal class PropertySerializer
    {
        /// <summary>
        /// Serializes the specified Object into a xml formatted string
        /// </summary>
        /// <param name="obj">the Object to serialize</param>
        /// <returns>string in xml format</returns>
        internal string Serialize(object obj)
        {
            // Serialize into a StringBuilder so the result can be stored as a plain string
            // setting.
            StringBuilder xml = new StringBuilder();
            XmlSerializer serializer = new XmlSerializer(obj.GetType());

            using (XmlWriter writer = XmlWriter.Create(xml))
            {
                try
                {
                    serializer.Serialize(writer, obj);
                }
                catch (System.InvalidOperationException)
                {
                    // Any serialization failure yields an empty string, which Deserialize turns
                    // back into a default instance.
                    return string.Empty;
                }
            }

            return xml.ToString();
        }

        /// <summary>
        /// Deserialize the specified xml string to a Object
        /// </summary>
        /// <param name="str">the string to deserialize</param>
        /// <param name="type">the type of the original Object</param>
        /// <returns>deserialized Object</returns>
        internal object Deserialize(string str, Type type)
        {
            XmlSerializer serializer = new XmlSerializer(type);

            using (StringReader sr = new StringReader(str))
            {
                using (XmlReader reader = XmlReader.Create(sr))
                {
                    try
                    {
                        // Empty or malformed XML raises InvalidOperationException from
                        // XmlSerializer, so a damaged setting loads as defaults instead of failing
                        // startup.
                        return serializer.Deserialize(reader);
                    }
                    catch (System.InvalidOperationException)
                    {
                        // Requires a public parameterless constructor on the type; the returned
                        // object has default values only.
                        return Activator.CreateInstance(type);
                    }
                }
            }
        }
    }
}
