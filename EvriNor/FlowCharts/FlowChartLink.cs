/*
 * A directed link between two flowchart nodes, held as source and target node IDs plus a flag for
 * links that point to a ghost node. Both constructors run the virtual Init, which clears the ghost
 * flag and creates a ClassExtender bound to this link. Equality is decided by the two IDs and the
 * ghost flag.
 */
using System;
using System.Drawing.Design;
using System.ComponentModel;
using System.Xml.Serialization;

namespace EvriNor.FlowCharts
{
    /// <summary>
    /// This describes a link between two nodes on a flowchart.
    /// </summary>
    public class FlowChartLink : ICloneable
    {
        [SortedProperty(10), Description("The link comes from the node with this ID"), DisplayName("From Node ID"), ReadOnly(true)]
        public int FromNodeID { get; set; }

        [SortedProperty(20), Description("The link points to the node with this ID"), DisplayName("To Node ID"), ReadOnly(true)]
        public int ToNodeID { get; set; }

        [Browsable(false)]
        public bool PointsToGhost { get; set; }

        public ClassExtender ClassExtender { get; set; }

        public FlowChartLink()
        {
            this.ToNodeID = 0;
            this.FromNodeID = 0;
            Init();
        }

        public FlowChartLink(int fromNodeID, int toNodeID)
        {
            this.ToNodeID = toNodeID;
            this.FromNodeID = fromNodeID;
            Init();
        }

        /// <summary>
        /// Runs inside the base constructor before any subclass constructor body. An override must
        /// therefore work without state set up by its own constructor, as QuestLink's override
        /// does.
        /// </summary>
        protected virtual void Init()
        {
            this.PointsToGhost = false;
            ClassExtender = new ClassExtender();
            ClassExtender.SetSourceObject(this);
        }

        public virtual object Clone()
        {
            return MemberwiseClone();
        }

        public override string ToString()
        {
            if (PointsToGhost)
                return "Ghost Link from " + FromNodeID + " to " + ToNodeID;
            else
                return "Link from " + FromNodeID + " to " + ToNodeID;
        }

        /// <summary>
        /// Only the two IDs and PointsToGhost are compared. The ClassExtender and any fields added
        /// by subclasses play no part.
        /// </summary>
        public override bool Equals(object obj)
        {
            FlowChartLink other = obj as FlowChartLink;
            if (other == null)
                return false;

            return ToNodeID == other.ToNodeID &&
                    FromNodeID == other.FromNodeID &&
                    PointsToGhost == other.PointsToGhost;
        }

        /// <summary>
        /// Built from the same members as Equals, so equal links hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            return FromNodeID ^ (ToNodeID << 16) ^ (PointsToGhost ? 1 : 0);
        }

        /// <summary>
        /// Re-registers this link as its extender's source, the same binding Init sets up.
        /// </summary>
        public void SetSourceObject()
        {
            ClassExtender.SetSourceObject(this);
        }
    }
}
