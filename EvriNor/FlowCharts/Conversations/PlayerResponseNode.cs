/*
 * Models a player's reply in a conversation chart. It differs from a spoken line mainly in its
 * default Persistence of MarkAsRead, which is set before InitClassExtender runs. It reports no
 * child nodes and editable text, and copying is left entirely to DialogueNode.
 */
using System;
using System.Xml.Serialization;
using System.ComponentModel;
using System.ComponentModel.Design;

namespace EvriNor.FlowCharts.Conversations
{
  public class PlayerResponseNode : DialogueNode, System.ICloneable
  {
    public PlayerResponseNode()
      : base()
    {
      Persistence = PersistenceType.MarkAsRead;
      InitClassExtender();
    }

    #region -- FlowChartNode Overrides --

    [XmlIgnore]
    [Browsable(false)]
    public override FlowChartNodeType NodeType { get { return FlowChartNodeType.PlayerResponse; } }


    [XmlIgnore]
    [Browsable(false)]
    public override bool IsContainerNode { get { return false; } }

    [XmlIgnore]
    [Browsable(false)]
    public override bool CanEditText { get { return true; } }

    #endregion

    public override object Clone()
    {
      return base.Clone();
    }

    /// <summary>
    /// Unlike TalkNode, node 0 gets no root label; ID 12 shows as "Player Response 12".
    /// </summary>
    public override string ToString()
    {
      return "Player Response " + this.NodeID;
    }
  }
}
