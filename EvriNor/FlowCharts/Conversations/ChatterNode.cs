/*
 * Models a line of chatter in a conversation chart. It reports itself as a Chatter node that holds
 * no child nodes and whose text can be edited, and copying is left entirely to DialogueNode.
 */
using System;
using System.Xml.Serialization;
using System.ComponentModel;

namespace EvriNor.FlowCharts.Conversations
{
  public class ChatterNode : DialogueNode, System.ICloneable
  {
    public ChatterNode()
      : base()
    {
      InitClassExtender();
    }

    #region -- FlowChartNode Overrides --

    [XmlIgnore]
    [Browsable(false)]
    public override FlowChartNodeType NodeType { get { return FlowChartNodeType.Chatter; } }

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

    public override string ToString()
    {
      return "Chatter Node " + this.NodeID;
    }
  }
}
