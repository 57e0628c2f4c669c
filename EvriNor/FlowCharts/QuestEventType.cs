/*
 * QuestEventType lists the kinds of quest events. QuestEventKill reports Kill, and GlobalVariable
 * carries a spaced Description for display.
 */
using System.ComponentModel;

namespace EvriNor.FlowCharts
{
	/// <summary>
	/// General type of quest event.
	/// </summary>
	public enum QuestEventType
	{
        Talk,
        Kill,
        Location,
        Acquire,
        Interact,
        [Description("Global Variable")]
        GlobalVariable,
        Inspect,
	}
}
