using System.IO;
using System.Linq;
using EvriNor.FlowCharts;
using EvriNor.FlowCharts.Quests;
using NUnit.Framework;

namespace Tests
{
    public class QuestTests
    {
        static QuestData SaveAndLoad(QuestData data)
        {
            string file = Path.GetTempFileName();
            try
            {
                QuestData.Save(data, file);
                return QuestData.Load(file);
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Test]
        public void QuestWithConditionalNodeSavesAndLoads()
        {
            QuestData quest = new QuestData();
            quest.Nodes.Add(new QuestNode { NodeID = 0 });
            quest.Nodes.Add(new ObjectiveNode { NodeID = 1 });
            quest.Nodes.Add(new ConditionalNode { NodeID = 2 });
            quest.Nodes[0].Links.Add(new QuestLink(0, 1));
            quest.Nodes[1].Links.Add(new QuestLink(1, 2));

            QuestData loaded = SaveAndLoad(quest);

            CollectionAssert.AreEqual(new[] { FlowChartNodeType.Quest, FlowChartNodeType.Objective, FlowChartNodeType.Conditional },
                loaded.Nodes.Select(n => n.NodeType));
            CollectionAssert.AreEqual(new[] { 0, 1, 2 }, loaded.Nodes.Select(n => n.NodeID));
            Assert.IsInstanceOf<QuestLink>(loaded.Nodes[1].Links[0]);
        }
    }
}
