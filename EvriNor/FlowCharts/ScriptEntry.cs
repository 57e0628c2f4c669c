/*
 * Describes a callable script method: a display name, a path, the reflected MethodInfo, and a list
 * of parameter descriptors with display data and default values. FullName builds a readable
 * signature. CreateParameterList gives one default value string for each real parameter of the
 * method, taking values from the descriptors where they exist.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Reflection;
using System.ComponentModel;

namespace EvriNor.FlowCharts
{
    [Serializable]
    public class ScriptEntry
    {
        public string DisplayName { get; private set; }

        public string Path { get; private set; }

        public List<ScriptEntry.Parameter> Parameters { get; private set; }

        public MethodInfo Method { get; private set; }

        /// <summary>
        /// The return type and method name come from Method, but the parameter type names come from
        /// the Parameters descriptors. An example result is "Void GiveItem(String, Int32)".
        /// </summary>
        public string FullName
        {
            get
            {
                StringBuilder sb = new StringBuilder(Method.ReturnType.Name);
                sb.Append(String.Format(" {0}(", Method.Name));
                for (int i = 0; i < Parameters.Count; i++)
                {
                    if (i != 0)
                        sb.Append(", ");
                    sb.Append(Parameters[i].Type.Name);
                }
                sb.Append(")");

                return sb.ToString();
            }
        }

        /// <summary>
        /// Copies the parameters list, so later changes to the caller's list do not affect this
        /// entry. The descriptor objects themselves are shared.
        /// </summary>
        public ScriptEntry(string displayName, string path, List<ScriptEntry.Parameter> parameters, MethodInfo method)
        {
            this.DisplayName = displayName;
            this.Path = path;
            this.Parameters = new List<ScriptEntry.Parameter>(parameters);
            this.Method = method;
        }

        /// <summary>
        /// Goes through Method's real parameters by position. A descriptor at the same index
        /// supplies its DefaultValue as text. Parameters with no descriptor get the enum's first
        /// name, "0" for other value types, or "Empty". For example, (int, enum Color) with one
        /// descriptor whose default is 5 gives "5" followed by Color's first name.
        /// </summary>
        public List<string> CreateParameterList()
        {
            List<string> list = new List<string>();
            ParameterInfo[] parameters = Method.GetParameters();
            for (int i = 0; i < parameters.Length; i++)
            {
                if (Parameters.Count > i)
                {
                    list.Add(Parameters[i].DefaultValue.ToString());
                }
                else
                {
                    Type type = parameters[i].ParameterType;
                    if (type.IsEnum)
                    {
                        string[] names = Enum.GetNames(type);
                        if (names.Length > 0)
                            list.Add(names[0]);
                        else
                            list.Add(string.Empty);
                    }
                    else if (type.IsValueType)
                    {
                        list.Add("0");
                    }
                    else
                    {
                        list.Add("Empty");
                    }
                }
            }

            return list;
        }

        public override string ToString()
        {
            return DisplayName;
        }

        /// <summary>
        /// Every property has a private setter, so values are fixed at construction. Clone returns
        /// a shallow copy.
        /// </summary>
        [Serializable]
        public class Parameter : ICloneable
        {
            public string DisplayName { get; private set; }
            public string Description { get; private set; }
            public Type Type { get; private set; }
            public object DefaultValue { get; private set; }
            public object Browser { get; private set; }

            public Parameter(string displayName, string description, Type type, object defaultValue, object browser)
            {
                this.DisplayName = displayName;
                this.Description = description;
                this.Type = type;
                this.DefaultValue = defaultValue;
                this.Browser = browser;
            }

            public object Clone()
            {
                return this.MemberwiseClone();
            }
        }
    }
}
