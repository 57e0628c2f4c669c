using System.ComponentModel;

namespace EvriNor.FlowCharts
{
	/// <summary>
	///     Used to control how the bank node plays.
	/// </summary>
	public enum BankNodePlayType
	{
		// Just play the first node.
		[Description("Play First")] PlayFirst,

		// Play all the nodes.
		[Description("Play All")] PlayAll,
	}
}
