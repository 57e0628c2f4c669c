/*
 * Holds the data shared by dialogue nodes on a flowchart: skip, temp-text and question flags,
 * persistence and play behaviour, display type, voice-over fields, and four lists of speaker and
 * listener class Guids that are included or excluded. NodeRun collects a sequence of flowchart
 * nodes along with a reset node and a start flag. Cloning first copies every field, then calls
 * CloneLists so the clone gets list objects of its own.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Design;
using System.Xml.Serialization;
using System.ComponentModel;

namespace EvriNor.FlowCharts.Conversations
{
    /// <summary>
    /// Nodes starts empty and ResetNode starts null until set.
    /// </summary>
    public class NodeRun
    {
        public FlowChartNode ResetNode { get; set; }

        public List<FlowChartNode> Nodes { get; set; }

        public bool IsStartNode { get; set; }

        public NodeRun()
        {
            Nodes = new List<FlowChartNode>();
            IsStartNode = false;
        }
    }

    /// <summary>
    /// This is a dialogue node on a flow chart
    /// </summary>
    public abstract class DialogueNode : FlowChartNode, ICloneable
    {
        [SortedProperty(90), Description("If true, ghost nodes linking to the question node will display the responses coming out of the question node instead of the question node itself."), DisplayName("Is Question Node"), Category("Flags"), CheckBoxLook(), CheckBoxFeel()]
        public bool IsQuestionNode { get; set; }

        [SortedProperty(95), Description("If true and the node is marked as using temp text. This alerts users that the text for this node is not final."), DisplayName("Is Temp Text"), Category("Flags"), CheckBoxLook(), CheckBoxFeel()]
        public bool IsTempText { get; set; }

        [DisplayName("Persistence"), Description("Set how the play status is remembered."), Category("Behavior"), TypeConverter(typeof(EnumDisplay)), SortedProperty(255)]
        public PersistenceType Persistence { get; set; }

        [SortedProperty(60), Description("If true, the node cannot be skipped by user input."), DisplayName("Not Skippable"), Category("Flags"), CheckBoxLook(), CheckBoxFeel()]
        public bool NotSkippable { get; set; }

        [SortedProperty(260), Description("If the node is set to random play type, this is the weighting that no node will play."), DisplayName("No Play Random Weight"), Category("Behavior")]
        public uint NoPlayRandomWeight { get; set; }

        [DisplayName("Play Type"), Description("The way the dialogue node selects which child node to play."), Category("Behavior"), TypeConverter(typeof(EnumDisplay)), SortedProperty(250)]
        public PlayType PlayType { get; set; }

        [DisplayName("Display Type"), Description("How the node will be displayed to the player."), Category("Appearance"), SortedProperty(350)]
        public DisplayType DisplayType { get; set; }

        /// <summary>
        /// Get-only and left out of the XML. It returns General unless a subclass overrides it.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public virtual StringType StringType
        {
            get { return StringType.General; }
        }

        /// <summary>
        /// The Browsable(false) properties from here down are hidden from the property grid but are
        /// still written to XML.
        /// </summary>
        [Browsable(false)]
        public string VOFilename { get; set; }

        [Browsable(false)]
        public string VoiceType { get; set; }

        [Browsable(false)]
        public List<Guid> ExcludedSpeakerClasses { get; set; }

        [Browsable(false)]
        public List<Guid> ExcludedListenerClasses { get; set; }

        [Browsable(false)]
        public List<Guid> IncludedSpeakerClasses { get; set; }

        [Browsable(false)]
        public List<Guid> IncludedListenerClasses { get; set; }

        public DialogueNode()
        {
            IsQuestionNode = false;
            IsTempText = false;
            Persistence = PersistenceType.None;
            NotSkippable = false;
            NoPlayRandomWeight = 0;
            PlayType = PlayType.Normal;
            DisplayType = DisplayType.Conversation;
            VOFilename = string.Empty;
            VoiceType = string.Empty;
            ExcludedSpeakerClasses = new List<Guid>();
            ExcludedListenerClasses = new List<Guid>();
            IncludedSpeakerClasses = new List<Guid>();
            IncludedListenerClasses = new List<Guid>();
        }

        /// <summary>
        /// MemberwiseClone copies list references. CloneLists then swaps in new lists, so editing
        /// the clone's class lists does not change the original's.
        /// </summary>
        public override object Clone()
        {
            DialogueNode node = this.MemberwiseClone() as DialogueNode;
            node.CloneLists(this);
            return node;
        }

        /// <summary>
        /// Called on the new copy, with the source node as the argument. base.CloneLists runs first
        /// so FlowChartNode can handle its own lists. The four lists here are then rebuilt empty
        /// and filled from node. node must be a different object from this: otherwise the lists are
        /// replaced before they are read, and all four end up empty.
        /// </summary>
        public virtual void CloneLists(DialogueNode node)
        {
            base.CloneLists(node);
            ExcludedSpeakerClasses = new List<Guid>();
            ExcludedListenerClasses = new List<Guid>();
            IncludedSpeakerClasses = new List<Guid>();
            IncludedListenerClasses = new List<Guid>();

            // Guid is a value type, so AddRange copies the identifiers themselves.
            ExcludedSpeakerClasses.AddRange(node.ExcludedSpeakerClasses);
            ExcludedListenerClasses.AddRange(node.ExcludedListenerClasses);
            IncludedSpeakerClasses.AddRange(node.IncludedSpeakerClasses);
            IncludedListenerClasses.AddRange(node.IncludedListenerClasses);
        }
    }
}
