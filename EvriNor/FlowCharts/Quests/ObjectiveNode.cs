/*
 * ObjectiveNode is an objective in a quest flow chart. Its string IDs are its description, which
 * uses the same offset as QuestNode, plus one ID per addendum in AddendumIDs. Static helpers map
 * addendum and end-state IDs into their ranges.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using EvriNor.FlowCharts.Conversations;

namespace EvriNor.FlowCharts.Quests
{
	/// <summary>
	///     Holds the data for an objective node in a quest flow chart.
	/// </summary>
	public class ObjectiveNode : FlowChartNode, ICloneable, IDescriptionID
	{
		#region Variables

		/// <summary>
		/// This is a writer flag, grouped under "Flags" and drawn as a check box.
		/// </summary>
		[CheckBoxFeel]
		[CheckBoxLook]
		[SortedProperty(95), Category("Flags")]
		[Description("If true and the node is marked as using temp text. This alerts users that the text for this node is not final.")]
		[DisplayName("Is Temp Text")]
		public bool IsTempText { get; set; }

		#region Runtime Variables

		/// <summary>
		/// These overrides are fixed by the class, so they are hidden from the grid and left out of
		/// the XML.
		/// </summary>
		[Browsable(false)]
		[XmlIgnore]
		public override FlowChartNodeType NodeType { get { return FlowChartNodeType.Objective; } }
		[Browsable(false)]
		[XmlIgnore]
		public override bool IsContainerNode { get { return false; } }
		[Browsable(false)]
		[XmlIgnore]
		public override bool CanEditText { get { return true; } }
		/// <summary>
		/// Uses QuestNode.DescriptionIDOffset, so NodeID 5 gives 10005.
		/// </summary>
		[Browsable(false)]
		[XmlIgnore]
		public int DescriptionID { get { return NodeID + QuestNode.DescriptionIDOffset; } }

		/// <summary>
		///     ID for the addendums that go with this objective.
		/// </summary>
		[Browsable(false)]
		public List<int> AddendumIDs { get; set; }

		#endregion

		/// <summary>
		///     Used to control how much experience will be handed out when the objective is completed. Higher numbers indicate
		///     more experience. 0 new experience, 1 average and uncontrolled, 2 higher than average and controlled, etc. Can be
		///     used by the runtime in other ways as it sees fit.
		/// </summary>
		[DisplayName("Experience Weight")]
		[Description(
			"A weighted average for how much experience will be handed out when the objective completes. 0 is no experience, 1 is average, 2 is higher than average, etc. Note: All experience for the quest will be awarded when the quest is completed successfully."
			)]
		[SortedProperty(100)]
		public int ExperienceWeight { get; set; }

		#endregion

		/// <summary>
		///     Basic constructor.
		/// </summary>
		public ObjectiveNode()
		{
			// Init variabes
			AddendumIDs = new List<int>();

			IsTempText = false;
			// A weight of 1 is the average amount of experience.
			ExperienceWeight = 1;

			InitClassExtender();
		}

		/// <summary>
		///     Gets all the string ids for this node.
		/// </summary>
		public override List<int> GetStringIDs()
		{
			// Get the base ids.
			List<int> ids = base.GetStringIDs();

			// Add our string ids.
			ids.Add(DescriptionID);
			// Each addendum ID is shifted into the 20000 range, so 4 becomes 20004.
			foreach (int addendumID in AddendumIDs)
			{
				ids.Add(GetAddendumStringID(addendumID));
			}
			return ids;
		}

		/// <summary>
		/// For example, 3 gives 20003.
		/// </summary>
		public static int GetAddendumStringID(int addendumID)
		{
			return addendumID + QuestNode.AddendumIDOffset;
		}

		/// <summary>
		/// For example, 2 gives 30002. This is the same range QuestNode uses for end states.
		/// </summary>
		public static int GetEndStateStringID(int endStateID)
		{
			return endStateID + QuestNode.EndStateIDOffset;
		}

		#region FlowChartNode overrides

		public override object Clone()
		{
			return base.Clone();
		}

		public override void CloneLists(FlowChartNode node)
		{
			base.CloneLists(node);

			ObjectiveNode objectiveNode = node as ObjectiveNode;
			if (objectiveNode != null)
			{
				// A new list is needed because MemberwiseClone left the copy sharing the source's
				// addendum list.
				AddendumIDs = new List<int>(objectiveNode.AddendumIDs);
			}
		}


		/// <summary>
		///     Produces a string description that can be used by the screen readers.
		/// </summary>
		public override string ToString()
		{
			// This name is used by screen readers.
			return "Objective Node " + NodeID;
		}

		#endregion
	}
}
