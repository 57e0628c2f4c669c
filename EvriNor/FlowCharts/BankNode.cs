/*
 * A container node that groups other nodes by ID and says how they play, with PlayFirst as the
 * default. It overrides the base node's type flags, and extends CloneLists so the child ID list is
 * copied. Contains checks membership in that list. DepthEnumeration reads ChildNodeIDs and the
 * play type to decide how the bank's members are ordered.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System.ComponentModel;

namespace EvriNor.FlowCharts
{
    public class BankNode : FlowChartNode, ICloneable
    {
        [DisplayName("Bank Node Play Type")]
        [Description("Specifies how nodes within the bank will be played")]
        [TypeConverter(typeof(EnumDisplay))]
        public BankNodePlayType BankNodePlayType
        {
            get;
            set;
        }

        /// <summary>
        /// IDs of the member nodes, in the order the depth walk visits them.
        /// </summary>
        [Browsable(false)]
        public List<int> ChildNodeIDs
        {
            get;
            set;
        }

        public BankNode()
        {
            BankNodePlayType = BankNodePlayType.PlayFirst;
            ChildNodeIDs = new List<int>();
            // Unlike the base node, a bank creates its ClassExtender at construction.
            InitClassExtender();
        }

        #region Virtual Functions

        [Browsable(false)]
        [XmlIgnore]
        public override FlowChartNodeType NodeType
        {
            get
            {
                return FlowChartNodeType.Bank;
            }
        }

        [Browsable(false)]
        [XmlIgnore]
        public override bool IsContainerNode
        {
            get
            {
                return true;
            }
        }

        [Browsable(false)]
        [XmlIgnore]
        public override bool CanEditText
        {
            get
            {
                return false;
            }
        }
        #endregion

        #region Virtual Methods

        public override object Clone()
        {
            // base.Clone calls CloneLists virtually, so the override below runs on the copy.
            return base.Clone();
        }

        public override void CloneLists(FlowChartNode node)
        {
            base.CloneLists(node);

            BankNode bankNode = node as BankNode;
            if (bankNode != null)
            {
                // A new list is needed because MemberwiseClone left the copy sharing the source's
                // list.
                ChildNodeIDs = new List<int>();
                ChildNodeIDs.AddRange(bankNode.ChildNodeIDs);
            }
        }

        public override string ToString()
        {
            // PlayAll banks are labelled as cascades, such as "Cascade Node 7"; every other play
            // type reads as "Bank Node 7".
            if (BankNodePlayType == BankNodePlayType.PlayAll)
            {
                return "Cascade Node " + NodeID;
            }

            return "Bank Node " + NodeID;
        }

        public override bool Contains(int nodeID)
        {
            return ChildNodeIDs.Contains(nodeID);
        }

        #endregion
    }
}
