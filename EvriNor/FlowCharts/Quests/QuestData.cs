/*
 * Holds a quest flow chart with its event list, three ID counters and a quest type, and saves it
 * to or loads it from XML. Load deserializes the whole chart and then walks the chart, each node
 * and each node's links to call SetSourceObject on each one. End states are not stored on the
 * chart; they are read through the root node, ID 0.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using System.IO;

namespace EvriNor.FlowCharts.Quests
{
    /// <summary>
    /// XmlSerializer can only write and read the derived event and end-state types listed here, so
    /// each new subtype kept in this chart must be added to this list.
    /// </summary>
    [XmlInclude(typeof(QuestEventLocation))]
    [XmlInclude(typeof(QuestEventAcquire))]
    [XmlInclude(typeof(QuestEndState))]
    [XmlInclude(typeof(QuestEventKill))]
    [XmlInclude(typeof(QuestEventInspect))]
    [XmlInclude(typeof(QuestEventGlobalVariable))]
    [XmlInclude(typeof(QuestEventInteract))]
    [XmlInclude(typeof(QuestEventTalk))]
    public class QuestData : FlowChartData, System.ICloneable
    {
        [Browsable(false)]
        public int NextEventID { get; set; }

        [Browsable(false)]
        public int NextEndStateID { get; set; }

        [Browsable(false)]
        public int NextAddendumID { get; set; }

        [Browsable(false)]
        public List<QuestEvent> Events { get; set; }

        /// <summary>
        /// This is derived from the root node rather than saved. When there is no node 0, or it is
        /// not a QuestNode, a new empty list is returned, and adding to that list changes nothing
        /// in the chart.
        /// </summary>
        [Browsable(false)]
        [XmlIgnore]
        public List<QuestEndState> EndStates
        {
            get
            {
                QuestNode rootNode = this.GetNodeByID(0) as QuestNode;
                return rootNode == null ? new List<QuestEndState>() : rootNode.EndStates;
            }
        }

        [DisplayName("Quest Type")]
        [Description("Specifies the category of the quest used for UI organization.")]
        [QuestType()]
        public int QuestType { get; set; }

        public QuestData()
            : base()
        {
            NextEventID = 0;
            NextEndStateID = 0;
            NextAddendumID = 0;
            Events = new List<QuestEvent>();
            QuestType = 0;
            InitClassExtender();
        }

        public override object Clone()
        {
            QuestData data = this.MemberwiseClone() as QuestData;
            data.Nodes = new List<FlowChartNode>();
            this.Nodes.ForEach(delegate(FlowChartNode s) { data.Nodes.Add(s.Clone() as FlowChartNode); });
            data.Events = new List<QuestEvent>();
            this.Events.ForEach(delegate(QuestEvent s) { data.Events.Add(s.Clone() as QuestEvent); });
            return data;
        }

        /// <summary>
        /// XmlSerializer only fills public properties, so the SetSourceObject pass over the chart,
        /// every node and every link must run before the data is returned.
        /// </summary>
        public static QuestData Load(string filename)
        {
            XmlSerializer seri = new XmlSerializer(typeof(QuestData));
            using (StreamReader sr = new StreamReader(filename))
            {
                QuestData data = seri.Deserialize(sr) as QuestData;
                data.SetSourceObject();
                foreach (FlowChartNode node in data.Nodes)
                {
                    node.SetSourceObject();
                    foreach (FlowChartLink curLink in node.Links)
                    {
                        curLink.SetSourceObject();
                    }
                }
                return data;
            } //using (StreamReader sr = new StreamReader(filename))
        }

        /// <summary>
        /// EndStates is not written here because it is marked XmlIgnore; end states are saved only
        /// as part of the root node.
        /// </summary>
        public static void Save(QuestData data, string filename)
        {
            XmlSerializer seri = new XmlSerializer(typeof(QuestData));
            using (StreamWriter sw = new StreamWriter(filename))
            {
                seri.Serialize(sw, data);
            } // using (StreamWriter sw = new StreamWriter(filename))
        }
    }
}
