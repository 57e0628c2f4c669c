/*
 * ObjectGuidEntry records an object's guid, its name and the file that holds it, and sorts by
 * name. ObjectGuidEntryList groups the entries of one file with that file's last write time and
 * sorts by file path.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Xml.Serialization;

namespace EvriNor.Tools
{
	/// <summary>
	///     Container that holds information about an object with a Guid in raw data.
	/// </summary>
	[Serializable]
	public class ObjectGuidEntry : ICloneable, IComparable<ObjectGuidEntry>
	{
		#region Variables

		/// <summary>
		///     Records the instance guid of the object.
		/// </summary>
		[Browsable(false)]
		public Guid Guid { get; set; }

		/// <summary>
		///     Holds the object's name.
		/// </summary>
		[DisplayName("Object Name")]
		public string DisplayName { get; set; }

		/// <summary>
		///     Holds the name of the file that owns the object.
		/// </summary>
		[Browsable(false)]
		public string Filename { get; set; }

		#endregion

		/// <summary>
		///     Gets the filename without the extension.
		/// </summary>
		[DisplayName("Filename")]
		[XmlIgnore]
		public string FilenameDisplayName { get { return Path.GetFileNameWithoutExtension(Filename); } }

		/// <summary>
		///     Blank initializing constructor.
		/// </summary>
		public ObjectGuidEntry()
		{
			// Init variables.
			Guid = System.Guid.Empty;
			// Empty strings rather than null let CompareTo and FilenameDisplayName work on a
			// default entry.
			DisplayName = string.Empty;
			Filename = string.Empty;
		}

		/// <summary>
		///     Full constructor.
		/// </summary>
		public ObjectGuidEntry(Guid guid, string displayName, string filename)
		{
			// Init variables.
			Guid = guid;
			// The values are stored as given. A null displayName makes CompareTo throw when this
			// entry is on the left side of a comparison.
			DisplayName = displayName;
			Filename = filename;
		}

		public object Clone()
		{
			// This is a shallow copy, and every member is a Guid or a string.
			return MemberwiseClone();
		}

		/// <summary>
		///     IComparable implementation.
		/// </summary>
		public int CompareTo(ObjectGuidEntry entry)
		{
			// string.CompareTo uses the current culture. Passing a null entry throws
			// NullReferenceException.
			return DisplayName.CompareTo(entry.DisplayName);
		}

		/// <summary>
		///     Base implementation
		/// </summary>
		public override string ToString()
		{
			return DisplayName;
		}
	}

	/// <summary>
	///     Container that holds and sorts a filename and the object guid entries in that file and their LastWriteTime
	/// </summary>
	public class ObjectGuidEntryList : IComparable<ObjectGuidEntryList>
	{
		#region Variables

		/// <summary>
		///     File path of the file that ows the entry list.
		/// </summary>
		public string Filename { get; set; }

		/// <summary>
		///     File time stamp.
		/// </summary>
		public DateTime LastWriteTime { get; set; }

		/// <summary>
		///     ObjectGuidEntries coresponding to that file.
		/// </summary>
		public List<ObjectGuidEntry> Entries { get; set; }

		#endregion

		public ObjectGuidEntryList()
		{
			Filename = string.Empty;
			// DateTime.MinValue is earlier than any real file time.
			LastWriteTime = DateTime.MinValue;
			Entries = new List<ObjectGuidEntry>();
		}

		public ObjectGuidEntryList(string filename)
		{
			Filename = filename;
			LastWriteTime = DateTime.MinValue;
			Entries = new List<ObjectGuidEntry>();
		}

		public int CompareTo(ObjectGuidEntryList list)
		{
			// Sorts by the full path, using the current culture.
			return Filename.CompareTo(list.Filename);
		}
	}
}
