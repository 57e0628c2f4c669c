/*
 * QuestEventKill is quest event data for killing a target some number of times. It has a fixed
 * event type, a shallow clone and a one-line summary.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace EvriNor.FlowCharts.Quests
{
	/// <summary>
	/// Holds the data for a quest trigger that determines when a target has been killed.
	/// This trigger will fire every time the player kills the target. If the player
	/// double kills or aoe kills the target then this trigger will fire twice.
	/// </summary>
	public class QuestEventKill : QuestEvent, ICloneable
	{
		#region Variables

		/// <summary>
		/// The tag or race of the creature that needs to be killed in order for the quest to
		/// to progress.
		/// </summary>
		[Description("What needs to be killed.")]
		[SortedProperty(20)]
		public string Target { get; set; }

		/// <summary>
		/// The total number of creatures that must be killed before the event will fire.
		/// </summary>
		[DisplayName("Total To Kill")]
		[Description("The number of target instances to kill.")]
		[SortedProperty(30)]
		public int TotalToKill { get; set; }
		#endregion

		/// <summary>
		/// The value is fixed by the class, so it is hidden from the grid and left out of the XML.
		/// </summary>
		[Browsable(false)]
		[XmlIgnore]
		public override QuestEventType EventType { get { return QuestEventType.Kill; } }

		/// <summary>
		/// Basic Constructor.
		/// </summary>
		public QuestEventKill()
		{
			// Init variables
			Target = string.Empty;
			// With the default of 1, a single kill of the target is enough.
			TotalToKill = 1;
		}

		public override object Clone()
		{
			// MemberwiseClone makes a shallow copy, so any reference members declared in
			// QuestEvent are shared with the original.
			return MemberwiseClone();
		}

		/// <summary>
		/// Summary of the kill event.
		/// </summary>
		public override string ToString()
		{
			// For example, EventID 3, DisplayName "Kill", Target "wolf" and TotalToKill 5 give "3
			// - Kill(wolf, 5)".
			return string.Format("{0} - {1}({2}, {3})", EventID, DisplayName, Target, TotalToKill);
		}
	}
}
