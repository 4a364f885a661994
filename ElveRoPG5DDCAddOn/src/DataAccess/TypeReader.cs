/*
 * Builds a BacnetTypes catalog from the BACnet property XML file of a given standard, deriving the
 * standard from the device's DDC .bnt file when none is passed. The ServerDevice node contributes
 * only its Property entries, while each ObjList/Object also contributes its ClientProperty
 * entries. A missing file, missing root or missing ServerDevice yields a catalog that has only
 * UsedStandard set. The types field is shared by Read and its helpers and is replaced on each
 * call, so one instance must not run two reads at once.
 */
#region Using Directives

using System.IO;
using System.Xml;
using SolviNor;
using ElveRo.PG5.DDC_Add_On.Bacnet.Types;
using ElveRo.PG5.DDC_Add_On.Common;
using ElveRo.PG5.DDC_Add_On.Common.Properties;

#endregion

namespace ElveRo.PG5.DDC_Add_On.DataAccess
{
    class TypeReader : IReader<BacnetTypes, string>
    {
        #region Private Fields

        private BacnetTypes types;

        #endregion

        public BacnetTypes Read(string standard)
        {
            // A null or empty standard is resolved from the .bnt file located in the device
            // folder.
            if (string.IsNullOrEmpty(standard))
            {
                string bntPath               = Path.Combine(DeviceInfo.Instance.Path, SerializedSettings.Instance.BacnetProps.DdcBntFile);
                standard                     = BntUtils.GetStandard(bntPath);
            }

            string bacnetPropertyXmlFile = BnpUtils.GetBnpFilePathFromStandard(standard, null); // Get BacnetProperty.Xml
            types                        = new BacnetTypes { UsedStandard = standard };
            // Setting XmlResolver to null stops the loader from fetching external DTDs or
            // entities.
            var doc                      = new XmlDocument { XmlResolver = null };

            //Check that the property file of the standard exists
            if (!File.Exists(bacnetPropertyXmlFile))
            {
                return types;
            }

            doc.Load(bacnetPropertyXmlFile);

            XmlElement root  = doc.DocumentElement;
            if (root == null)
            {
                return types;
            }

            //Read the server device
            XmlNode server   = root.SelectSingleNode("/PropertySetup/ServerDevice");

            // Without a server device the object list is not read either.
            if (server == null)
            {
                return types;
            }

            ReadObjFromNode(server, false);

            //Read the client ObjectList
            XmlNodeList objects = root.SelectNodes("/PropertySetup/ObjList/Object");
            if (objects == null)
            {
                return types;
            }

            foreach (XmlNode obj in objects)
            {
                ReadObjFromNode(obj, true);
            }

            return types;
        }

        /// <summary>
        /// An object is skipped entirely unless it has all three of Shortcut, Definition and Type.
        /// Its properties are registered under the shortcut, client properties before server
        /// properties.
        /// </summary>
        private void ReadObjFromNode(XmlNode obj, bool includeClientProps)
        {
            //Get BACnet tags
            XmlNode shortcutNode    = obj.SelectSingleNode("Shortcut");
            XmlNode definitionNode  = obj.SelectSingleNode("Definition");
            XmlNode typeNode        = obj.SelectSingleNode("Type");

            if (shortcutNode == null || definitionNode == null || typeNode == null)
            {
                return;
            }

            string shortcut    = shortcutNode.InnerText;
            string definition  = definitionNode.InnerText;
            string type        = typeNode.InnerText;

            types.AddType(shortcut, definition, type);

            XmlNodeList  properties;
            if (includeClientProps)
            {
                // Get all client properties ( e.g. device driver installed )
                properties     = obj.SelectNodes("ClientProperty");
                LoopProperties(properties, shortcut);

            }

            // Get all server properties ( e.g. your DDC) 
            properties = obj.SelectNodes("Property");
            LoopProperties(properties, shortcut);
        }

        /// <summary>
        /// Goes through the properties discovered and adds the visible ones to the given type.
        /// </summary>
        /// <param name="properties">The properties.</param>
        /// <param name="type">The type.</param>
        private void LoopProperties(XmlNodeList properties, string type)
        {
            if (properties == null)
            {
                return;
            }

            foreach (XmlNode prop in properties)
            {
                XmlNode flagsNode      = prop.SelectSingleNode("Flags");
                if (flagsNode != null)
                {
                    // Only a Flags text exactly equal to "hide" (ignoring case) hides a property;
                    // combined flag text is not split apart.
                    if (flagsNode.InnerText.ToLower().Equals("hide"))
                    {
                        continue;
                    }
                }

                // Properties without a Definition cannot be named and are skipped.
                XmlNode definitionNode = prop.SelectSingleNode("Definition");
                if (definitionNode == null)
                {
                    continue;
                }

                string definition = definitionNode.InnerText;
                types.AddPropertyToType(type, definition);
            }
        }
    }
}
