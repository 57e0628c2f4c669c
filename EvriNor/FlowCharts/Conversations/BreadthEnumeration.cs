/*
 * Lists every node reachable from the node with ID 0, level by level. m_breadthList holds one list
 * per level and is built once in the constructor; MoveNext walks it level first, then position.
 * Levels come from a depth-first recursion, so a node's level is the depth at which that recursion
 * first reaches it, which is not always its shortest distance from the root.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace EvriNor.FlowCharts.Conversations
{
    public class BreadthEnumeration : IEnumerator
    {
        private List<List<FlowChartNode>> m_breadthList = new List<List<FlowChartNode>>();
        private int m_depthIndex = -1;
        private int m_childIndex = 0;

        public void AddNode(SortedDictionary<int, FlowChartNode> table, FlowChartNode node, int currentDepth)
        {
            if (node == null)
            {
                return;
            }

            // A node already placed at any level is skipped, which also ends cycles.
            for (int i = 0; i < m_breadthList.Count; ++i)
            {
                if (m_breadthList[i].Contains(node))
                {
                    return;
                }
            }

            // if we're adding a new depth, create a list, otherwise add to the existing
            if (m_breadthList.Count == currentDepth)
            {
                // Recursion goes only one level deeper at a time, so currentDepth never exceeds
                // Count, and a new level is needed exactly when the two are equal.
                m_breadthList.Add(new List<FlowChartNode>());
            }

            m_breadthList[currentDepth].Add(node);

            currentDepth++;

            LinkedNodeEnumerable enumerable = new LinkedNodeEnumerable(table, node);
            // Children come from the node's links through LinkedNodeEnumerable, and container
            // nodes get no special handling. Example: 0 links to 1 and 2, and 1 links to 2. Node 1
            // goes to level 1, node 2 is reached through 1 and goes to level 2, and the later link
            // from 0 to 2 is skipped.
            foreach (FlowChartNode childNode in enumerable)
            {
                AddNode(table, childNode, currentDepth);
            }
        }


        public BreadthEnumeration(SortedDictionary<int, FlowChartNode> table)
        {
            if (table.Count <= 0)
            {
                return;
            }

            // The table must contain ID 0, since the walk starts there.
            AddNode(table, table[0], 0);

            Reset();
        }

        #region IEnumerator Members

        public object Current
        {
            get
            {
                return m_breadthList[m_depthIndex][m_childIndex];
            }
        }

        public void Reset()
        {
            m_depthIndex = -1;
            m_childIndex = 0;
        }

        public bool MoveNext()
        {
            // From the reset state, which an empty table's constructor also leaves, the first call
            // selects level 0, position 0, and returns false when there is no level. Later calls
            // step along the level and roll over to position 0 of the next level, returning false
            // after the last level. No level is ever empty, because a level is created only when a
            // node is added to it.
            if (m_depthIndex == -1)
            {
                ++m_depthIndex;
                return m_breadthList.Count > 0;
            }

            ++m_childIndex;
            if (m_childIndex >= m_breadthList[m_depthIndex].Count)
            {
                ++m_depthIndex;
                if (m_depthIndex >= m_breadthList.Count)
                {
                    return false;
                }

                m_childIndex = 0;
            }

            return true;
        }


        #endregion
    }
}
