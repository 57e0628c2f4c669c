/*
 * ScriptNode is a conversation node that runs game script instead of showing dialogue. It reuses
 * DialogueNode, marks its text as not editable and starts with empty Comments.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace EvriNor.FlowCharts.Conversations
{
	/// <summary>
	/// Holds the data for a script node in the conversation.
	/// Script nodes do not hold any dialogue text they just preform game functions.
	/// </summary>
	public class ScriptNode : DialogueNode, ICloneable
	{
		/// <summary>
		/// Basic constructor.
		/// </summary>
		public ScriptNode()
		{
			// Init variables
			Comments = string.Empty;

			// Called after Comments is set, so anything it reads from this node sees the empty
			// string.
			InitClassExtender();
		}

		#region FlowChartNode overrides

		/// <summary>
		/// These overrides are fixed by the class, so they are hidden from the grid and left out of
		/// the XML.
		/// </summary>
		[Browsable(false)]
		[XmlIgnore]
		public override FlowChartNodeType NodeType { get { return FlowChartNodeType.Script; } }
		[Browsable(false)]
		[XmlIgnore]
		public override bool IsContainerNode { get { return false; } }
		/// <summary>
		/// False because this node carries no dialogue text to edit.
		/// </summary>
		[Browsable(false)]
		[XmlIgnore]
		public override bool CanEditText { get { return false; } }

		public override object Clone()
		{
			// All copying is left to DialogueNode.Clone.
			return base.Clone();
		}

		/// <summary>
		/// Produces a string description that can be used by the screen readers.
		/// </summary>
		public override string ToString()
		{
			return "Script Node " + NodeID;
		}
		#endregion
	}
}
