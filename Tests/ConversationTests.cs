/*
 * Tests conversation charts: save and load, deep cloning, the link and node walks, and the
 * description-based enum display. Node builds a node of any type with links out to the given
 * targets and adds it to the chart, Sample builds the eight-node chart described on it, and Table
 * keys the nodes by ID for the enumerators. Ids reads both enumerators that yield DepthNode
 * wrappers and ones that yield nodes directly.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using EvriNor.FlowCharts;
using EvriNor.FlowCharts.Conversations;
using NUnit.Framework;

namespace Tests
{
    public class ConversationTests
    {
        static T Node<T>(FlowChartData chart, int id, params int[] targets) where T : FlowChartNode, new()
        {
            T node = new T { NodeID = id };
            foreach (int target in targets)
                node.Links.Add(new DialogueLink(id, target));
            chart.Nodes.Add(node);
            return node;
        }

        static ConversationData SaveAndLoad(ConversationData data)
        {
            return SaveLoad.RoundTrip(data, ConversationData.Save, ConversationData.Load);
        }

        static SortedDictionary<int, FlowChartNode> Table(FlowChartData chart)
        {
            SortedDictionary<int, FlowChartNode> table = new SortedDictionary<int, FlowChartNode>();
            chart.Nodes.ForEach(n => table.Add(n.NodeID, n));
            return table;
        }

        static string Ids(System.Collections.IEnumerator enumerator)
        {
            List<int> ids = new List<int>();
            while (enumerator.MoveNext())
                ids.Add(enumerator.Current is DepthNode ? ((DepthNode)enumerator.Current).Node.NodeID : ((FlowChartNode)enumerator.Current).NodeID);
            return string.Join(",", ids);
        }

        /// <summary>
        /// 0 talks to response 1 and script 2; 1 leads to bank 3 holding talks 4 and 5, which
        /// leads to chatter 6; 2 leads to trigger 7.
        /// </summary>
        static ConversationData Sample()
        {
            ConversationData data = new ConversationData { SceneTime = "NIGHT" };
            Node<TalkNode>(data, 0, 1, 2);
            Node<PlayerResponseNode>(data, 1, 3);
            Node<ScriptNode>(data, 2, 7).OnEnterScripts.Add(new ScriptCall("Void Wave(String)", new List<string> { "hi" }));
            Node<BankNode>(data, 3, 6).ChildNodeIDs.AddRange(new[] { 4, 5 });
            Node<TalkNode>(data, 4).ContainerNodeID = 3;
            Node<TalkNode>(data, 5).ContainerNodeID = 3;
            Node<ChatterNode>(data, 6);
            Node<TriggerConversationNode>(data, 7).Conditionals.Components.Add(new ConditionalCall("Boolean IsDay()", new List<string>()) { Not = true });
            data.Bookmarks[0] = new Bookmark { Type = BookmarkType.Node, Name = "#START", NodeID = 1 };
            data.CharacterMappings.Add(new ConversationData.CharacterMapping(System.Guid.NewGuid(), "guard"));
            return data;
        }

        [Test]
        public void ConversationSavesLoadsAndWalks()
        {
            ConversationData loaded = SaveAndLoad(Sample());

            // Nodes load back in the order they were added, each as its own node type.
            CollectionAssert.AreEqual(new[] { FlowChartNodeType.Talk, FlowChartNodeType.PlayerResponse, FlowChartNodeType.Script, FlowChartNodeType.Bank,
                FlowChartNodeType.Talk, FlowChartNodeType.Talk, FlowChartNodeType.Chatter, FlowChartNodeType.TriggerConversation }, loaded.Nodes.Select(n => n.NodeType));
            Assert.AreEqual("NIGHT", loaded.SceneTime);
            Assert.AreEqual("guard", loaded.CharacterMappings[0].InstanceTag);
            Assert.AreEqual("#START", loaded.Bookmarks[0].Name);
            Assert.AreEqual(BookmarkType.Node, loaded.Bookmarks[0].Type);
            // Bookmarks holds at least twelve slots, and a slot never assigned loads as
            // Unassigned.
            Assert.AreEqual(BookmarkType.Unassigned, loaded.Bookmarks[11].Type);
            // The script's signature and its saved parameter combine into the displayed call
            // Wave(hi).
            Assert.AreEqual("Wave(hi)", loaded.GetNodeByID(2).OnEnterScripts[0].Data.ToString());
            Assert.IsTrue(((ConditionalCall)loaded.GetNodeByID(7).Conditionals.Components[0]).Not);
            Assert.IsTrue(loaded.GetNodeByID(3).Contains(5));
            Assert.IsNull(loaded.GetNodeByID(9));

            // Links come out depth first from node 0: the whole branch through 1, 3 and 6 before
            // the branch through 2 and 7.
            CollectionAssert.AreEqual(new[] { "0>1", "1>3", "3>6", "0>2", "2>7" }, loaded.GetAllLinks().Select(l => l.FromNodeID + ">" + l.ToNodeID));
            Assert.AreEqual(3, loaded.GetPrecedingNodeID(6));
            // Node 0 has no incoming link, so -1 is returned.
            Assert.AreEqual(-1, loaded.GetPrecedingNodeID(0));

            List<NodeRun> runs = loaded.GenerateNodeRuns();
            // Bank 3 itself appears in no run, only its children 4 and 5, and they land in
            // separate runs.
            CollectionAssert.AreEqual(new[] { "1,4", "5", "6", "2,7" }, runs.Select(r => string.Join(",", r.Nodes.Select(n => n.NodeID))));
            // Reset nodes are 0 for the runs starting at 1 and 2, 1 for the run of 5 and 4 for the
            // run of 6; only the runs hanging off node 0 are start runs.
            CollectionAssert.AreEqual(new[] { 0, 1, 4, 0 }, runs.Select(r => r.ResetNode.NodeID));
            CollectionAssert.AreEqual(new[] { true, false, false, true }, runs.Select(r => r.IsStartNode));

            SortedDictionary<int, FlowChartNode> table = Table(loaded);
            // The depth walk steps into the bank's children 4 and 5 instead of listing bank 3,
            // while the breadth walk lists 3 and never reaches 4 or 5.
            Assert.AreEqual("0,1,4,5,6,2,7", Ids(new DepthEnumeration(table)));
            Assert.AreEqual("0,1,2,3,7,6", Ids(new BreadthEnumeration(table)));
            // LinkedNodeEnumerable yields only the direct targets of node 0, in link order.
            CollectionAssert.AreEqual(new[] { 1, 2 }, new LinkedNodeEnumerable(table, table[0]).Select(n => n.NodeID));
        }

        [Test]
        public void CloneIsIndependent()
        {
            ConversationData data = Sample();
            ConversationData copy = (ConversationData)data.Clone();

            copy.GetNodeByID(0).Links.Clear();
            ((BankNode)copy.GetNodeByID(3)).ChildNodeIDs.Clear();
            copy.GetNodeByID(2).OnEnterScripts[0].Data.Parameters[0] = "bye";
            copy.CharacterMappings[0].InstanceTag = "thief";

            Assert.AreEqual(2, data.GetNodeByID(0).Links.Count);
            Assert.IsTrue(data.GetNodeByID(3).Contains(4));
            Assert.AreEqual("hi", data.GetNodeByID(2).OnEnterScripts[0].Data.Parameters[0]);
            Assert.AreEqual("guard", data.CharacterMappings[0].InstanceTag);
            // Links held by nodes no longer reachable from node 0 are not counted, so clearing
            // node 0's links leaves the copy with none.
            Assert.AreEqual(0, copy.GetAllLinks().Count);
        }

        [Test]
        public void SequentialBanksAndGhostLinksInTheWalks()
        {
            ConversationData data = new ConversationData();
            Node<TalkNode>(data, 0, 1, 2);
            Node<TalkNode>(data, 1, 3);
            Node<TalkNode>(data, 2, 3);
            BankNode bank = Node<BankNode>(data, 3);
            bank.BankNodePlayType = BankNodePlayType.PlayAll;
            bank.ChildNodeIDs.AddRange(new[] { 4, 5 });
            Node<TalkNode>(data, 4, 1);
            Node<TalkNode>(data, 5);
            data.GetNodeByID(4).Links[0].PointsToGhost = true;

            // Node 3 is reached from both 1 and 2, yet its PlayAll children appear once, and the
            // ghost link from 4 back to 1 is not followed.
            Assert.AreEqual("0,1,4,5,2", Ids(new DepthEnumeration(Table(data))));
            // With PlayAll the bank's children 4 and 5 join the run of 1 instead of forming runs
            // of their own as in Sample.
            CollectionAssert.AreEqual(new[] { "1,4,5", "2" }, data.GenerateNodeRuns().Select(r => string.Join(",", r.Nodes.Select(n => n.NodeID))));
            // Five links exist, but the ghost link is left out, leaving 4.
            Assert.AreEqual(4, data.GetAllLinks().Count);
            Assert.AreEqual(0, new ConversationData().GenerateNodeRuns().Count);
            Assert.AreEqual("", Ids(new BreadthEnumeration(new SortedDictionary<int, FlowChartNode>())));
            // Nothing links into node 4; its only link is a ghost link out to node 0, so it has no
            // preceding node.
            Assert.AreEqual(-1, new ConversationData { Nodes = { new TalkNode(), new TalkNode { NodeID = 4, Links = { new DialogueLink(4, 0) { PointsToGhost = true } } } } }.GetPrecedingNodeID(4));
        }

        [Test]
        public void EnumDisplayShowsAndParsesDescriptions()
        {
            TypeConverter converter = TypeDescriptor.GetProperties(typeof(TalkNode))["Persistence"].Converter;
            Assert.AreEqual("Once Ever", converter.ConvertToString(PersistenceType.OnceEver));
            Assert.AreEqual("None", converter.ConvertToString(PersistenceType.None));
            // The converter parses both the spaced description and the plain enum name, and throws
            // ArgumentException for text matching neither.
            Assert.AreEqual(PersistenceType.MarkAsRead, converter.ConvertFromString("Mark As Read"));
            Assert.AreEqual(PersistenceType.OncePerConversation, converter.ConvertFromString("OncePerConversation"));
            Assert.Throws<System.ArgumentException>(() => converter.ConvertFromString("Twice"));
        }

        [Test]
        public void ChatterAndTriggerConversationNodesSaveAndLoad()
        {
            ConversationData data = new ConversationData();
            Node<TalkNode>(data, 0, 1, 2);
            Node<ChatterNode>(data, 1);
            Node<TriggerConversationNode>(data, 2);

            ConversationData loaded = SaveAndLoad(data);

            Assert.AreEqual(FlowChartNodeType.Chatter, loaded.GetNodeByID(1).NodeType);
            Assert.AreEqual(FlowChartNodeType.TriggerConversation, loaded.GetNodeByID(2).NodeType);
            // Because the loaded nodes keep their types, chatter text still reports editable and
            // trigger text does not.
            Assert.IsTrue(loaded.GetNodeByID(1).CanEditText);
            Assert.IsFalse(loaded.GetNodeByID(2).CanEditText);
        }
    }
}
