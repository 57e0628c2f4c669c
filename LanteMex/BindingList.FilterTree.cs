/*
 * Turns a filter string into a tree of FilterNodes and evaluates items against it. Parsing scans
 * for top-level " and " and " or " words outside quotes and parentheses, and recurses into each
 * piece until a piece holds one comparison, which BindingList<T>.ParseFilter turns into a
 * SingleFilterInfo on a leaf. Each piece before a connector becomes a child tagged with that
 * connector, and the trailing piece becomes a child left at the default And. Evaluation walks the
 * children in order, with And binding tighter than Or: a failing child skips the rest of its And
 * group, and a passing group that ends in Or passes the item. Each leaf compares the item's
 * property with the converted value through IComparable.
 */
using System;
using System.Collections.Generic;

namespace LanteMex
{
    /// <summary>
    /// Represents the order in which filtering of containers on properties is performed.
    /// e.g. Say you had a list of objects, each with properties, A, B, C, D, E, F.
    /// The filter string would be a => b and (c => d or e => f)
    /// The node tree would be organized in this representation of a binary tree:
    /// a  and
    ///     b  or
    ///         c  d
    ///         e  f
    /// </summary>
    public partial class BindingList<T>
    {
        /// <summary>
        /// Each operator's value is the character code of its symbol, which ParseFilter casts to
        /// char to split the expression.
        /// </summary>
        public enum FilterOperator
        {
            EqualTo = 61,  // = 
            LessThan = 60, // <
            GreaterThan = 62, // >
            None = 32
        }


        /// <summary>
        /// The default constructor leaves an empty root; the Filter setter uses such a tree only to
        /// mark the cleared state and never evaluates it.
        /// </summary>
        public class FilterTree
        {
            /// <summary>
            /// And is the first member and so the default, so a node whose connector is never set
            /// counts as And.
            /// </summary>
            internal enum SQLOperator { And, Or }
            // Member to store the current filter
            private string m_filter = String.Empty;
            // Member to store the grand parent node to start the filtering on.
            private FilterNode m_parentNode = new FilterNode();

            // Constructor
            public FilterTree()
            {
            }

            /// <summary>
            /// Constructor that accepts a filter parameter.
            /// </summary>
            /// <param name="filter"></param>
            public FilterTree(string filter)
            {

                // Parses immediately, so parse errors surface from the constructor.
                ParseFilter(filter);
            }

            /// <summary>
            /// Parses the filter string and applies the SQLOps to the node tree.
            /// </summary>
            /// <param name="filter"></param>
            public void ParseFilter(string filter)
            {
                m_filter = filter;
                // The whole filter is trimmed once; the pieces found inside are trimmed by
                // ParseFilter at the leaves.
                ParseFilterSubstring(filter.Trim(), m_parentNode);
            }

