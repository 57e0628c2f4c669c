/*
 * Models a spoken conversation line with an optional actor direction and the speaker and listener
 * Guids, which start as Guid.Empty. It reports itself as a Talk node that holds no child nodes and
 * whose text can be edited, and its speaker and listener getters return the stored Guids.
 */
using System;
using System.Xml.Serialization;
using System.ComponentModel;
using System.ComponentModel.Design;

namespace EvriNor.FlowCharts.Conversations
{
  public class TalkNode : DialogueNode, System.ICloneable
  {
    [Category("Comments")]
    [Description("Optional information to give to actors as they voice over the line in the node.")]
    [DisplayName("Actor Direction")]
    public string ActorDirection { get; set; }

    /// <summary>
    /// This is hidden from the property grid and stays Guid.Empty until something assigns it.
    /// </summary>
    [Browsable(false)]
    public Guid SpeakerGuid { get; set; }

    [Browsable(false)]
    public Guid ListenerGuid { get; set; }

    public TalkNode()
      : base()
    {
      ActorDirection = string.Empty;
      SpeakerGuid = Guid.Empty;
      ListenerGuid = Guid.Empty;
      InitClassExtender();
    }

    #region -- FlowChartNode Interface --

    [XmlIgnore]
    [Browsable(false)]
    public override FlowChartNodeType NodeType { get { return FlowChartNodeType.Talk; } }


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

    public override Guid GetSpeakerGuid()
    {
      return SpeakerGuid;
    }

    public override Guid GetListenerGuid()
    {
      return ListenerGuid;
    }

    /// <summary>
    /// Node 0 is labelled as the root, for example "Root Node 0", and any other ID gives a label
    /// such as "Node 5".
    /// </summary>
    public override string ToString()
    {
      if (this.NodeID == 0)
        return String.Format("Root Node {0}", this.NodeID);
      else
        return String.Format("Node {0}", this.NodeID);
    }
  }
}
