/*
 * Exposes a read-only description number to implementing types.
 */
using System.Xml.Serialization;

namespace EvriNor.FlowCharts.Quests
{
    public interface IDescriptionID
    {
        /// <summary>
        /// XmlIgnore keeps it out of XML output; Browsable(false) hides it from property editors.
        /// </summary>
        [XmlIgnore]
        [System.ComponentModel.Browsable(false)]
        int DescriptionID { get; }
    }
}
