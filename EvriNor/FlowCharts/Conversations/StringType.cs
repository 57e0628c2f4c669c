/*
 * Groups text strings by purpose, with General as zero; reordering changes every later member's
 * number.
 */
namespace EvriNor.FlowCharts.Conversations
{
    public enum StringType
    {
        General,
        Deprecated,
        Conversation,
        Mission,
        DataTable,
        BarkString,
        GameData,
        Chatter,
        PlayerResponse
    }
}