            /// <summary>
            /// Recursive method that creates a tree to be used in filtering in a top-down traversal.
            /// </summary>
            /// <param name="filter">sub part of filter to use for node</param>
            /// <param name="parentNode">current node to build on</param>
            private void ParseFilterSubstring(string filter, FilterNode parentNode)
            {
                // An empty piece leaves the node without children or FilterInfo.
                if (string.IsNullOrEmpty(filter))
                {
                    return;
                }
                string curFilter;
                // One pair of enclosing parentheses is removed only when the '(' that starts the
                // piece is closed by the ')' that ends it, as in "(A or B)" but not "(A) or (B)".
                if ((filter[0] == '(') && (ClosingBracketIndex(filter) == filter.Length - 1))
                {
                    curFilter = filter.Substring(1, filter.Length - 2);
                }
                else
                {
                    curFilter = filter;
                }

                // stringOpen tracks quoted text and subBracketCounter tracks nesting depth;
                // connectors count only outside quotes at depth 0. nodePartialFilterStart marks
                // where the current piece begins, and lastInvoke stays true until a connector is
                // found.
                int length = curFilter.Length;
                int nodePartialFilterStart = 0;
                bool stringOpen = false;
                bool lastInvoke = true;
                int subBracketCounter = 0;

                for (int i = 0; i < length; ++i)
                {
                    if (stringOpen)
                    {
                        // A quote preceded by a backslash does not close the string.
                        if ((curFilter[i] == '\'') && (curFilter[i - 1] != '\\'))
                        {
                            // Cancel string handling now
                            stringOpen = false;
                        }
                    }
                    else if (curFilter[i] == '\'')
                    {
                        // Need to start new string handling
                        stringOpen = true;
                    }
                    else if ((subBracketCounter > 0) && (curFilter[i] == ')'))
                    {
                        subBracketCounter--;
                    }
                    else if (curFilter[i] == '(')
                    {
                        subBracketCounter++;
                    }
                    else if ((subBracketCounter == 0) && (curFilter[i] == ' '))
                    {
                        // The case-insensitive match at a space also needs text after the
                        // connector (length - i > 5). The piece since the last connector becomes a
                        // child tagged And, and scanning resumes after the word. Example: in "A =
                        // '1' and B = '2'", index 7 starts " and ", so "A = '1'" becomes an And
                        // child and the next piece starts at 12.
                        if ((length - i > 5) && string.Compare(curFilter.Substring(i, 5), " and ", true) == 0)
                        {
                            // Found an and operator
                            // Start going after ands
                            FilterNode andNode = new FilterNode();
                            ParseFilterSubstring(curFilter.Substring(nodePartialFilterStart, i - nodePartialFilterStart), andNode);
                            andNode.SQLOperator = SQLOperator.And;
                            nodePartialFilterStart = i + 5;
                            i += 4; // To skip the string we compared.
                            lastInvoke = false;
                            parentNode.Nodes.Add(andNode);
                        }
                        else if ((length - i > 4) && string.Compare(curFilter.Substring(i, 4), " or ", true) == 0)
                        {
                            // Found an or operator
                            // Start filtering the ors
                            FilterNode orNode = new FilterNode();
                            // Same as the and branch, with a four-character connector and the
                            // child tagged Or.
                            ParseFilterSubstring(curFilter.Substring(nodePartialFilterStart, i - nodePartialFilterStart), orNode);
                            orNode.SQLOperator = SQLOperator.Or;
                            nodePartialFilterStart = i + 4;
                            i += 3; // To skip the string we compared.
                            lastInvoke = false;
                            parentNode.Nodes.Add(orNode);
                        }
                    }
                }
                // No top-level connector was found, so the whole piece is one comparison and this
                // node becomes a leaf.
                if (lastInvoke)
                {
                    // Invoke filter now
                    parentNode.FilterInfo = BindingList<T>.ParseFilter(curFilter);
                }
                else
                {
                    // meaning the user didn't explicitly enter another sql operator at the end.
                    // make sure we get the rest of the partial filter.
                    string partFilter = curFilter.Substring(nodePartialFilterStart).Trim();
                    // Text after the last connector becomes a final child with the default And; in
                    // the earlier example this is "B = '2'". A filter such as "A = '1' and B = '2'
                    // or C = '3'" gives the children A(And), B(Or), C(And).
                    if (!string.IsNullOrEmpty(partFilter))
                    {
                        FilterNode node = new FilterNode();
                        ParseFilterSubstring(partFilter, node);
                        parentNode.Nodes.Add(node);
                    }
                }
            }

            /// <summary>
            /// Gives the index of the ')' that closes the '(' at the start of filter, passing over
            /// quoted text as ParseFilterSubstring does, or -1 when it is never closed.
            /// </summary>
            private static int ClosingBracketIndex(string filter)
            {
                int depth = 0;
                bool stringOpen = false;
                for (int i = 0; i < filter.Length; ++i)
                {
                    if ((filter[i] == '\'') && (!stringOpen || (filter[i - 1] != '\\')))
                    {
                        stringOpen = !stringOpen;
                    }
                    else if (!stringOpen && (filter[i] == '('))
                    {
                        depth++;
                    }
                    else if (!stringOpen && (filter[i] == ')') && (--depth == 0))
                    {
                        return i;
                    }
                }
                return -1;
            }

