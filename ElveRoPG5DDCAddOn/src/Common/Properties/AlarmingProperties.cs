using System;
using System.Xml.Serialization;

namespace ElveRo.PG5.DDC_Add_On.Common.Properties
{
    /// <summary>
    /// AlarmingProps for the alarming settings that have to be saved and loaded (none so far).
    /// </summary>
    [Serializable]
    [XmlRoot("AlarmingProps")]
    public class AlarmingProperties : IPropertyUpdate
    {
        public void Update(object obj)
        {
        }
    }
}
