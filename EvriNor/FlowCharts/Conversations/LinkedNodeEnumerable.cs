/*
 * Enumerates the nodes that one node's links point to, resolving each target ID through an
 * ID-keyed table. Each GetEnumerator call builds a fresh enumerator that takes a snapshot of the
 * targets at that moment. Link edits made later do not affect an enumeration already running.
 * BreadthEnumeration uses this to find a node's children.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace EvriNor.FlowCharts.Conversations
{
    public class LinkedNodeEnumerable : IEnumerable<FlowChartNode>
    {
        public class LinkedNodeEnumerator : IEnumerator<FlowChartNode>, IEnumerator
        {
            private List<FlowChartNode> m_list;
            private int m_index = -1;

            public LinkedNodeEnumerator(SortedDictionary<int, FlowChartNode> table, FlowChartNode node)
            {
                m_list = new List<FlowChartNode>();
                foreach (FlowChartLink link in node.Links)
                {
                    // Targets missing from the table are dropped. A node reached by several links
                    // appears once, at the position of its first link. For example, links to 4, 9
                    // and 4 with 9 absent give only node 4.
                    if (table.ContainsKey(link.ToNodeID) && !m_list.Contains(table[link.ToNodeID]))
                    {
                        m_list.Add(table[link.ToNodeID]);
                    }
                }
            }

            #region IEnumerator<FlowChartNode> Members

            public void Dispose()
            {
                // Clears the snapshot; the enumerator cannot be used after this.
                m_list = null;
            }

            #endregion

            #region IEnumerator Members

            public void Reset()
            {
                m_index = -1;
            }

            public bool MoveNext()
            {
                // Increments first, so the first call moves the index from -1 to 0. It returns
                // true while the index is inside the snapshot.
                return (++m_index < m_list.Count);
            }

            public FlowChartNode Current
            {
                get
                {
                    // Valid only after MoveNext has returned true; at -1 or past the end the list
                    // indexer throws.
                    return m_list[m_index];
                }
            }

            object IEnumerator.Current
            {
                get { return m_list[m_index]; }
            }

            #endregion
        }

        private SortedDictionary<int, FlowChartNode> m_table;
        private FlowChartNode m_parentNode;

        public LinkedNodeEnumerable(SortedDictionary<int, FlowChartNode> table, FlowChartNode parentNode)
        {
            m_table = table;
            m_parentNode = parentNode;
        }
        #region IEnumerable<FlowChartNode> Members

        public IEnumerator<FlowChartNode> GetEnumerator()
        {
            return new LinkedNodeEnumerator(m_table, m_parentNode);
        }

        #endregion

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return new LinkedNodeEnumerator(m_table, m_parentNode);
        }

        #endregion
    }
}
