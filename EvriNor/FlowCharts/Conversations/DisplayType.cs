/*
 * Lists three ways a line is shown; Hidden is zero, the default.
 */
namespace EvriNor.FlowCharts.Conversations
{
    public enum DisplayType
    {
        Hidden,
        Conversation,
        Bark
    }
}
