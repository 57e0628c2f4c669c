/*
 * Quest flowchart node that reports the Conditional node type, holds no children and has no
 * editable text.
 */
using System;
using System.Drawing.Design;
using System.Xml.Serialization;
using System.ComponentModel;

namespace EvriNor.FlowCharts.Quests
{
    public class ConditionalNode : FlowChartNode, ICloneable
    {
        /// <summary>
        /// InitClassExtender runs after the base constructor has finished.
        /// </summary>
        public ConditionalNode() : base()
        {
            InitClassExtender();
        }

        [Browsable(false)]
        [XmlIgnore]
        public override FlowChartNodeType NodeType
        {
            get { return FlowChartNodeType.Conditional; }
        }

        [Browsable(false)]
        [XmlIgnore]
        public override bool IsContainerNode
        {
            get { return false; }
        }

        [Browsable(false)]
        [XmlIgnore]
        public override bool CanEditText
        {
            get { return false; }
        }

        public override object Clone()
        {
            return base.Clone();
        }

        public override string ToString()
        {
            return "Conditional";
        }
    }
}
