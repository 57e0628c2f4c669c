/*
 * Stores user-written tooltips, each keyed by a class name and a variable name, and loads and
 * saves them as XML. Lookups need an exact, case-sensitive match on both keys. Sort orders the
 * tooltips by class and then by variable. Clone copies each tooltip, so the copy can be edited on
 * its own.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using System.IO;

namespace EvriNor.Tools
{
    [Serializable]
    public class UserTooltipData : ICloneable
    {
        [Browsable(false)]
        public List<UserTooltip> UserTooltips { get; set; }

        public UserTooltipData()
        {
            this.UserTooltips = new List<UserTooltip>();
        }

        #region ICloneable implementation

        /// <summary>
        /// Create a copy of this object and its tooltips.
        /// </summary>
        public virtual object Clone()
        {
            // Deep copy: the list is rebuilt from per-tooltip clones.
            UserTooltipData clonedData = this.MemberwiseClone() as UserTooltipData;
            clonedData.UserTooltips = new List<UserTooltip>();
            this.UserTooltips.ForEach(delegate(UserTooltip s)
            {
                clonedData.UserTooltips.Add(s.Clone() as UserTooltip);
            });

            return clonedData;
        }

        #endregion

        /// <summary>
        /// XML deserialization. File or format errors are not caught here.
        /// </summary>
        public static UserTooltipData Load(string filename)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(UserTooltipData));
            using (StreamReader reader =
                 new StreamReader(filename))
            {
                UserTooltipData data = serializer.Deserialize(reader) as UserTooltipData;
                return data;
            }
        }

        public static void Save(UserTooltipData data, string filename)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(UserTooltipData));
            using (StreamWriter writer =
                  new StreamWriter(filename))
            {
                serializer.Serialize(writer, data);
            }
        }

        /// <summary>
        /// Both keys are compared case-sensitively. Returns the first match, or null.
        /// </summary>
        public UserTooltip GetTooltip(string className, string variableName)
        {
            return this.UserTooltips.Find(delegate(UserTooltip s) { return string.Compare(s.ClassName, className) == 0 && string.Compare(s.VariableName, variableName) == 0; });
        }

        /// <summary>
        /// Returns an empty string instead of null when no tooltip exists, so callers can use the
        /// result directly.
        /// </summary>
        public string GetTooltipText(string className, string variableName)
        {
            UserTooltip tooltip = GetTooltip(className, variableName);
            if (tooltip == null)
            {
                return string.Empty;
            }
            else
            {
                return tooltip.Text;
            }
        }

        /// <summary>
        /// Orders by class name, and only when the class names are equal, by variable name.
        /// </summary>
        public void Sort()
        {
            UserTooltips.Sort(delegate(UserTooltip tooltip1, UserTooltip tooltip2)
            {
                int compare = string.Compare(tooltip1.ClassName, tooltip2.ClassName);
                if (compare == 0)
                    return string.Compare(tooltip1.VariableName, tooltip2.VariableName);
                else
                    return compare;
            });
        }

        [Serializable]
        public class UserTooltip : ICloneable
        {
            /// <summary>
            /// Computed from ClassName, so it is not written to XML.
            /// </summary>
            [XmlIgnore()]
            [DisplayName("Class Name")]
            public string DisplayClassName
            {
                get
                {
                    // Drops the namespace. "EvriNor.FlowCharts.Alert" becomes "Alert". A name
                    // with no dot, or one ending in a dot, is returned unchanged.
                    int lastNamespaceCharacter = ClassName.LastIndexOf('.');
                    if (lastNamespaceCharacter >= 0 &&
                        lastNamespaceCharacter < ClassName.Length - 1)
                        return ClassName.Substring(lastNamespaceCharacter + 1);
                    else
                        return ClassName;
                }
            }
            [Browsable(false)]
            public string ClassName { get; set; }
            [DisplayName("Variable Name")]
            public string VariableName { get; set; }
            [DisplayName("Tooltip Text")]
            public string Text { get; set; }

            public UserTooltip()
            {
                ClassName = string.Empty;
                VariableName = string.Empty;
                Text = string.Empty;
            }

            /// <summary>
            /// Stores the arguments as given, with no defaults filled in.
            /// </summary>
            public UserTooltip(string className, string variableName, string text)
            {
                this.ClassName = className;
                this.VariableName = variableName;
                this.Text = text;
            }

            public virtual object Clone()
            {
                return this.MemberwiseClone();
            }

            public override string ToString()
            {
                return this.Text;
            }
        }
    }
}
