/*
 * AlertType names the discipline an alert is for, and AlertStatusType says whether the alert is
 * open or closed.
 */
using System.Xml.Serialization;

namespace EvriNor.FlowCharts
{
	#region Alert Data Sections
	public enum AlertType
	{
		Writer,
		Audio,
		Cinematics,
		Scripter
	}

	/// <summary>
	/// Open is 0, so it is the default status.
	/// </summary>
	public enum AlertStatusType
	{
		Open,
		Closed
	}
	#endregion
}
