/*
 * Tests script calls and conditions built from a ScriptEntry or from a signature string, the
 * matching of expressions in a cloned node, link priorities, containment and string IDs. GiveItem
 * has an empty body and is read only by reflection, so an entry can describe its four parameters.
 */
using System.Collections.Generic;
using System.Linq;
using EvriNor.FlowCharts;
using EvriNor.FlowCharts.Conversations;
using EvriNor.FlowCharts.Quests;
using NUnit.Framework;

namespace Tests
{
    public class ScriptCallTests
    {
        public static void GiveItem(string item, int count, BankNodePlayType how, object extra)
        {
        }

        static ScriptEntry GiveItemEntry()
        {
            // Only the first parameter is declared, with default sword; the other three come from
            // the reflected method.
            return new ScriptEntry("Give Item", "Items/GiveItem",
                new List<ScriptEntry.Parameter> { new ScriptEntry.Parameter("Item", "What to give", typeof(string), "sword", null) },
                typeof(ScriptCallTests).GetMethod("GiveItem"));
        }

        [Test]
        public void ScriptCallsAndConditionsFromEntriesAndNames()
        {
            ScriptEntry entry = GiveItemEntry();
            // FullName lists the return type and only the declared parameter's type.
            Assert.AreEqual("Void GiveItem(String)", entry.FullName);
            // Undeclared parameters get defaults by type: 0 for the int, PlayFirst for the enum
            // and Empty for the object.
            CollectionAssert.AreEqual(new[] { "sword", "0", "PlayFirst", "Empty" }, entry.CreateParameterList());

            ScriptCall call = new ScriptCall(entry);
            Assert.AreEqual("GiveItem(sword, 0, PlayFirst, Empty)", call.Data.ToString());
            Assert.AreEqual("Empty", new ScriptCall().Data.ToString());

            List<string> parameters = new List<string> { "gate", "1" };
            ConditionalCall condition = new ConditionalCall("Boolean HasVariable(String, Int32)", parameters) { Not = true, Operator = LogicalOperator.Or };
            // Clearing the caller's list afterwards leaves the condition's parameters intact, so
            // the constructor keeps its own copy.
            parameters.Clear();
            Assert.AreEqual("HasVariable(gate, 1)", condition.Data.ToString());
            // A condition built from an entry starts with the And operator.
            Assert.AreEqual(LogicalOperator.And, new ConditionalCall(entry).Operator);

            ConditionalExpression expression = new ConditionalExpression { Operator = LogicalOperator.Or };
            // An empty expression shows as (); passing true appends its operator, while false
            // leaves only a trailing space.
            Assert.AreEqual("() Or", expression.GetDisplayString(true));
            Assert.AreEqual("() ", expression.GetDisplayString(false));
        }

        [Test]
        public void FindMatchingExpressionInAnEditedCopy()
        {
            TalkNode node = new TalkNode();
            ConditionalExpression inner = new ConditionalExpression();
            ConditionalExpression deepest = new ConditionalExpression();
            inner.Components.Add(new ConditionalCall("Boolean IsDay()", new List<string>()));
            inner.Components.Add(deepest);
            node.Conditionals.Components.Add(new ConditionalCall("Boolean IsNight()", new List<string>()));
            node.Conditionals.Components.Add(inner);

            TalkNode copy = (TalkNode)node.Clone();
            ((ConditionalCall)copy.Conditionals.Components[0]).Not = true;

            Assert.IsFalse(((ConditionalCall)node.Conditionals.Components[0]).Not);
            // The match is found by position in the copy's tree, so the top, inner and nested
            // expressions each map to their counterparts; one not in the tree gives null.
            Assert.AreSame(copy.Conditionals, node.FindMatchingExpression(node.Conditionals, copy));
            Assert.AreSame(copy.Conditionals.Components[1], node.FindMatchingExpression(inner, copy));
            Assert.AreSame(((ConditionalExpression)copy.Conditionals.Components[1]).Components[1], node.FindMatchingExpression(deepest, copy));
            Assert.IsNull(node.FindMatchingExpression(new ConditionalExpression(), copy));
        }

        [Test]
        public void LinkPrioritiesContainsAndStringIDs()
        {
            TalkNode node = new TalkNode { NodeID = 5 };
            DialogueLink first = new DialogueLink(5, 6), second = new DialogueLink(5, 7);
            node.Links.Add(first);
            node.Links.Add(second);
            // Priority is the link's index in Links; a link not in the list, or null, gives -1.
            Assert.AreEqual(1, node.GetLinkPriority(second));
            Assert.AreEqual(-1, node.GetLinkPriority(new DialogueLink(5, 8)));
            Assert.AreEqual(-1, node.GetLinkPriority(null));

            BankNode bank = new BankNode { ChildNodeIDs = { 6 } };
            Assert.IsTrue(bank.Contains(6));
            Assert.IsFalse(node.Contains(6));

            CollectionAssert.AreEqual(new[] { 5 }, node.GetStringIDs());
            QuestNode quest = new QuestNode { NodeID = 2, EndStates = { new QuestEndState { EndStateID = 3 } } };
            // A talk node yields only its ID, while quest and objective nodes add further IDs for
            // end states and addenda, as the expected values show.
            CollectionAssert.AreEqual(new[] { 2, 10002, 30003 }, quest.GetStringIDs());
            CollectionAssert.AreEqual(new[] { 4, 10004, 20001 }, new ObjectiveNode { NodeID = 4, AddendumIDs = { 1 } }.GetStringIDs());
        }
    }
}
