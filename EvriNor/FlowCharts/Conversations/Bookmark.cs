/*
 * Marks a flowchart node, or a node shown under a ghost parent, with a user-facing name.
 */
using System;

namespace EvriNor.FlowCharts.Conversations
{
    /// <summary>
    /// A mark on the flowchart that can be used to tag and organize nodes within the flowchart.
    /// </summary>
    public class Bookmark
    {
        /// <summary>
        /// This describes the type of bookmark for when it points to a node on the flowchart.  It can be unassigned to not point at any node.
        /// </summary>
        public BookmarkType Type { get; set; }

        /// <summary>
        /// This describes the bookmark name for the user.  IE "#PRE-SHIP-CHECK"  or "Laser becomes friendly"
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// This points to the node in the flowchart that this bookmark describes.
        /// </summary>
        public int NodeID { get; set; }

        /// <summary>
        /// This describes what ghost node the bookmark is being marked on, if the bookmark type is a ghost node.  IE, a node can be
        /// placed in multiple locations in the flowchart using ghost nodes.
        /// </summary>
        public int GhostNodeParentID { get; set; }

        /// <summary>
        /// -1 in NodeID and GhostNodeParentID means no node is pointed at, which matches the
        /// Unassigned type.
        /// </summary>
        public Bookmark()
        {
            Type = BookmarkType.Unassigned;
            Name = string.Empty;
            NodeID = -1;
            GhostNodeParentID = -1;
        }
    }
}
