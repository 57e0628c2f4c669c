/*
 * Checks two tool data types by saving each through SaveLoad.RoundTrip and asserting on the loaded
 * copy. The first is the object-guid lookup, which holds per-level entry lists plus a separate
 * global list. The second is the user tooltip store. Each test sorts after loading, so the
 * assertions fix the sort order instead of depending on the order Load returns.
 */
using System;
using System.Linq;
using EvriNor.Tools;
using NUnit.Framework;

namespace Tests
{
    public class ToolsTests
    {
        [Test]
        public void ObjectGuidLookupSavesLoadsAndOrders()
        {
            Guid guid = Guid.NewGuid();
            // Only the inn list gets a LastWriteTime, so the round trip is checked on a
            // non-default value.
            ObjectGuidEntryList inn = new ObjectGuidEntryList("levels/inn.level") { LastWriteTime = new DateTime(2026, 1, 2) };
            inn.Entries.Add(new ObjectGuidEntry(guid, "Innkeeper", "levels/inn.level"));
            inn.Entries.Add(new ObjectGuidEntry(Guid.NewGuid(), "Bard", "levels/inn.level"));
            ObjectGuidLookup lookup = new ObjectGuidLookup();
            lookup.EntryLists.Add(inn);
            lookup.EntryLists.Add(new ObjectGuidEntryList("levels/forest.level"));
            // The global list is kept apart from EntryLists, and Clear later has to empty both.
            lookup.GlobalEntryList.Add(new ObjectGuidEntryList("global.level"));

            ObjectGuidLookup loaded = SaveLoad.RoundTrip(lookup, ObjectGuidLookup.Save, ObjectGuidLookup.Load);

            loaded.EntryLists.Sort();
            CollectionAssert.AreEqual(new[] { "levels/forest.level", "levels/inn.level" }, loaded.EntryLists.Select(l => l.Filename));
            // After sorting by filename, "levels/forest.level" comes before "levels/inn.level", so
            // index 1 is the inn list.
            ObjectGuidEntryList loadedInn = loaded.EntryLists[1];
            Assert.AreEqual(new DateTime(2026, 1, 2), loadedInn.LastWriteTime);
            loadedInn.Entries.Sort();
            CollectionAssert.AreEqual(new[] { "Bard", "Innkeeper" }, loadedInn.Entries.Select(e => e.DisplayName));
            // Entries sort by display name, Bard before Innkeeper, so index 1 must carry the guid
            // created at the start.
            Assert.AreEqual(guid, loadedInn.Entries[1].Guid);
            // FilenameDisplayName is expected to drop both the folder and the extension from
            // "levels/inn.level".
            Assert.AreEqual("inn", loadedInn.Entries[1].FilenameDisplayName);
            Assert.AreEqual("global.level", loaded.GlobalEntryList.Single().Filename);

            loaded.Clear();
            Assert.AreEqual(0, loaded.EntryLists.Count + loaded.GlobalEntryList.Count);
        }

        [Test]
        public void UserTooltipsSaveLoadLookUpAndSort()
        {
            UserTooltipData data = new UserTooltipData();
            data.UserTooltips.Add(new UserTooltipData.UserTooltip("EvriNor.FlowCharts.Conversations.TalkNode", "Comments", "Notes for writers"));
            data.UserTooltips.Add(new UserTooltipData.UserTooltip("EvriNor.FlowCharts.BankNode", "BankNodePlayType", "How the bank plays"));
            data.UserTooltips.Add(new UserTooltipData.UserTooltip("EvriNor.FlowCharts.BankNode", "Comments", "Bank notes"));

            UserTooltipData loaded = SaveLoad.RoundTrip(data, UserTooltipData.Save, UserTooltipData.Load);

            Assert.AreEqual("Notes for writers", loaded.GetTooltipText("EvriNor.FlowCharts.Conversations.TalkNode", "Comments"));
            // Lookup is case-sensitive on the property name, and a miss yields an empty string
            // rather than null.
            Assert.AreEqual(string.Empty, loaded.GetTooltipText("EvriNor.FlowCharts.Conversations.TalkNode", "comments"));
            // GetTooltip needs the full class name, so the short name finds nothing.
            Assert.IsNull(loaded.GetTooltip("TalkNode", "Comments"));
            // DisplayClassName gives back the short form after the last dot.
            Assert.AreEqual("TalkNode", loaded.UserTooltips[0].DisplayClassName);

            loaded.Sort();
            // Tooltips were added TalkNode first, but the expected order puts both BankNode
            // entries ahead and BankNodePlayType before Comments, which fits ordering by class and
            // then by property.
            CollectionAssert.AreEqual(new[] { "How the bank plays", "Bank notes", "Notes for writers" }, loaded.UserTooltips.Select(t => t.Text));

            UserTooltipData copy = (UserTooltipData)loaded.Clone();
            copy.UserTooltips[0].Text = "changed";
            // The original keeps its text after the clone is edited, so Clone copies the tooltip
            // objects and not just the list.
            Assert.AreEqual("How the bank plays", loaded.UserTooltips[0].Text);
        }
    }
}
