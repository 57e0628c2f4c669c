/*
 * Holds two lists of ObjectGuidEntryList and moves them to and from an XML file with
 * XmlSerializer. Load reads the file and returns a new instance. Save writes the given instance
 * and replaces any earlier content of the file. Clear empties both lists in place, so references
 * to them held elsewhere see the change.
 */
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Xml.Serialization;
using System.IO;

namespace EvriNor.Tools
{
    public class ObjectGuidLookup
    {
        public List<ObjectGuidEntryList> EntryLists { get; set; }
        public List<ObjectGuidEntryList> GlobalEntryList { get; set; }

        /// <summary>
        /// Both lists are created here, so a new or freshly loaded object can be added to without
        /// null checks.
        /// </summary>
        public ObjectGuidLookup()
        {
            this.EntryLists = new List<ObjectGuidEntryList>();
            this.GlobalEntryList = new List<ObjectGuidEntryList>();
        }

        public void Clear()
        {
            this.EntryLists.Clear();
            this.GlobalEntryList.Clear();
        }

        /// <summary>
        /// The reader is disposed before the method returns, so the file is closed once the caller
        /// has the data.
        /// </summary>
        public static ObjectGuidLookup Load(string filename)
        {
            XmlSerializer seri = new XmlSerializer(typeof(ObjectGuidLookup));
            using (StreamReader sr = new StreamReader(filename))
            {
                ObjectGuidLookup data = seri.Deserialize(sr) as ObjectGuidLookup;
                return data;
            } //using (StreamReader sr = new StreamReader(filename))
        }

        public static void Save(ObjectGuidLookup data, string filename)
        {
            XmlSerializer seri = new XmlSerializer(typeof(ObjectGuidLookup));
            using (StreamWriter sw = new StreamWriter(filename))
            {
                seri.Serialize(sw, data);
            } // using (StreamWriter sw = new StreamWriter(filename))
        }
    }
}
