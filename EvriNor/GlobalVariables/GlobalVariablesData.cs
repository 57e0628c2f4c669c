/*
 * Holds global variables and the folders that organise them as two flat lists, and loads and saves
 * both as one XML file. Folders form a tree through ParentGuid, where Guid.Empty marks a root, and
 * each variable points to its folder through FolderGuid. Tag lookups and uniqueness checks ignore
 * case. UpdateFolderPaths rebuilds every folder's Path from the roots down, so paths stay
 * consistent after folders are moved or reparented.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO;
using System.ComponentModel;

namespace EvriNor.GlobalVariables
{
    public class GlobalVariablesData : ICloneable
    {
        [Browsable(false)]
        public List<Folder> Folders { get; set; }
        [Browsable(false)]
        public List<GlobalVariable> GlobalVariables { get; set; }

        public GlobalVariablesData()
        {
            this.Folders = new List<Folder>();
            this.GlobalVariables = new List<GlobalVariable>();
        }

        /// <summary>
        /// Deep copy: both lists are rebuilt from per-item clones, so adding, removing or editing
        /// items in the copy leaves this object's lists and items unchanged.
        /// </summary>
        public virtual object Clone()
        {
            GlobalVariablesData clonedData = this.MemberwiseClone() as GlobalVariablesData;
            clonedData.Folders = new List<Folder>();
            clonedData.GlobalVariables = new List<GlobalVariable>();

            Folders.ForEach(delegate(Folder s)
            {
                clonedData.Folders.Add(s.Clone() as Folder);
            });
            GlobalVariables.ForEach(delegate(GlobalVariable s)
            {
                clonedData.GlobalVariables.Add(s.Clone() as GlobalVariable);
            });

            return clonedData;
        }

        /// <summary>
        /// Exceptions from a missing file or malformed XML reach the caller; nothing is caught
        /// here.
        /// </summary>
        public static GlobalVariablesData Load(string filename)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(GlobalVariablesData));
            using (StreamReader reader =
                 new StreamReader(filename))
            {
                GlobalVariablesData data = serializer.Deserialize(reader) as GlobalVariablesData;

                return data;
            }
        }

        /// <summary>
        /// The StreamWriter replaces any existing file at filename.
        /// </summary>
        public static void Save(GlobalVariablesData data, string filename)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(GlobalVariablesData));
            using (StreamWriter writer =
                  new StreamWriter(filename))
            {
                serializer.Serialize(writer, data);
            }
        }

        /// <summary>
        /// The match ignores case, so "gold" finds "Gold". Returns the first match, or null when no
        /// tag matches.
        /// </summary>
        public GlobalVariable GetGlobalVariable(string tag)
        {
            return this.GlobalVariables.Find(delegate(GlobalVariable s) { return string.Compare(s.Tag, tag, true) == 0; });
        }

        /// <summary>
        /// Returns null when no folder has that Guid. IsFolderParentOf relies on this to stop at a
        /// root.
        /// </summary>
        public Folder GetFolder(Guid folderGuid)
        {
            return this.Folders.Find(delegate(Folder s) { return folderGuid == s.Guid; });
        }

        /// <summary>
        /// Returns a new list that may be empty. Guid.Empty selects variables that are in no
        /// folder, which is the default for a new GlobalVariable.
        /// </summary>
        public List<GlobalVariable> GetGlobalVariablesAtPath(Guid folderGuid)
        {
            List<GlobalVariable> variables = this.GlobalVariables.FindAll(delegate(GlobalVariable s) { return folderGuid == s.FolderGuid; });

            return variables;
        }

        /// <summary>
        /// Groups variables by folder, ordering folders by the text of their Guid rather than by
        /// path. Inside a folder, tags are compared with the case-sensitive, culture-sensitive
        /// string.Compare.
        /// </summary>
        public void Sort()
        {
            GlobalVariables.Sort(delegate(GlobalVariable global1, GlobalVariable global2)
        {
            if (global1.FolderGuid == global2.FolderGuid)
                return string.Compare(global1.Tag, global2.Tag);
            else
                return string.Compare(global1.FolderGuid.ToString(), global2.FolderGuid.ToString());
        });
        }

        /// <summary>
        /// The counter starts at 2 and is padded to two digits below 10. For example, if "Gold" and
        /// "Gold_02" exist, "Gold_02" is tried and rejected, then "Gold_03" is returned. All checks
        /// ignore case.
        /// </summary>
        public string GetUniqueTag(string tag)
        {
            if (GlobalVariables.Find(delegate(GlobalVariable s) { return string.Compare(tag, s.Tag, true) == 0; }) == null)
            {
                // Tag is already unique
                return tag;
            }
            else
            {
                // Tag is not unique so name is appended with a number "_00"
                string newTag = string.Empty;
                bool isunique = false;
                int i = 2;
                string suffix;
                while (!isunique)
                {
                    if (i < 10)
                        suffix = "0" + i.ToString();
                    else
                        suffix = i.ToString();
                    newTag = tag + "_" + suffix;
                    if (GlobalVariables.Find(delegate(GlobalVariable s) { return string.Compare(newTag, s.Tag, true) == 0; }) == null)
                        isunique = true;
                    i++;
                }

                return newTag;
            }
        }

        /// <summary>
        /// Passes when every variable whose tag matches ignoring case is this same instance. That
        /// lets the check run on a variable already in the list without it clashing with itself.
        /// </summary>
        public bool IsTagUnique(GlobalVariable globalVariable)
        {
            List<GlobalVariable> foundvariables = this.GlobalVariables.FindAll(delegate(GlobalVariable s)
            {
                return string.Compare(globalVariable.Tag, s.Tag, true) == 0;
            });
            foreach (GlobalVariable foundvariable in foundvariables)
            {
                if (foundvariable != globalVariable)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Walks up from targetFolder one parent at a time and returns true when folder is found
        /// anywhere above it. The walk ends when GetFolder finds no parent, so the parent chain
        /// must be free of cycles.
        /// </summary>
        public bool IsFolderParentOf(Folder folder, Folder targetFolder)
        {
            while (targetFolder != null)
            {
                if (targetFolder.ParentGuid == folder.Guid)
                    return true;

                targetFolder = GetFolder(targetFolder.ParentGuid);
            }
            return false;
        }

        /// <summary>
        /// Starts at every root, meaning every folder with an empty ParentGuid, and rebuilds each
        /// subtree in turn.
        /// </summary>
        public void UpdateFolderPaths()
        {
            // Update the path of the roots
            List<Folder> roots = Folders.FindAll(delegate(Folder s) { return s.ParentGuid == Guid.Empty; });
            foreach (Folder root in roots)
            {
                if (root.Path.Contains("\\"))
                {
                    // Only the last segment's name is kept, without its backslash.
                    root.Path = root.Path.Substring(root.Path.LastIndexOf("\\") + 1);
                }
                UpdateFolderPaths(root);
            }
        }

        /// <summary>
        /// Rebuilds each child's path as the parent's path, a backslash, and the child's last path
        /// segment, then recurses into that child. For example, with parent "Quests", child
        /// "Old\Main" becomes "Quests\Main" and child "Side" becomes "Quests\Side".
        /// </summary>
        private void UpdateFolderPaths(Folder parentFolder)
        {
            List<Folder> children = Folders.FindAll(delegate(Folder s) { return s.ParentGuid == parentFolder.Guid; });
            foreach (Folder child in children)
            {
                if (child.Path.Contains("\\"))
                {
                    // lastSlash is advanced past the backslash so that only the last segment's
                    // name is kept.
                    int lastSlash = child.Path.LastIndexOf("\\");
                    if (child.Path.Length > lastSlash)
                        lastSlash++;
                    child.Path = parentFolder.Path + "\\" + child.Path.Substring(lastSlash);
                }
                else // Simple directory name
                {
                    child.Path = parentFolder.Path + "\\" + child.Path;
                }
                UpdateFolderPaths(child);
            }
        }

        /// <summary>
        /// A folder contains an absolute path of global variables.
        /// </summary>
        public class Folder : ICloneable
        {
            /// <summary>
            /// Global identifier used to identify an existing folder.
            /// </summary>
            public Guid Guid { get; set; }

            /// <summary>
            /// Global identifier of the parent of this folder.
            /// </summary>
            public Guid ParentGuid { get; set; }

            /// <summary>
            /// Path of this folder.
            /// </summary>
            public string Path { get; set; }

            /// <summary>
            /// An empty ParentGuid places a new folder at the root.
            /// </summary>
            public Folder()
            {
                Guid = Guid.Empty;
                ParentGuid = Guid.Empty;
                Path = string.Empty;
            }

            /// <summary>
            /// The clone keeps the same Guid, so it identifies the same folder as the original.
            /// </summary>
            public virtual object Clone()
            {
                return this.MemberwiseClone();
            }

            public override string ToString()
            {
                return Path;
            }
        }

        /// <summary>
        /// This is a global variable that can change its value at runtime and can be checked against at runtime.
        /// </summary>
        public class GlobalVariable : ICloneable
        {
            /// <summary>
            /// This is a unique name of the variable used for look-ups.
            /// </summary>
            public string Tag { get; set; }

            /// <summary>
            /// This is the parent folder's identifier.  IE, this is what folder contains this global variable.
            /// </summary>
            public Guid FolderGuid { get; set; }

            /// <summary>
            /// Starts at 0 when the variable is created.
            /// </summary>
            public int InitialValue { get; set; }

            public string Comments { get; set; }

            public GlobalVariable()
            {
                Tag = string.Empty;
                FolderGuid = Guid.Empty;
                InitialValue = 0;
                Comments = string.Empty;
            }

            public virtual object Clone()
            {
                return this.MemberwiseClone();
            }

            public override string ToString()
            {
                return Tag;
            }
        }
    }
}
