/*
 * Tests the ClassExtender that sets extra, project-specific properties beside a node's own ones.
 * Register runs before every test and declares TalkExtras as the extra property set of TalkNode.
 * Values move between the node and DynamicProperties only through the explicit transfer calls, and
 * the extras travel as Name,Value strings that survive a conversation save and load.
 */
using System.ComponentModel;
using System.Linq;
using EvriNor;
using EvriNor.FlowCharts.Conversations;
using NUnit.Framework;

namespace Tests
{
    public class ClassExtenderTests
    {
        public class TalkExtras
        {
            public int Level { get; set; }

            public string Mood { get; set; }

            public PersistenceType Repeat { get; set; }
        }

        [SetUp]
        public void Register()
        {
            ClassExtender.CreateClassExtenderDescriptor(typeof(TalkNode), typeof(TalkExtras));
        }

        [Test]
        public void PropertyGridViewTransfersAndPropertyStrings()
        {
            TalkNode node = new TalkNode { NodeID = 4 };
            ClassExtender extender = node.ClassExtender;
            // GetProperties lists both the native node properties and the TalkExtras ones; this
            // transfer makes the native ones read the node's current values.
            extender.TransferToDynamicProperties();

            PropertyDescriptorCollection properties = extender.GetProperties();
            CollectionAssert.IsSubsetOf(
                new[] { "NodeID", "NotSkippable", "Level", "Mood", "IsQuestionNode", "IsTempText", "PlayType", "Persistence", "NoPlayRandomWeight", "DisplayType", "Comments" },
                properties.Cast<PropertyDescriptor>().Select(p => p.Name));
            Assert.AreEqual(4, properties["NodeID"].GetValue(extender));

            properties["Comments"].SetValue(extender, "edited");
            properties["Level"].SetValue(extender, 3);
            // Edits made through the descriptors stay in DynamicProperties until
            // TransferToNativeProperties copies the native ones back onto the node.
            extender.TransferToNativeProperties();
            Assert.AreEqual("edited", node.Comments);
            properties["Repeat"].SetValue(extender, PersistenceType.MarkAsRead);
            // Only the extra properties become strings, and a null Mood gives an empty value after
            // the comma.
            CollectionAssert.AreEquivalent(new[] { "Level,3", "Mood,", "Repeat,MarkAsRead" }, extender.GetPropertyStrings());

            // Each string is split at its first comma only, so Mood keeps "calm, then cross"; the
            // unknown Gone and the nameless entry are dropped, and "7" becomes the integer 7.
            extender.SetPropertyStrings(new[] { "Level,7", "Mood,calm, then cross", "Gone,1", ",2" });
            Assert.AreEqual(7, extender.DynamicProperties["Level"]);

            ConversationData data = new ConversationData();
            data.Nodes.Add(node);
            ClassExtender loaded = SaveLoad.RoundTrip(data, ConversationData.Save, ConversationData.Load).GetNodeByID(4).ClassExtender;
            Assert.AreEqual(7, loaded.DynamicProperties["Level"]);
            Assert.AreEqual("calm, then cross", loaded.DynamicProperties["Mood"]);
            Assert.AreEqual(PersistenceType.MarkAsRead, loaded.DynamicProperties["Repeat"]);
            Assert.IsFalse(loaded.DynamicProperties.ContainsKey("Gone"));
        }

        [Test]
        public void DescriptorMarksNativeAndCategorisesProperties()
        {
            PropertyDescriptorCollection properties = new TalkNode().ClassExtender.GetProperties();

            Assert.IsNull(properties["Links"]);
            Assert.IsNull(properties["SpeakerGuid"]);
            Assert.IsNotNull(properties["NodeID"].Attributes[typeof(NativePropertyAttribute)]);
            Assert.IsNull(properties["Mood"].Attributes.OfType<NativePropertyAttribute>().FirstOrDefault());
            // ActorDirection is filed under Comments, native properties under Common and the
            // extras under Project Specific; Links and SpeakerGuid are not exposed at all.
            Assert.AreEqual("Comments", properties["ActorDirection"].Category);
            Assert.AreEqual("Common", properties["NodeID"].Category);
            Assert.AreEqual("Project Specific", properties["Mood"].Category);
        }

        [Test]
        public void GridViewOfANullValueListsEachPropertyOnce()
        {
            ClassExtender extender = new ClassExtender(new TalkNode { Comments = null });
            // With a null value the descriptor still reports string, taken from the declared
            // property type.
            Assert.AreEqual(typeof(string), extender.GetProperties()["Comments"].PropertyType);

            PropertyDescriptorCollection filtered = TypeDescriptor.GetProperties(extender, new System.Attribute[] { BrowsableAttribute.Yes, ReadOnlyAttribute.No });
            // Filtering to browsable, writable properties gives exactly one descriptor per dynamic
            // property, so none is listed twice.
            Assert.AreEqual(extender.DynamicProperties.Count, filtered.Count);
        }

        [Test]
        public void OnlyTheFirstSourceIsAttached()
        {
            TalkNode first = new TalkNode { Comments = "first" };
            ClassExtender extender = new ClassExtender(first);
            // A second SetSourceObject is ignored while a source is attached, and clearing the
            // source also empties the dynamic properties.
            extender.SetSourceObject(new TalkNode { Comments = "second" });
            extender.TransferToDynamicProperties();
            Assert.AreSame(first, extender.SourceObject);
            Assert.AreEqual("first", extender.DynamicProperties["Comments"]);

            extender.ClearSourceObject();
            Assert.AreEqual(0, extender.DynamicProperties.Count);
        }
    }
}
