/*
 * Models a quest event that fires when a chosen node of a conversation is played. It saves the
 * conversation file name and the node ID. The grid edits both at once through NodePair, which is
 * not saved: each read builds a new pair from the two fields, and each assignment copies the pair
 * back into them.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Xml.Serialization;
using System.IO;

namespace EvriNor.FlowCharts.Quests
{
  public class QuestEventTalk : QuestEvent, System.ICloneable
  {
    /// <summary>
    /// Bundles a conversation file name and a node ID for the node picker.
    /// </summary>
    public class ConversationNodePair
    {
      public string Filename { get; set; }
      public int NodeID { get; set; }

      public ConversationNodePair(string filename, int nodeID)
      {
        this.Filename = filename;
        this.NodeID = nodeID;
      }

      /// <summary>
      /// Shows only the file name without its folder or extension, and an empty string when no file
      /// is set.
      /// </summary>
      public override string ToString()
      {
        if (this.Filename != null)
            return Path.GetFileNameWithoutExtension(this.Filename);
        else
          return string.Empty;
      }
    }

    [DisplayName("Conversation")]
    [Description("The conversation containing the node that needs to be played.")]
    [SortedProperty(20)]
    [XmlIgnore]
    [NodeSelectBase]
    public ConversationNodePair NodePair
    {
      // The pair returned here is a new copy, so changing its fields does not alter the event; a
      // whole pair must be assigned back.
      get
      {
        return new ConversationNodePair(this.Conversation, this.NodeID);
      }

      set
      {
        this.Conversation = value.Filename;
        this.NodeID = value.NodeID;
      }
    }

    /// <summary>
    /// This is hidden from the grid and edited through NodePair, but it is the value that is saved.
    /// </summary>
    [Browsable(false)]
    [DisplayName("Conversation")]
    [Description("The conversation containing the node that needs to be played.")]
    public string Conversation { get; set; }

    [SortedProperty(30)]
    [ReadOnly(true)]
    [DisplayName("Node ID")]
    [Description("The ID of the node that will trigger the event when played.")]
    public int NodeID { get; set; }

    [XmlIgnore]
    [Browsable(false)]
    public override QuestEventType EventType { get { return QuestEventType.Talk; } }

    /// <summary>
    /// NodeID starts at -1 and Conversation starts empty until a node is picked.
    /// </summary>
    public QuestEventTalk()
      : base()
    {
      Conversation = string.Empty;
      NodeID = -1;
    }

    public override object Clone()
    {
      return MemberwiseClone();
    }

    public override string ToString()
    {
      // For example, Conversation "Dialogs/intro.xml" with NodeID 4 shows as "EventID -
      // DisplayName(intro, 4)".
      return string.Format("{0} - {1}({2}, {3})", EventID, DisplayName, Path.GetFileNameWithoutExtension(Conversation), NodeID);
    }
  }
}
