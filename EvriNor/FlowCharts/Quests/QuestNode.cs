/*
 * QuestNode is a quest flow-chart node with its experience settings and end states. Its string IDs
 * come from NodeID plus fixed offsets, and GetStringIDs collects the base IDs, this node's
 * description and each end state's description. Clone copies members first and then runs
 * CloneLists, which gives the copy its own end states and objective root.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;
using EvriNor.FlowCharts.Conversations;

namespace EvriNor.FlowCharts.Quests
{
	/// <summary>
	/// Holds the data for a quest node in a quest flow chart.
	/// </summary>
	public class QuestNode : FlowChartNode, ICloneable, IDescriptionID
	{
		#region Constants

		/// <summary>
		/// The string id offset for dialogue text.
		/// </summary>
		public const int DescriptionIDOffset = 10000;

		/// <summary>
		/// Each offset gives its own ID range. For example, node 7 has description 10007, addendum
		/// 3 maps to 20003, and end state 2 maps to 30002 through the ObjectiveNode helpers. The
		/// ranges stay apart only while the source IDs are below 10000.
		/// </summary>
		public const int AddendumIDOffset = 20000;
		public const int EndStateIDOffset = 30000;
		#endregion

		#region Variables

		/// <summary>
		/// This is a flag for the writer. It is grouped under "Flags" and drawn as a check box.
		/// </summary>
		[CheckBoxFeel]
		[CheckBoxLook]
		[Description("If true and the node is marked as using temp text. This alerts users that the text for this node is not final.")]
		[SortedProperty(95), Category("Flags")]
		[DisplayName("Is Temp Text")]
		public bool IsTempText { get; set; }

		#region Runtime Variables

		/// <summary>
		/// These overrides are fixed by the class, so they are hidden from the grid and left out of
		/// the XML.
		/// </summary>
		[Browsable(false)]
		[XmlIgnore]
		public override FlowChartNodeType NodeType { get { return FlowChartNodeType.Quest; } }

		[Browsable(false)]
		[XmlIgnore]
		public override bool IsContainerNode { get { return false; } }

		[Browsable(false)]
		[XmlIgnore]
		public override bool CanEditText { get { return true; } }

		/// <summary>
		/// For example, NodeID 42 gives 10042. ObjectiveNode uses the same offset, so IDs of both
		/// kinds come from their NodeIDs.
		/// </summary>
		[Browsable(false)]
		[XmlIgnore]
		public int DescriptionID { get { return NodeID + DescriptionIDOffset; } }

		[Browsable(false)]
		[XmlIgnore]
		public override bool IsRootNodeWithoutText { get { return false; } }

		/// <summary>
		/// Hidden from the grid but still written to XML.
		/// </summary>
		[Browsable(false)]
		public ObjectiveNode ObjectiveRootNode { get; set; }

		[Browsable(false)]
		public List<QuestEndState> EndStates { get; set; }
		#endregion

		/// <summary>
		/// Used to control how much experience will be handed out across all the objectives as they succeed.
		/// Also the runtime can use in other ways as it sees fit. Major is bigger than Normal which is bigger than Minor.
		/// </summary>
		[DisplayName("Experience Type")]
		[Description("Used to weight how much total experience will be handed out when objectives complete. Major means more experience.")]
		[SortedProperty(100)]
		public ExperienceType ExperienceType { get; set; }

		/// <summary>
		/// Used to determine what the average character level will be when this quest is being played.
		/// This is how we control experience across the quest.
		/// </summary>
		[SortedProperty(101)]
		[DisplayName("Experience Level")]
		[Description("The average character level for this quest. This determines what experience pool this quest will award experience from.")]
		public int ExperienceLevel { get; set; }
		#endregion

		/// <summary>
		/// Basic constructor.
		/// </summary>
		public QuestNode()
		{
			// Init Variables
			IsTempText = false;
			// The defaults are Normal weight and level 1.
			ExperienceType = ExperienceType.Normal;
			ExperienceLevel = 1;

			// Starting with a non-null list lets GetStringIDs loop over it without a null check.
			EndStates = new List<QuestEndState>();

			// Runs after the defaults are assigned, so anything it reads from this node sees them.
			InitClassExtender();
		}

		/// <summary>
		/// Gets all the string ids for this node.
		/// </summary>
		public override List<int> GetStringIDs()
		{
			// Get the base ids.
			List<int> ids = base.GetStringIDs();

			// Add our string ids.
			ids.Add(DescriptionID);

			// Each end state adds its own DescriptionID. Duplicate IDs are not filtered out.
			foreach (QuestEndState endState in EndStates)
			{
				ids.Add(endState.DescriptionID);
			}
			return ids;
		}


		/// <summary>
		/// MemberwiseClone leaves the clone pointing at the original's lists. The CloneLists call
		/// then applies the list copying from FlowChartNode and copies the end states and the
		/// objective root node.
		/// </summary>
		public override object Clone()
		{
			// First perform the memberwise clone.
			QuestNode clone = MemberwiseClone() as QuestNode;

			// Next copy all the pointers.
			clone.CloneLists(this);

			return clone;
		}

		/// <summary>
		/// Copies all the list members to the clone.
		/// </summary>
		public virtual void CloneLists(QuestNode node)
		{
			// ! NOTE !
			// We must send the node in as a parameter to call the derived version of this function. Otherwise we call the base class version and only
			// copy the flow chart node lists.
			base.CloneLists(node);
			EndStates = new List<QuestEndState>();
			node.EndStates.ForEach(s => EndStates.Add(s.Clone() as QuestEndState));
			ObjectiveRootNode = node.ObjectiveRootNode == null ? null : node.ObjectiveRootNode.Clone() as ObjectiveNode;
		}

		/// <summary>
		/// Produces a string description that can be used by the screen readers.
		/// </summary>
		public override string ToString()
		{
			// The root node is named "Root Node" rather than by its ID.
			if (IsRootNode)
			{
				return "Root Node";
			}

			return "Quest Node " + NodeID;
		}
	}
}
