/*
 * Lists playback orders for lines; only the two cycle modes carry Description labels.
 */
using System.ComponentModel;

namespace EvriNor.FlowCharts.Conversations
{
    public enum PlayType
    {
        Normal,
        Random,
        [Description("Cycle Loop")] CycleLoop,
        [Description("Cycle Stop")] CycleStop
    }
}
