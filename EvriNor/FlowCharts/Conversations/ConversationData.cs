/*
 * Extends the flowchart with a conversation type, screenplay text and character mappings, and has
 * its own XML load and save. GenerateNodeRuns uses DepthEnumeration to cut the node graph into
 * runs, which are chains where each node was reached directly from the one before it.
 * GetPrecedingNodeID searches the links gathered by GetAllLinks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Xml.Serialization;

namespace EvriNor.FlowCharts.Conversations
{
    public class ConversationData : FlowChartData, ICloneable
    {
        [DisplayName("Conversation Type")]
        [Description("Describes how the conversation will be played.")]
        [SortedProperty(0)]
        [ReadOnly(true)]
        public ConversationType ConversationType
        {
            get;
            set;
        }

        [Description("A sentence summarizing the scene.")]
        [SortedProperty(10)]
        [Category("Screenplay")]
        public string Description
        {
            get;
            set;
        }

        [DisplayName("Scene Location")]
        [Description("Where the scene is taking place. Example: INT. HOTEL ROOM")]
        [SortedProperty(20)]
        [Category("Screenplay")]
        public string SceneLocation
        {
            get;
            set;
        }

        [DisplayName("Scene Time")]
        [Description("The time of the scene. Example: NIGHT")]
        [SortedProperty(30)]
        [Category("Screenplay")]
        public string SceneTime
        {
            get;
            set;
        }

        [Browsable(false)]
        public List<CharacterMapping> CharacterMappings
        {
            get;
            set;
        }

        public ConversationData()
        {
            ConversationType = ConversationType.Conversation;
            CharacterMappings = new List<CharacterMapping>();
            Description = "Scene description.";
            SceneLocation = "SCENE LOCATION";
            SceneTime = "SCENE TIME";
            // Unlike the base chart, a conversation gets its ClassExtender in the constructor.
            InitClassExtender();
        }

        public override object Clone()
        {
            // Rebuilds the lists itself instead of calling base.Clone, so character mappings are
            // copied as well; each mapping is recreated from its Guid and tag.
            ConversationData conversationData = MemberwiseClone() as ConversationData;

            conversationData.Nodes = new List<FlowChartNode>();
            conversationData.CharacterMappings = new List<CharacterMapping>();
            Nodes.ForEach(node => conversationData.Nodes.Add(node.Clone() as FlowChartNode));

            foreach (CharacterMapping map in CharacterMappings)
            {
                conversationData.CharacterMappings.Add(new CharacterMapping(map.Guid, map.InstanceTag));
            }

            return conversationData;
        }

        public static ConversationData Load(string filename)
        {
            // Uses a serializer for ConversationData so the conversation fields are read; the
            // rebinding afterwards matches FlowChartData.Load.
            XmlSerializer serializer = new XmlSerializer(typeof(ConversationData));

            using (StreamReader reader = new StreamReader(filename))
            {
                ConversationData result = serializer.Deserialize(reader) as ConversationData;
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

        public static void Save(ConversationData data, string filename)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(ConversationData));
            using (StreamWriter writer = new StreamWriter(filename))
            {
                serializer.Serialize(writer, data);
            }
        }

        public List<NodeRun> GenerateNodeRuns()
        {
            SortedDictionary<int, FlowChartNode> sortedNodes = new SortedDictionary<int, FlowChartNode>();
            // The ID-sorted table is what the walk looks nodes up in. Two nodes with the same ID
            // make Add throw ArgumentException.
            Nodes.ForEach(s => sortedNodes.Add(s.NodeID, s));

            // A non-empty table must hold ID 0, because the walk starts at table[0].
            IEnumerator enumerator = new DepthEnumeration(sortedNodes);
            enumerator.Reset();

            DepthNode lastDepthNode = null;
            List<NodeRun> runs = new List<NodeRun>();
            NodeRun currentRun = null;
            while (enumerator.MoveNext())
            {
                DepthNode depthNode = (DepthNode)enumerator.Current;
                FlowChartNode node = depthNode.Node;
                // The root only anchors runs and is never placed in one. It is skipped before
                // lastDepthNode is set, so the first node after it always opens a run.
                if (node.IsRootNode)
                {
                    continue;
                }

                // A run continues only while each node's parent is the node emitted just before
                // it. Example: root 0 links to 1, and 1 links to 2 and then 3, giving the order 1,
                // 2, 3. Node 1 opens run A as a start run. Node 2 joins A. Node 3's parent 1 is
                // not the last node 2, so run B opens with ResetNode 1. The result is [1, 2] and
                // [3].
                if (currentRun == null || depthNode.ParentNode == null || lastDepthNode == null || depthNode.ParentNode.Node.NodeID != lastDepthNode.Node.NodeID)
                {
                    currentRun = new NodeRun();
                    runs.Add(currentRun);

                    if (depthNode.IsParentRootNode())
                    {
                        currentRun.IsStartNode = true;
                    }

                    if (depthNode.ParentNode != null)
                    {
                        // ResetNode records the node this run branched from.
                        currentRun.ResetNode = depthNode.ParentNode.Node;
                    }
                }

                currentRun.Nodes.Add(node);
                lastDepthNode = depthNode;
            }

            return runs;
        }

        public int GetPrecedingNodeID(int nodeID)
        {
            // Returns the source of the first non-ghost link, in GetAllLinks order, that targets
            // the node, or -1 when no link does.
            foreach (FlowChartLink link in GetAllLinks())
            {
                if (!link.PointsToGhost && link.ToNodeID == nodeID)
                {
                    return link.FromNodeID;
                }
            }

            return -1;
        }

        /// <summary>
        /// Pairs a character Guid with an instance tag. Guid is a value type and strings are
        /// immutable, so the shallow Clone gives an independent copy.
        /// </summary>
        public class CharacterMapping : ICloneable
        {
            public Guid Guid
            {
                get;
                set;
            }

            public string InstanceTag
            {
                get;
                set;
            }

            public CharacterMapping()
            {
                Guid = Guid.Empty;
                InstanceTag = string.Empty;
            }

            public CharacterMapping(Guid guid, string instanceTag)
            {
                Guid = guid;
                InstanceTag = instanceTag;
            }

            public object Clone()
            {
                return MemberwiseClone();
            }
        }
    }
}
