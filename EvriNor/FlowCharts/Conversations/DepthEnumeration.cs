/*
 * Produces a depth-first preorder of the graph from node ID 0, built once in the constructor as a
 * list of DepthNode records. Each record keeps the record it was reached from, and
 * GenerateNodeRuns uses that to split the order into runs. Bank nodes are not recorded themselves:
 * their children take their place, and the bank's outgoing links are followed from its first
 * child.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace EvriNor.FlowCharts.Conversations
{
    /// <summary>
    /// One visit in the walk: a node plus the record it was reached from. A null parent marks the
    /// starting record.
    /// </summary>
    public class DepthNode
    {
        private DepthNode m_parentNode;
        private FlowChartNode m_node;
        public DepthNode ParentNode { get { return m_parentNode; } }
        public FlowChartNode Node { get { return m_node; } }

        public DepthNode(DepthNode parentNode, FlowChartNode node)
        {
            m_parentNode = parentNode;
            m_node = node;
        }

        /// <summary>
        /// True only when a parent record exists and holds the root node. The root's own record has
        /// no parent and gives false.
        /// </summary>
        public bool IsParentRootNode()
        {
            if (m_parentNode == null)
            {
                return false;
            }

            if (m_parentNode.Node.IsRootNode)
            {
                return true;
            }

            return false;
        }
    }

    public class DepthEnumeration : IEnumerator
    {
        private List<DepthNode> m_depthList = new List<DepthNode>();
        private int m_index;

        public DepthEnumeration(SortedDictionary<int, FlowChartNode> table)
        {
            if (table.Count <= 0)
            {
                return;
            }

            AddNode(table, table[0], null);

            Reset();
        }

        private void AddNode(SortedDictionary<int, FlowChartNode> table, FlowChartNode node, DepthNode parentNode)
        {
            if (node == null)
            {
                return;
            }

            // A node already recorded is not visited again, which keeps each node in the order
            // once and ends cycles.
            if (m_depthList.Find(s => s.Node == node) != null)
            {
                return;
            }

            // currentNode becomes the parent for the nodes this node's links lead to.
            DepthNode currentNode = parentNode;
            if (node.IsContainerNode)
            {
                BankNode bankNode = node as BankNode;
                if (bankNode.BankNodePlayType == BankNodePlayType.PlayFirst)
                {
                    // PlayFirst children each go through a full AddNode as siblings under the
                    // bank's parent, so their own links are walked too. Each child ID must be in
                    // the table, or the indexer throws KeyNotFoundException.
                    foreach (int id in bankNode.ChildNodeIDs)
                    {
                        AddNode(table, table[id], parentNode);
                    }
                }
                else
                {
                    // Other play types lay the children out as one chain in ChildNodeIDs order,
                    // each child the parent of the next, so GenerateNodeRuns puts them in a single
                    // run. Their own links are not followed in this branch, and a child already
                    // recorded is not recorded again.
                    DepthNode lastNode = parentNode;
                    foreach (int id in bankNode.ChildNodeIDs)
                    {
                        if (m_depthList.Find(s => s.Node == table[id]) == null)
                        {
                            DepthNode newNode = new DepthNode(lastNode, table[id]);
                            m_depthList.Add(newNode);
                            lastNode = newNode;
                        }
                    }
                }

                if (bankNode.ChildNodeIDs.Count > 0)
                {
                    // The bank's links continue from its first child's record. With no children
                    // they continue from the bank's parent.
                    currentNode = m_depthList.Find(s => s.Node.NodeID == bankNode.ChildNodeIDs[0]);
                }
            }
            else
            {
                currentNode = new DepthNode(parentNode, node);
                m_depthList.Add(currentNode);
            }

            foreach (FlowChartLink link in node.Links)
            {
                // Ghost links and targets missing from the table are skipped.
                if (!link.PointsToGhost && table.ContainsKey(link.ToNodeID))
                {
                    AddNode(table, table[link.ToNodeID], currentNode);
                }
            }
        }

        #region IEnumerator Members

        public object Current
        {
            get
            {
                // An index out of range, including before the first MoveNext, gives null rather
                // than throwing.
                if (m_index >= m_depthList.Count || m_index < 0)
                {
                    return null;
                }

                return m_depthList[m_index];
            }
        }

        public void Reset()
        {
            m_index = -1;
        }

        public bool MoveNext()
        {
            // The first call from the reset state moves to index 0, and returns false when there is
            // no record. Later calls return false once the index passes the last record.
            if (m_index == -1)
            {
                m_index++;
                return m_depthList.Count > 0;
            }

            ++m_index;
            if (m_index >= m_depthList.Count)
            {
                return false;
            }

            return true;
        }


        #endregion
    }
}
