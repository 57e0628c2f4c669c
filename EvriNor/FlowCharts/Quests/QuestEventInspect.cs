/*
 * Models a quest event in which a named item must be inspected. It stores the item as plain text
 * at grid sort position 20, reports the Inspect event type and formats itself as "EventID -
 * DisplayName(Item)".
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Xml.Serialization;

namespace EvriNor.FlowCharts.Quests
{
  public class QuestEventInspect : QuestEvent, System.ICloneable
  {
    [Description("The name of the item that must be inspected.")]
    [SortedProperty(20)]
    [DisplayName("Item Name")]
    public string Item { get; set; }

    [XmlIgnore]
    [Browsable(false)]
    public override QuestEventType EventType { get { return QuestEventType.Inspect; } }

    public QuestEventInspect()
      : base()
    {
      Item = string.Empty;
    }

    public override object Clone()
    {
      // MemberwiseClone gives a field-by-field copy; Item is a string and needs no deeper copy.
      return MemberwiseClone();
    }

    public override string ToString()
    {
      return string.Format("{0} - {1}({2})", EventID, DisplayName, Item);
    }
  }
}
