/*
 * FlowChartNodeType has one value per kind of flow-chart node, and each node class returns its own
 * value from NodeType. The values are implicit, from Talk = 0 to EndState = 9, so inserting or
 * reordering values renumbers every value after the change.
 */
namespace EvriNor.FlowCharts
{
	#region Flow Chart Node Types

	/// <summary>
	/// ! *** WARNING *** !<br/>
	/// If this file is modified the converters need to be upated to handle the new value.<br/>
	/// ! *** WARNING *** !
	/// </summary>
	public enum FlowChartNodeType
	{
		Talk,					/* Counterpart code enum: kBasicNode */
		PlayerResponse,			/* Counterpart code enum: kResponseNode */
		/// <summary>
		/// Script is 2 and is returned by ScriptNode.
		/// </summary>
		Script,					/* Counterpart code enum: kScriptNode */
		TriggerConversation,	/* Counterpart code enum: kTriggerConversationNode */
		Chatter,				/* Counterpart code enum: kChatterNode */
		Bank,					/* Counterpart code enum: kBankNode */
		/// <summary>
		/// Quest is 6 and Objective is 7. These are returned by QuestNode and ObjectiveNode.
		/// </summary>
		Quest,					/* Counterpart code enum: kQuestNode */
		Objective,				/* Counterpart code enum: kObjectiveNode */
		Conditional,			/* Counterpart code enum: kConditionalNode */
	    EndState,               /* Counterpart code enum: kEndStateNode */
	}
	#endregion
}
