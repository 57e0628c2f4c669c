/*
 * ScriptCallData stores a script signature and its parameter values as strings. ScriptCall wraps
 * it as a plain action, and ConditionalCall wraps it as one term of an expression with a Not flag
 * and an operator for the next term. Each Clone copies Data and its parameter list so that edits
 * to a copy stay separate from the original.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Xml.Serialization;

namespace EvriNor.FlowCharts
{
	/// <summary>
	///     Data the represents a script call.
	/// </summary>
	[System.Serializable]
	public class ScriptCallData : System.ICloneable
	{
		/// <summary>
		///     Full signature of the script.
		/// </summary>
		public string FullName { get; set; }
		/// <summary>
		///     Current parameters as strings.
		/// </summary>
		public List<string> Parameters { get; set; }

		/// <summary>
		///     Basic constructor.
		/// </summary>
		public ScriptCallData()
		{
			// An empty FullName makes ToString return "Empty".
			FullName = string.Empty;
			Parameters = new List<string>();
		}

		/// <summary>
		///     Initializing constructor.
		/// </summary>
		public ScriptCallData(ScriptEntry entry)
		{
			FullName = entry.FullName;
			// The parameter list comes from the script entry itself.
			Parameters = entry.CreateParameterList();
		}

		/// <summary>
		///     Initializing constructor.
		/// </summary>
		public ScriptCallData(string fullName, List<string> parameters)
		{
			FullName = fullName;
			// The caller's list is copied, so later changes to it do not reach this call. A null
			// list throws ArgumentNullException.
			Parameters = new List<string>(parameters);
		}

        /// <summary>
        ///     Clone
        /// </summary>
        public object Clone()
        {
            // The clone gets its own parameter list, so editing its parameters leaves the original
            // unchanged.
            ScriptCallData clone = MemberwiseClone() as ScriptCallData;
            clone.Parameters = new List<string>();
            clone.Parameters.AddRange(Parameters);
            return clone;
        }

        /// <summary>
        /// Base implementation
        /// </summary>
        public override string ToString()
        {
            // For a non-empty FullName, the text after the first space up to and including '(' is
            // kept. For example, "void PlaySound(string name)" with Parameters ["boom"] gives
            // Substring(5, 10) = "PlaySound(", then "PlaySound(boom)". A FullName without '('
            // gives a negative length, and Substring throws ArgumentOutOfRangeException.
            if (string.IsNullOrEmpty(FullName))
            {
                return "Empty";
            }

            // Find the start of the name.
            int startName = FullName.IndexOf(" ");
            // Find the '('
            int playIndex = FullName.IndexOf("(");
            // Create the payload.
            StringBuilder payload = new StringBuilder(FullName.Substring(startName + 1, playIndex - startName));
            // Parameters are separated by ", ". The signature's own parameter list is replaced by
            // the current values.
            for (int i = 0; i < Parameters.Count; i++)
            {
                if (i != 0)
                {
                    payload.Append(", ");
                }
                payload.Append(Parameters[i]);
            }
            payload.Append(")");
            return payload.ToString();
        }
	}

    /// <summary>
    /// Holds the data for a script call.
    /// </summary>
    [System.Serializable]
    public class ScriptCall : System.ICloneable
    {
        /// <summary>
        /// The data for this script call.
        /// </summary>
        [Browsable(false)]
        public ScriptCallData Data { get; set; }

        /// <summary>
        /// Basic constructor.
        /// </summary>
        public ScriptCall()
        {
            // Init data.
            Data = new ScriptCallData();
        }

        /// <summary>
        /// Takes the signature and parameter list from the entry.
        /// </summary>
        public ScriptCall(ScriptEntry entry)
        {
            Data = new ScriptCallData(entry);
        }

        /// <summary>
        /// The parameters list is copied inside ScriptCallData.
        /// </summary>
        public ScriptCall(string fullName, List<string> parameters)
        {
            Data = new ScriptCallData(fullName, parameters);
        }

        /// <summary>
        /// Clone
        /// </summary>
        public object Clone()
        {
            ScriptCall clone = MemberwiseClone() as ScriptCall;
            // Data is replaced with its own deep copy, so the clone and the original no longer
            // share parameters.
            clone.Data = Data.Clone() as ScriptCallData;
            return clone;
        }

        /// <summary>
        /// Base implementation
        /// </summary>
        public override string ToString()
        {
            // Returns the whole signature, not the formatted call from ScriptCallData.ToString.
            return Data.FullName;
        }
    }

    /// <summary>
    /// Holds the data for a script call that acts as a conditional. Can contain the 'NOT' operator as well.
    /// </summary>
    [System.Serializable]
    public class ConditionalCall : ExpressionComponent, System.ICloneable
    {
        /// <summary>
        /// The data for this script call.
        /// </summary>
        [Browsable(false)]
        public ScriptCallData Data { get; set; }

        /// <summary>
        /// If checked, the script call's results will be negated, otherwise the results will be untouched.
        /// </summary>
        [Description("If checked, the conditional will pass if the script call returns false.")]
        [CheckBoxFeel, CheckBoxLook]
        public bool Not { get; set; }

        /// <summary>
        /// Type of operator to apply to the expression below this conditional.
        ///  For: "AND HasGalaxyVariable(var1, 2)".
        /// </summary>
        [Description("Logical operation to perform with the conditional below it.")]
        public LogicalOperator Operator { get; set; }

        /// <summary>
        /// Basic constructor.
        /// </summary>
        public ConditionalCall()
        {
            // Init data.
            Data = new ScriptCallData();
            // By default the result is used as is, joined with And.
            Not = false;
            Operator = LogicalOperator.And;
        }

        /// <summary>
        /// Initializing constructor.
        /// </summary>
        public ConditionalCall(ScriptEntry entry)
        {
            // Init data.
            Data = new ScriptCallData(entry);
            Not = false;
            Operator = LogicalOperator.And;
        }

        /// <summary>
        /// Initializing constructor.
        /// </summary>
        public ConditionalCall(string fullName, List<string> parameters)
        {
            // Init data.
            Data = new ScriptCallData(fullName, parameters);
            Not = false;
            Operator = LogicalOperator.And;
        }

        /// <summary>
        /// Clone
        /// </summary>
        public override object Clone()
        {
            // Like ScriptCall.Clone, this gives the copy its own Data. Not and Operator are value
            // types and are copied by MemberwiseClone.
            ConditionalCall clone = MemberwiseClone() as ConditionalCall;
            clone.Data = Data.Clone() as ScriptCallData;
            return clone;
        }

        /// <summary>
        /// Base implementation
        /// </summary>
        public override string ToString()
        {
            // Returns the raw signature. Not and Operator are not included.
            return Data.FullName;
        }
    }
}
