/*
 * Tests the global variables store: folder path rebuilding, save and load, tag lookups and unique
 * tags, sorting and cloning. Folders form a tree through ParentGuid, and variables belong to a
 * folder through FolderGuid, with Guid.Empty giving those in no folder.
 */
using System;
using System.Linq;
using EvriNor.GlobalVariables;
using NUnit.Framework;
using Folder = EvriNor.GlobalVariables.GlobalVariablesData.Folder;
using GlobalVariable = EvriNor.GlobalVariables.GlobalVariablesData.GlobalVariable;

namespace Tests
{
    public class GlobalVariablesTests
    {
        [Test]
        public void FoldersAndVariablesSaveLoadAndLookUp()
        {
            GlobalVariablesData data = new GlobalVariablesData();
            Folder quests = new Folder { Guid = Guid.NewGuid(), Path = "Old\\Quests" };
            Folder main = new Folder { Guid = Guid.NewGuid(), ParentGuid = quests.Guid, Path = "Quests\\Main" };
            Folder side = new Folder { Guid = Guid.NewGuid(), ParentGuid = main.Guid, Path = "Side" };
            data.Folders.AddRange(new[] { quests, main, side });
            data.GlobalVariables.Add(new GlobalVariable { Tag = "Gold", FolderGuid = main.Guid, InitialValue = 5 });
            data.GlobalVariables.Add(new GlobalVariable { Tag = "Gold_02" });
            data.GlobalVariables.Add(new GlobalVariable { Tag = "Door", FolderGuid = main.Guid });

            // Paths are rebuilt from the parent chain: the root's stale Old\Quests becomes Quests,
            // keeping only its last segment, and Side becomes Quests\Main\Side under its parent.
            data.UpdateFolderPaths();
            Assert.AreEqual("Quests", quests.Path);
            Assert.AreEqual("Quests\\Main", main.Path);
            Assert.AreEqual("Quests\\Main\\Side", side.Path);

            GlobalVariablesData loaded = SaveLoad.RoundTrip(data, GlobalVariablesData.Save, GlobalVariablesData.Load);

            // Tag lookup ignores case, and a missing tag gives null.
            Assert.AreEqual(5, loaded.GetGlobalVariable("gold").InitialValue);
            Assert.IsNull(loaded.GetGlobalVariable("silver"));
            Assert.AreEqual("Quests\\Main\\Side", loaded.GetFolder(side.Guid).Path);
            // Variables in a folder come back in the order they were added.
            CollectionAssert.AreEqual(new[] { "Gold", "Door" }, loaded.GetGlobalVariablesAtPath(main.Guid).Select(v => v.Tag));
            CollectionAssert.AreEqual(new[] { "Gold_02" }, loaded.GetGlobalVariablesAtPath(Guid.Empty).Select(v => v.Tag));
            // IsFolderParentOf holds for a grandparent too, but not in reverse.
            Assert.IsTrue(loaded.IsFolderParentOf(loaded.GetFolder(quests.Guid), loaded.GetFolder(side.Guid)));
            Assert.IsFalse(loaded.IsFolderParentOf(loaded.GetFolder(side.Guid), loaded.GetFolder(quests.Guid)));
        }

        [Test]
        public void UniqueTagsAndSorting()
        {
            GlobalVariablesData data = new GlobalVariablesData();
            Guid folder = Guid.NewGuid();
            GlobalVariable gold = new GlobalVariable { Tag = "Gold", FolderGuid = folder };
            data.GlobalVariables.Add(new GlobalVariable { Tag = "Zinc" });
            data.GlobalVariables.Add(gold);
            data.GlobalVariables.Add(new GlobalVariable { Tag = "Gold_02" });
            data.GlobalVariables.Add(new GlobalVariable { Tag = "Amber", FolderGuid = folder });

            // Gold and Gold_02 already exist when compared without case, so the next free suffix
            // is _03, kept on the caller's GOLD; an unused tag comes back as given.
            Assert.AreEqual("GOLD_03", data.GetUniqueTag("GOLD"));
            Assert.AreEqual("Iron", data.GetUniqueTag("Iron"));
            // The variable's own entry does not count against it, while a new variable tagged gold
            // clashes with Gold.
            Assert.IsTrue(data.IsTagUnique(gold));
            Assert.IsFalse(data.IsTagUnique(new GlobalVariable { Tag = "gold" }));

            data.Sort();
            // The two variables without a folder come before the two in the folder, and each group
            // is in tag order.
            CollectionAssert.AreEqual(new[] { "Gold_02", "Zinc", "Amber", "Gold" }, data.GlobalVariables.Select(v => v.Tag));

            GlobalVariablesData copy = (GlobalVariablesData)data.Clone();
            // Variables are copied, so renaming one in the clone leaves the original's tag alone.
            copy.GlobalVariables[0].Tag = "Lead";
            Assert.AreEqual("Gold_02", data.GlobalVariables[0].Tag);
        }
    }
}
