/*
 * Lists how a line may repeat; None is zero and the default.
 */
using System.ComponentModel;

namespace EvriNor.FlowCharts.Conversations
{
    public enum PersistenceType
    {
        None,
        /// <summary>
        /// Description attributes hold the spaced labels that System.ComponentModel readers show
        /// instead of member names.
        /// </summary>
        [Description("Once Ever")] OnceEver,
        [Description("Once Per Conversation")] OncePerConversation,
        [Description("Mark As Read")] MarkAsRead
    }
}
