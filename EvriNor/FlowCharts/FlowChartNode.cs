/*
 * Abstract base for every flowchart node. It carries the node's ID, the ID of the container
 * holding it, its outgoing links, a tree of conditions and three lists of script calls. Clone
 * takes a shallow copy and then calls the virtual CloneLists, which gives the copy fresh
 * collections; subclasses extend CloneLists for their own lists. The node with ID 0 is the root,
 * and the graph walks start from it. The ClassExtender is created by subclasses through
 * InitClassExtender and is rebound through SetSourceObject after loading.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System.ComponentModel;
using EvriNor.FlowCharts.Conversations;

namespace EvriNor.FlowCharts
{
    public abstract class FlowChartNode : ICloneable
    {
        /// <summary>
        /// Means "no node". ContainerNodeID holds this value while the node sits in no container,
        /// and IsInContainer tests against it.
        /// </summary>
        public const int INVALID_NODE_ID = -1;

        #region Properties

        [DisplayName("Node ID")]
        [Description("Unique identifier associated with the node.")]
        [ReadOnly(true)]
        [SortedProperty(1)]
        public int NodeID
        {
            get;
            set;
        }

        [Description("Developer notes.")]
        [SortedProperty(500)]
        [Category("Comments")]
        [DisplayName("Comments")]
        public string Comments
        {
            get;
            set;
        }

        [Category("Data")]
        [ReadOnly(true)]
        [DisplayName("Package ID")]
        public uint PackageID
        {
            get;
            set;
        }

        /// <summary>
        /// Determines if this node contains other nodes
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public abstract bool IsContainerNode { get; }

        [XmlIgnore]
        [Browsable(false)]
        public bool IsInContainer
        {
            get
            {               
                // The constructor sets ContainerNodeID to INVALID_NODE_ID, so a new node reports
                // false until a real container ID is set.
                return (ContainerNodeID != INVALID_NODE_ID);
            }
        }

        /// <summary>
        /// Determines if this node has scripts associated with it
        /// </summary>
        [Browsable(false)]
        [XmlIgnore]
        public virtual bool HasScripts
        {
            get
            {
                // Adds the counts of the three script lists, so a single script in any list makes
                // this true. None of the lists may be null.
                return OnEnterScripts.Count + OnExitScripts.Count + OnUpdateScripts.Count > 0;
            }
        }

        /// <summary>
        /// Determines whether text fields can be edited for this node
        /// </summary>
        [Browsable(false)]
        public abstract bool CanEditText { get; }

        [Browsable(false)]
        [XmlIgnore]
        public abstract FlowChartNodeType NodeType { get; }

        [Browsable(false)]
        public int ContainerNodeID
        {
            get;
            set;
        }

        [Browsable(false)]
        public List<FlowChartLink> Links
        {
            get;
            set;
        }

        [Browsable(false)]
        [XmlIgnore]
        public bool IsRootNode
        {
            get
            {
                // The root is identified only by NodeID 0. The constructor also sets NodeID to 0,
                // so a new node reads as the root until it is given an ID.
                return NodeID == 0;
            }
        }

        [Browsable(false)]
        [XmlIgnore]
        public virtual bool IsRootNodeWithoutText
        {
            get
            {
                // The base version only mirrors IsRootNode; being virtual, derived nodes can
                // narrow it.
                return IsRootNode;
            }
        }

        [Browsable(false)]
        [XmlIgnore]
        public bool NeverSaved
        {
            get;
            set;
        }

        public ClassExtender ClassExtender
        {
            get;
            set;
        }
        #endregion

        [Browsable(false)]
        public ConditionalExpression Conditionals
        {
            get;
            set;
        }

        [Browsable(false)]
        public List<ScriptCall> OnEnterScripts
        {
            get;
            set;
        }

        [Browsable(false)]
        public List<ScriptCall> OnExitScripts
        {
            get;
            set;
        }

        [Browsable(false)]
        public List<ScriptCall> OnUpdateScripts
        {
            get;
            set;
        }
        #region Constructor

        public FlowChartNode()
        {
            // Every collection gets an empty instance so that the counting, cloning and walking
            // code needs no null checks. ClassExtender stays unset here.
            NodeID = 0;
            PackageID = 1;
            ContainerNodeID = INVALID_NODE_ID;
            Comments = string.Empty;
            Links = new List<FlowChartLink>();
            Conditionals = new ConditionalExpression();
            OnEnterScripts = new List<ScriptCall>();
            OnExitScripts = new List<ScriptCall>();
            OnUpdateScripts = new List<ScriptCall>();
            NeverSaved = false;
        }

        /// <summary>
        /// Creates the extender and points it back at this node. Derived constructors call it, as
        /// BankNode does.
        /// </summary>
        protected void InitClassExtender()
        {
            ClassExtender = new ClassExtender();
            ClassExtender.SetSourceObject(this);
        }

        #endregion

        #region Methods

        public virtual object Clone()
        {
            // MemberwiseClone copies references, so the copy would share lists with this node.
            // CloneLists, called on the copy, replaces them with fresh lists of cloned items.
            FlowChartNode node = MemberwiseClone() as FlowChartNode;
            node.CloneLists(this);
            return node;
        }

        /// <summary>
        /// Runs on the new copy, with the source node as the argument. It first gives this object
        /// new lists, then fills them with element clones from the source. The condition tree is
        /// cloned too, so editing the copy's conditions leaves the source untouched.
        /// </summary>
        public virtual void CloneLists(FlowChartNode node)
        {
            Links = new List<FlowChartLink>();
            OnEnterScripts = new List<ScriptCall>();
            OnExitScripts = new List<ScriptCall>();
            OnUpdateScripts = new List<ScriptCall>();

            Conditionals = node.Conditionals.Clone() as ConditionalExpression;
            node.Links.ForEach(s => Links.Add(s.Clone() as FlowChartLink));
            node.OnEnterScripts.ForEach(s => OnEnterScripts.Add(s.Clone() as ScriptCall));
            node.OnExitScripts.ForEach(s => OnExitScripts.Add(s.Clone() as ScriptCall));
            node.OnUpdateScripts.ForEach(s => OnUpdateScripts.Add(s.Clone() as ScriptCall));
        }

        public virtual bool Contains(int nodeID)
        {
            // A plain node holds no children; container nodes override this.
            return false;
        }

        /// <summary>
        /// This method and SetSourceObject both need ClassExtender to be set, either by
        /// InitClassExtender or by deserialization.
        /// </summary>
        public void ClearSourceObject()
        {
            ClassExtender.ClearSourceObject();
        }

        public void SetSourceObject()
        {
            ClassExtender.SetSourceObject(this);
        }

        public virtual List<int> GetStringIDs()
        {
            // By default a node contributes a single string ID, its own NodeID.
            return new List<int> { NodeID };
        }

        public virtual Guid GetSpeakerGuid()
        {
            return Guid.Empty;
        }

        public virtual Guid GetListenerGuid()
        {
            return Guid.Empty;
        }

        /// <summary>
        /// Returns the zero-based index of the link in Links, or -1 for null or for a link not in
        /// the list. For a node with links A, B and C, passing C gives 2.
        /// </summary>
        public int GetLinkPriority(FlowChartLink link)
        {
            if (link == null)
            {
                return -1;
            }

            if (!Links.Contains(link))
            {
                return -1;
            }

            int i = 0;
            foreach (FlowChartLink l in Links)
            {
                if (link == l)
                {
                    return i;
                }

                ++i;
            }

            return -1;
        }

        /// <summary>
        /// Finds, in modifiedData's condition tree, the expression at the same position that
        /// targetExpression holds in this node's tree. Both trees need the same shape, as an edited
        /// copy has. A target at the top level returns the copy's top level.
        /// </summary>
        public ConditionalExpression FindMatchingExpression(ConditionalExpression targetExpression, FlowChartNode modifiedData)
        {
            if (Conditionals == targetExpression)
            {
                return modifiedData.Conditionals;
            }

            return FindMatchingExpression(targetExpression, Conditionals, modifiedData.Conditionals);
        }

        /// <summary>
        /// Walks both trees in step, index by index. A target at Components[2].Components[0] in
        /// this tree returns Components[2].Components[0] in the modified tree. Components that are
        /// not ConditionalExpression are passed over, and null means the target was found at no
        /// depth.
        /// </summary>
        private ConditionalExpression FindMatchingExpression(ConditionalExpression targetExpression, ConditionalExpression parentExpression, ConditionalExpression modifiedExpression)
        {
            for (int i = 0; i < parentExpression.Components.Count; ++i)
            {
                ConditionalExpression conditionalExpression = parentExpression.Components[i] as ConditionalExpression;
                if (conditionalExpression != null)
                {
                    if (conditionalExpression == targetExpression)
                    {
                        return modifiedExpression.Components[i] as ConditionalExpression;
                    }

                    // Recurses into the nested expression together with its counterpart in the
                    // modified tree; the first non-null result ends the search.
                    ConditionalExpression matchedExpression = FindMatchingExpression(targetExpression, conditionalExpression, modifiedExpression.Components[i] as ConditionalExpression);
                    if (matchedExpression != null)
                    {
                        return matchedExpression;
                    }
                }
            }

            return null;
        }


        #endregion
    }
}
