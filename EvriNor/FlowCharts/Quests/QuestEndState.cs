/*
 * Holds one quest end state for editing in a property grid and for storage as XML. It has a
 * read-only numeric ID, a display name and a package ID, plus a description ID derived from the
 * ID. New instances start with the invalid ID -1 and package 1. Clone gives a shallow copy, while
 * Copy overwrites this object's settable properties from another instance through reflection.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace EvriNor.FlowCharts.Quests
{
    public class QuestEndState : ICloneable
    {
        /// <summary>
        /// Marks an end state that has not been given an ID yet; the constructor starts each
        /// instance with it.
        /// </summary>
        public const int INVALID_END_STATE_ID = -1;
        
        /// <summary>
        /// Gets the described string ID
        /// </summary>
        /// <value>The string description ID</value>
        [XmlIgnore]
        [Browsable(false)]
        public int DescriptionID
        {
            // Derived and never stored: the property has no setter and is left out of XML.
            // EndStateID 5 gives 30005, and the unset -1 gives 29999.
            get { return EndStateID + QuestNode.EndStateIDOffset; }
        }

        [DisplayName("End State ID")]
        [SortedProperty(1)]
        [Description("Unique identifier associated with the end state.")]
        [ReadOnly(true)]
        public int EndStateID
        {
            get;
            set;
        }

        [Description("The text to display for the end state in tools.")]
        [DisplayName("Display Name")]
        [SortedProperty(5)]
        public string DisplayName
        {
            get;
            set;
        }

        [DisplayName("Package ID")]
        [Category("Data")]
        [ReadOnly(true)]
        [SortedProperty(20)]
        public uint PackageID
        {
            get;
            set;
        }

        public QuestEndState()
        {
            EndStateID = INVALID_END_STATE_ID;
            PackageID = 1;
        }

        /// <summary>
        /// Clone the node instance
        /// </summary>
        public virtual object Clone()
        {
            return MemberwiseClone();
        }

        /// <summary>
        /// Copy the other node's data.
        /// </summary>
        public void Copy(QuestEndState questEndState)
        {
            // Walks the public properties of this object's runtime type. DescriptionID has no
            // setter, so the CanWrite test skips it.
            System.Reflection.PropertyInfo[] properties = this.GetType().GetProperties();
            foreach (System.Reflection.PropertyInfo property in properties)
            {
                if (property.CanWrite)
                {
                    property.SetValue(this, property.GetValue(questEndState, null), null);
                }
            }
        }

        public override string ToString()
        {
            // An end state with ID 3 named Escort shows as "3 - Escort".
            return string.Format("{0} - {1}", EndStateID, DisplayName);
        }
    }
}
