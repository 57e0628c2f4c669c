/*
 * Quest event that fires when a named global variable is changed to a set value, as described on
 * its properties.
 */
using System;
using System.Xml.Serialization;
using System.ComponentModel;

namespace EvriNor.FlowCharts.Quests
{
    /// <summary>
    /// Quest event that trigers when a global variable is changed
    /// </summary>
    public class QuestEventGlobalVariable : QuestEvent, ICloneable
    {
        [GlobalVariableSelectBase]
        [SortedProperty(20), Description("The name of the global variable to look at."), DisplayName("Variable Name")]
        public string VariableName { get; set; }

        [SortedProperty(21), Description("The event will trigger when the global variable is changed to this value."), DisplayName("Variable Value")]
        public int VariableValue { get; set; }

        [XmlIgnore]
        [Browsable(false)]
        public override QuestEventType EventType
        {
            get { return QuestEventType.GlobalVariable; }
        }

        public QuestEventGlobalVariable()
        {
            this.VariableName = string.Empty;
            // -1 is the starting value until one is chosen.
            this.VariableValue = -1;
        }

        public override object Clone()
        {
            return this.MemberwiseClone();
        }

        public override string ToString()
        {
            // For example, ID 4, name "Door Open" and variable "DoorState" set to 1 give "4 - Door
            // Open(DoorState, 1)".
            return String.Format("{0} - {1}({2}, {3})", EventID, DisplayName, VariableName, VariableValue);
        }
    }
}
