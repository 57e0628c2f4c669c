/*
 * Holds a whole flowchart: a flat list of nodes, a next-ID counter and a fixed set of bookmarks.
 * It reads and writes the chart as XML. Load rebinds every ClassExtender in the chart after
 * deserializing. GetAllLinks starts at the node with ID 0 and walks along non-ghost links,
 * collecting each link it meets.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using EvriNor.FlowCharts.Conversations;
using System.Xml.Serialization;
using System.IO;

namespace EvriNor.FlowCharts
{
    /// <summary>
    /// Nodes is typed as the abstract base, so each concrete node and link type must be listed here
    /// for the serializer to handle it.
    /// </summary>
    [XmlInclude(typeof(EvriNor.FlowCharts.Conversations.DialogueLink))]
    [XmlInclude(typeof(EvriNor.FlowCharts.Conversations.ScriptNode))]
    [XmlInclude(typeof(EvriNor.FlowCharts.Conversations.ChatterNode))]
    [XmlInclude(typeof(EvriNor.FlowCharts.Conversations.PlayerResponseNode))]
    [XmlInclude(typeof(EvriNor.FlowCharts.Quests.QuestLink))]
    [XmlInclude(typeof(EvriNor.FlowCharts.Quests.ObjectiveNode))]
    [XmlInclude(typeof(EvriNor.FlowCharts.Quests.QuestNode))]
    [XmlInclude(typeof(EvriNor.FlowCharts.Quests.ConditionalNode))]
    [XmlInclude(typeof(EvriNor.FlowCharts.Conversations.TalkNode))]
    [XmlInclude(typeof(EvriNor.FlowCharts.Conversations.DialogueNode))]
    [XmlInclude(typeof(EvriNor.FlowCharts.Conversations.TriggerConversationNode))]
    [XmlInclude(typeof(BankNode))]
    public class FlowChartData : ICloneable
    {
        public const int MAX_BOOKMARKS = 12;

        [Browsable(false)]
        public int NextNodeID
        {
            get;
            set;
        }

        [Browsable(false)]
        public List<FlowChartNode> Nodes
        {
            get;
            set;
        }

        [Browsable(false)]
        public Bookmark[] Bookmarks
        {
            get;
            set;
        }

        public ClassExtender ClassExtender
        {
            get;
            set;
        }

        public FlowChartData()
        {
            NextNodeID = 0;
            Nodes = new List<FlowChartNode>();
            // Exactly MAX_BOOKMARKS slots are created, and each is filled with an empty Bookmark,
            // so no slot is null.
            Bookmarks = new Bookmark[MAX_BOOKMARKS]; 
            for (int i = 0; i < MAX_BOOKMARKS; ++i)
            {
                Bookmarks[i] = new Bookmark();
            }
        }

        /// <summary>
        /// Creates the extender bound to this chart. The FlowChartData constructor does not call
        /// it; the ConversationData constructor does.
        /// </summary>
        protected void InitClassExtender()
        {
            ClassExtender = new ClassExtender();
            ClassExtender.SetSourceObject(this);
        }

        public virtual object Clone()
        {
            FlowChartData newFlowChart = MemberwiseClone() as FlowChartData;

            // Each node is cloned into a new list so that the copy's nodes are independent. Other
            // members come from the shallow copy.
            newFlowChart.Nodes = new List<FlowChartNode>();
            Nodes.ForEach(node => newFlowChart.Nodes.Add(node.Clone() as FlowChartNode));

            return newFlowChart;
        }

        public static FlowChartData Load(string filename)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(FlowChartData));

            using (StreamReader reader = new StreamReader(filename))
            {
                FlowChartData result = serializer.Deserialize(reader) as FlowChartData;
                // After deserialization the chart, each node and each link on those nodes has its
                // ClassExtender rebound to itself.
                result.SetSourceObject();

                foreach (FlowChartNode node in result.Nodes)
                {
                    node.SetSourceObject();
                    foreach (FlowChartLink link in node.Links)
                    {
                        link.SetSourceObject();
                    }
                }

                return result;
            }
        }

        public static void Save(FlowChartData data, string filename)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(FlowChartData));
            using (StreamWriter writer = new StreamWriter(filename))
            {
                serializer.Serialize(writer, data);
            }
        }

        public void SetSourceObject()
        {
            ClassExtender.SetSourceObject(this);
        }

        public FlowChartNode GetNodeByID(int id)
        {
            // Linear search. It returns null when no node has the ID, and the first match if IDs
            // repeat.
            return Nodes.Find(s => s.NodeID == id);
        }

        public List<FlowChartLink> GetAllLinks()
        {
            List<FlowChartLink> result = new List<FlowChartLink>();
            // The walk starts from ID 0, the root, so a chart without a root gives an empty list.
            FlowChartNode rootNode = GetNodeByID(0);
            if (rootNode != null)
            {
                GetAllLinks(rootNode, result);
            }

            return result;
        }

        /// <summary>
        /// Depth-first: each link is added before the walk descends into its target, so links come
        /// in preorder. A node reachable by two paths has its links added once per path.
        /// </summary>
        private void GetAllLinks(FlowChartNode parentNode, List<FlowChartLink> links)
        {
            FlowChartNode node;
            foreach (FlowChartLink link in parentNode.Links)
            {
                links.Add(link);

                // Ghost links are collected but not followed.
                if (!link.PointsToGhost)
                {
                    node = GetNodeByID(link.ToNodeID);
                    GetAllLinks(node, links);
                }
            }
        }
    }
}
