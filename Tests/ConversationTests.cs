using System.IO;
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
            string file = Path.GetTempFileName();
            try
            {
                ConversationData.Save(data, file);
                return ConversationData.Load(file);
            }
            finally
            {
                File.Delete(file);
            }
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
            Assert.IsTrue(loaded.GetNodeByID(1).CanEditText);
            Assert.IsFalse(loaded.GetNodeByID(2).CanEditText);
        }
    }
}
