/*
 * Tests quest charts: saving and loading nodes, links, end states and every event type, deep
 * cloning, and the talk event's conversation pair. QuestData.EndStates reflects the end states of
 * the chart's QuestNode, so a chart without one keeps none.
 */
using System.Linq;
using EvriNor.FlowCharts;
using EvriNor.FlowCharts.Quests;
using NUnit.Framework;

namespace Tests
{
    public class QuestTests
    {
        [Test]
        public void QuestSavesAndLoadsNodesEventsAndEndStates()
        {
            QuestData quest = new QuestData { QuestType = 2 };
            QuestNode root = new QuestNode { NodeID = 0, ExperienceLevel = 9 };
            root.EndStates.Add(new QuestEndState { EndStateID = 1, DisplayName = "Saved the town" });
            quest.Nodes.Add(root);
            quest.Nodes.Add(new ObjectiveNode { NodeID = 1, AddendumIDs = { 4 } });
            quest.Nodes.Add(new ConditionalNode { NodeID = 2 });
            quest.Nodes[0].Links.Add(new QuestLink(0, 1));
            // RequiredToExitObjective is set on the link out of the objective and must survive the
            // round trip.
            quest.Nodes[1].Links.Add(new QuestLink(1, 2) { RequiredToExitObjective = true });
            quest.Events.Add(new QuestEventKill { EventID = 0, Target = "Wolf", TotalToKill = 3 });
            quest.Events.Add(new QuestEventTalk { EventID = 1, Conversation = "elder.conversation", NodeID = 5 });
            quest.Events.Add(new QuestEventAcquire { EventID = 2, Item = "Key" });
            quest.Events.Add(new QuestEventInspect { EventID = 3, Item = "Map" });
            quest.Events.Add(new QuestEventGlobalVariable { EventID = 4, VariableName = "gate", VariableValue = 1 });
            quest.Events.Add(new QuestEventLocation { EventID = 5, TriggerObject = "Cave" });
            quest.Events.Add(new QuestEventInteract { EventID = 6, DisplayName = "Pull", Object = "Lever" });

            QuestData loaded = SaveLoad.RoundTrip(quest, QuestData.Save, QuestData.Load);

            CollectionAssert.AreEqual(new[] { FlowChartNodeType.Quest, FlowChartNodeType.Objective, FlowChartNodeType.Conditional },
                loaded.Nodes.Select(n => n.NodeType));
            Assert.AreEqual(2, loaded.QuestType);
            Assert.AreEqual(9, ((QuestNode)loaded.Nodes[0]).ExperienceLevel);
            // The end state added to the root QuestNode is what QuestData.EndStates reports, shown
            // as ID, dash, display name.
            Assert.AreEqual("1 - Saved the town", loaded.EndStates.Single().ToString());
            Assert.IsTrue(((QuestLink)loaded.Nodes[1].Links[0]).RequiredToExitObjective);
            CollectionAssert.AreEqual(new[] { QuestEventType.Kill, QuestEventType.Talk, QuestEventType.Acquire, QuestEventType.Inspect,
                QuestEventType.GlobalVariable, QuestEventType.Location, QuestEventType.Interact }, loaded.Events.Select(e => e.EventType));
            // Each event prints its ID, then its own fields in brackets; the talk event shows the
            // conversation without its .conversation extension, and the interact event puts its
            // display name before the brackets.
            CollectionAssert.AreEqual(new[] { "0 - (Wolf, 3)", "1 - (elder, 5)", "2 - (Key)", "3 - (Map)", "4 - (gate, 1)", "5 - (Cave)", "6 - Pull(Lever)" },
                loaded.Events.Select(e => e.ToString()));
        }

        [Test]
        public void CloneKeepsTheOriginalsNodes()
        {
            QuestData quest = new QuestData();
            quest.Nodes.Add(new QuestNode { NodeID = 0 });
            quest.Nodes.Add(new ObjectiveNode { NodeID = 1 });

            QuestData copy = (QuestData)quest.Clone();
            copy.Nodes.RemoveAt(1);
            copy.Events.Add(new QuestEventKill());
            copy.Nodes[0].Links.Add(new QuestLink(0, 1));

            // The copy's node list, event list and links are separate from the original's, and the
            // nodes themselves are new objects.
            Assert.AreEqual(2, quest.Nodes.Count);
            Assert.AreEqual(0, quest.Events.Count);
            Assert.AreEqual(0, quest.Nodes[0].Links.Count);
            Assert.AreNotSame(quest.Nodes[0], copy.Nodes[0]);

            QuestNode node = new QuestNode { ObjectiveRootNode = new ObjectiveNode { AddendumIDs = { 4 } } };
            // Cloning a QuestNode also copies its end states and its objective root node, down to
            // the addendum IDs.
            QuestNode nodeCopy = (QuestNode)node.Clone();
            nodeCopy.EndStates.Add(new QuestEndState());
            nodeCopy.ObjectiveRootNode.AddendumIDs.Clear();
            Assert.AreEqual(0, node.EndStates.Count);
            Assert.AreEqual(1, node.ObjectiveRootNode.AddendumIDs.Count);
        }

        [Test]
        public void EventCopyAndEndStatesWithoutAQuestRoot()
        {
            QuestEventTalk talk = new QuestEventTalk();
            talk.Copy(new QuestEventTalk { EventID = 7, Conversation = "a/b.conversation", NodeID = 3 });
            Assert.AreEqual(7, talk.EventID);
            // Copy takes over the ID and conversation, and NodePair displays only the file name
            // without folder or extension.
            Assert.AreEqual("b", talk.NodePair.ToString());

            // Setting NodePair writes its conversation and node ID back to the event's own fields.
            talk.NodePair = new QuestEventTalk.ConversationNodePair("c.conversation", 8);
            Assert.AreEqual("c.conversation", talk.Conversation);
            Assert.AreEqual(8, talk.NodeID);

            QuestData quest = new QuestData();
            quest.Nodes.Add(new ObjectiveNode { NodeID = 0 });
            quest.EndStates.Add(new QuestEndState());
            // With only an objective node and no QuestNode, the added end state is not kept.
            Assert.AreEqual(0, quest.EndStates.Count);
        }
    }
}
