/*
 * BookmarkType lists what a bookmark can point to. Unassigned is 0, so it is the default value of
 * the enum.
 */
namespace EvriNor.FlowCharts
{
    /// <summary>
    /// The file address types for bookmarks.
    /// </summary>
    public enum BookmarkType
    {
        Unassigned,
        Node,
        GhostNode
    }
}
