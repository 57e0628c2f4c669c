/*
 * Defines the quest events a quest can wait on: an abstract base with an ID and display name, plus
 * concrete events for entering a trigger and for interacting with an object. Each subclass reports
 * its kind through the read-only EventType, which is not written to XML. Clone gives a shallow
 * copy, while Copy pulls every writable property value from another event into this one by
 * reflection.
 */
using System;
using System.Xml.Serialization;
using System.ComponentModel;

namespace EvriNor.FlowCharts.Quests
{
    /// <summary>
    /// Base class for events that can be triggered in a quest
    /// </summary>
    public abstract class QuestEvent : ICloneable
    {
        /// <summary>
        /// Sentinel that the constructor puts in EventID, marking an event that has not yet been
        /// given an ID.
        /// </summary>
        public const int INVALID_EVENT_ID = -1;

        /// <summary>
        /// Unique identifier associated with this event.
        /// </summary>
        [ReadOnly(true)]
        [SortedProperty(1), Description("Unique identifier associated with the event."), DisplayName("Event ID")]
        public int EventID { get; set; }

        [XmlIgnore]
        [Browsable(false)]
        public abstract QuestEventType EventType { get; }

        [SortedProperty(5), Description("The text to display for the event in tools."), DisplayName("Display Name")]
        public string DisplayName { get; set; }

        public QuestEvent()
        {
            this.EventID = QuestEvent.INVALID_EVENT_ID;
        }

        public virtual object Clone()
        {
            return this.MemberwiseClone();
        }

        /// <summary>
        /// Reads each writable property of this object's runtime type from questEvent, so
        /// questEvent must be of that type or a type derived from it. EventType has no setter and
        /// is skipped, but EventID is copied because ReadOnly only affects the property grid.
        /// </summary>
        public void Copy(QuestEvent questEvent)
        {
            System.Reflection.PropertyInfo[] properties = this.GetType().GetProperties();
            foreach (System.Reflection.PropertyInfo property in properties)
            {
                if (property.CanWrite == true)
                {
                    property.SetValue(this, property.GetValue(questEvent, null), null);
                }
            }

        }
    }

    /// <summary>
    /// Quest event that is triggered when moving into a trigger
    /// </summary>
    public class QuestEventLocation : QuestEvent, ICloneable
    {
        [DisplayName("Trigger Name")]
        [SortedProperty(20), Description("The name of the trigger the player must move through.")]
        public string TriggerObject { get; set; }

        [Browsable(false), XmlIgnore]
        public override QuestEventType EventType
        {
            get { return QuestEventType.Location; }
        }

        public QuestEventLocation()
        {
            this.TriggerObject = string.Empty;
        }

        /// <summary>
        /// Shallow copy, so the clone keeps the same EventID as the source.
        /// </summary>
        public override object Clone()
        {
            return this.MemberwiseClone();
        }

        public override string ToString()
        {
            // For example, ID 3, name "Enter Cave" and trigger "CaveTrigger" give "3 - Enter
            // Cave(CaveTrigger)".
            return String.Format("{0} - {1}({2})", EventID, DisplayName, TriggerObject);
        }
    }

    /// <summary>
    /// Quest event that is triggered when interacting with an object
    /// </summary>
    public class QuestEventInteract : QuestEvent, ICloneable
    {
        [Description("The name of the object that muste be interacted with."), DisplayName("Object Name"), SortedProperty(20)]
        public string Object { get; set; }

        [XmlIgnore]
        [Browsable(false)]
        public override QuestEventType EventType
        {
            get { return QuestEventType.Interact; }
        }

        public QuestEventInteract()
        {
            this.Object = string.Empty;
        }

        public override object Clone()
        {
            return this.MemberwiseClone();
        }

        public override string ToString()
        {
            return String.Format("{0} - {1}({2})", EventID, DisplayName, Object);
        }
    }
}
