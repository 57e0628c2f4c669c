/*
 * Models a conversation node that starts another conversation instead of showing dialogue. Like
 * ScriptNode it marks its text as not editable, and copying is left entirely to DialogueNode.
 */
using System;
using System.Xml.Serialization;
using System.ComponentModel;

namespace EvriNor.FlowCharts.Conversations
{
  public class TriggerConversationNode : DialogueNode, System.ICloneable
  {
    public TriggerConversationNode()
      : base()
    {
      InitClassExtender();
    }

    #region -- FlowChartNode Overrides --

    [XmlIgnore]
    [Browsable(false)]
    public override FlowChartNodeType NodeType { get { return FlowChartNodeType.TriggerConversation; } }

    [XmlIgnore]
    [Browsable(false)]
    public override bool IsContainerNode { get { return false; } }

    [XmlIgnore]
    [Browsable(false)]
    public override bool CanEditText { get { return false; } }

    #endregion

    public override object Clone()
    {
      return base.Clone();
    }

    public override string ToString()
    {
      return "Trigger Conversation Node " + this.NodeID;
    }
  }
}
