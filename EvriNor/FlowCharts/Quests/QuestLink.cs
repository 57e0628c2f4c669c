/*
 * Quest flowchart link that adds a flag marking the event as required before its objective can be
 * exited.
 */
using System;
using System.Drawing.Design;
using System.ComponentModel;

namespace EvriNor.FlowCharts.Quests
{
    /// <summary>
    /// This describes a link between two nodes on a flowchart.
    /// </summary>
    public class QuestLink : FlowChartLink, ICloneable
    {
        [SortedProperty(40), Description("An active objective cannot be exited until all events marked as \"required to exit\" have been triggered."), DisplayName("Required To Exit Objective"), CheckBoxLook(), CheckBoxFeel()]
        public bool RequiredToExitObjective { get; set; }

        public QuestLink()
            : base()
        { }

        public QuestLink(int fromNodeID, int toNodeID)
            : base(fromNodeID, toNodeID)
        { }

        /// <summary>
        /// Called from the FlowChartLink constructors, so the flag is cleared on both construction
        /// paths. It then chains to base.Init to set the ghost flag and the extender.
        /// </summary>
        protected override void Init()
        {
            this.RequiredToExitObjective = false;
            base.Init();
        }

        public override object Clone()
        {
            return this.MemberwiseClone();
        }
    }
}