            /// <summary>
            /// Public method to call with argument of item to apply filter to.
            /// </summary>
            /// <param name="item">object to apply filter to.</param>
            /// <returns></returns>
            public bool ApplyFilter(Object item)
            {
                // Evaluation starts at the root, which holds either the children or, for a single
                // comparison, the FilterInfo itself.
                return m_parentNode.ApplyFilter(item);
            }

            /// <summary>
            /// This class encapsulates filtering and each node's SQLOperation.
            /// When the filter is parsed, each part of the filter is put into a node.
            /// When the ParseFilter method recieves a filter with nested ands and ors,
            /// it recursively calls itself, breaking down the string more with each invocation,
            /// until it can put each simple propName [=,&lt;,&gt;] 'value' filter into a node.
            /// </summary>
            internal class FilterNode
            {
                /// <summary>
                /// A node with children is a branch, and one without children is a leaf read
                /// through FilterInfo. A child's SQLOperator names the connector that followed it
                /// in the text.
                /// </summary>
                internal List<FilterNode> Nodes = new List<FilterNode>();
                internal SingleFilterInfo FilterInfo;
                internal SQLOperator SQLOperator;

                /// <summary>
                /// Public method to apply filter to a node.
                /// </summary>
                /// <param name="item">Object to apply filter to.</param>
                /// <returns>true if passes filter, false if not</returns>
                public bool ApplyFilter(object item)
                {
                    // And binds tighter than Or: the children form groups that each end at an Or
                    // child, and the item passes when every child of one group passes. With
                    // children A(And), B(Or), C(And): if A and B pass, the result is true because B
                    // is Or; if A or B fails, B is skipped and the result is C's.
                    if (Nodes.Count > 0)
                    {
                        bool retVal = true;
                        bool groupFailed = false;
                        foreach (FilterNode node in Nodes)
                        {
                            if (groupFailed)
                            {
                                // The rest of a failed group is skipped up to its closing Or child.
                                groupFailed = (node.SQLOperator == SQLOperator.And);
                            }
                            else
                            {
                                // A child that fails fails its group, whose remaining And children
                                // are then skipped; one that passes and is Or ends a passing group
                                // and returns true.
                                retVal = node.ApplyFilter(item);
                                if (!retVal)
                                {
                                    groupFailed = (node.SQLOperator == SQLOperator.And);
                                }
                                else if (node.SQLOperator == SQLOperator.Or)
                                {
                                    return true;
                                }
                            }
                        }
                        return retVal;
                    }
                    else
                    {
                        // A null property value always fails the test.
                        object itemValue = FilterInfo.PropDesc.GetValue(item);
                        if (itemValue != null)
                        {
                            IComparable comp = itemValue as IComparable;
                            // Compares the item's value with the converted value and maps the sign
                            // through the operator; for example, an Age of 35 with "Age > '30'"
                            // gives 35.CompareTo(30) > 0, so the item passes. None matches no
                            // branch and gives false.
                            int comparisonValue = comp.CompareTo(FilterInfo.CompareValue);
                            if (FilterInfo.OperatorValue == FilterOperator.EqualTo)
                            {
                                return (comparisonValue == 0);
                            }
                            else if (FilterInfo.OperatorValue == FilterOperator.GreaterThan)
                            {
                                return (comparisonValue > 0);
                            }
                            else if (FilterInfo.OperatorValue == FilterOperator.LessThan)
                            {
                                return (comparisonValue < 0);
                            }
                        }
                        return false;
                    }
                }
            }
        }
    }
}
