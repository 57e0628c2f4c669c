/*
 * Models a quest event in which a named item must be acquired. It stores the item as plain text,
 * shows it in the grid at sort position 20 and reports the Acquire event type.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Xml.Serialization;

namespace EvriNor.FlowCharts.Quests
{
  public class QuestEventAcquire : QuestEvent, System.ICloneable
  {
    [DisplayName("Item Name")]
    [Description("The name of the item that must be acquired.")]
    [SortedProperty(20)]
    public string Item { get; set; }

    [XmlIgnore]
    [Browsable(false)]
    public override QuestEventType EventType { get { return QuestEventType.Acquire; } }

    public QuestEventAcquire()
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
      // Produces "EventID - DisplayName(Item)".
      return string.Format("{0} - {1}({2})", EventID, DisplayName, Item);
    }
  }
}
