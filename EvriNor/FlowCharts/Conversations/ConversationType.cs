/*
 * Names two kinds of conversation; Conversation is zero, the enum's default.
 */
namespace EvriNor.FlowCharts.Conversations
{
    public enum ConversationType
    {
        Conversation,
        Chatter
    }
}
