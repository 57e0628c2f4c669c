/*
 * Extends the framework's BindingList<T> with searching, multi-column sorting and string filters
 * for data-bound grids. m_dataList holds every item added to the list, filled through the
 * ItemAdded branch of OnListChanged and trimmed by RemoveItem, while the visible Items hold the
 * current filtered and sorted view. Setting Filter validates the text, rebuilds the view from the
 * data list when a different filter replaces an old one, parses it into a FilterTree and keeps
 * only matching items. ApplySortCore snapshots each visible item's values for every recorded sort
 * pair into SortNodes, sorts them and writes them back with change notices suppressed.
 * RemoveSortCore rebuilds the view in data-list order, and OnBeginSort and OnEndSort wrap each
 * sort.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text.RegularExpressions;
using System.Text;
using System.Reflection;

namespace LanteMex
{
    /// <summary>
    /// Allows setting a filter and a sort on the Binding List.  Filter must be set in the format:
    /// propName opOp 'string value'.
    /// For example, Name = 'Jane and John Doe'.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public partial class BindingList<T> : System.ComponentModel.BindingList<T>, IBindingListView
    {
        // to store original data
        private List<T> m_dataList;

        #region Sort storage flags
        // to store unsorted items
        private BindingList<T> m_unsortedItems;
        // boolean flag to indicate if this list is sorted
        private bool m_isSortedValue;
        // List<SortPair> to store what list is sorted by
        private List<SortPair> m_sortProperties;
        // direction of the current sort
        private ListSortDirection m_sortDirectionValue;
        // property descriptor for the current sort
        private PropertyDescriptor m_sortPropertyValue;
        #endregion

        #region Filter storage members
        // to store current filter value from the user
        private string m_filterValue;
        // to store user's filter value as a tree structure, useful with nested Ands and Ors
        private FilterTree m_filterTree;
        #endregion

        // boolean flag to indicate if list items are being sorted
        // setting this flag prevents the OnListChanged method from firing, therefore breaking
        // the sorting algorithm
        private bool m_sorting;

        // counter to keep track of total sorted items.  Needed for EndNew functionality for adding
        // rows through a datasource.
        private int m_totalSortedEntries;

        #region Properties

        // access to the original data list for when the sort is removed
        public List<T> DataList
        {
            // Returns the field itself, so changes made through this property alter the source
            // that ResetList and RemoveSortCore rebuild the view from.
            get { return m_dataList; }
        }

        /// <summary>
        /// Gets or sets whether the list is sorting.  Setting this to true will
        /// prevent OnListChanged from firing thus breaking the sorting algorithm
        /// </summary>
        private bool Sorting
        {
            get { return m_sorting; }
            set { m_sorting = value; }
        }
        #endregion Properties

        // Event definition
        public delegate void BeginSort(object sender, ref PropertyDescriptor properyDescriptor);

        /// <summary>
        /// Event fired before list is sorted.  This allows the called to set up a sorting environment, or
        /// reset the sorting property.
        /// </summary>
        public BeginSort OnBeginSort;

        // Event definition
        public delegate void EndSort(object sender);

        /// <summary>
        /// Event fired after list is sorted.  This allows the called to do work once the list is sorted.
        /// </summary>
        public EndSort OnEndSort;

        #region Constructors

        /// <summary>
        /// Starts with an empty data list and no sort pairs; items added later reach m_dataList
        /// only through the ItemAdded handling in OnListChanged.
        /// </summary>
        public BindingList()
        {
            m_dataList = new List<T>();
            m_sortProperties = new List<SortPair>();
        }

        #endregion

        #region Find

        /// <summary>
        /// Returning true lets the IBindingList.Find path reach FindCore.
        /// </summary>
        protected override bool SupportsSearchingCore
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Scans the visible view, not the data list, and returns the first index whose property
        /// value equals key, or -1. A null key returns -1 without scanning. Example: names "A",
        /// "B", "A" with key "A" give 0, and the index is only valid for the current filter and
        /// sort.
        /// </summary>
        protected override int FindCore(PropertyDescriptor property, object key)
        {
            // The descriptor supplies only the name; the value itself is read by reflection on T.
            PropertyInfo propToSearch = typeof(T).GetProperty(property.Name);
            T item;
            if (key != null)
            {
                for (int i = 0; i < Count; ++i)
                {
                    item = Items[i];
                    // Equals is called on the item's boxed value, so the key must have the same
                    // type: a property holding int 5 does not equal a key of 5L. A null value
                    // matches nothing.
                    if (object.Equals(propToSearch.GetValue(item, null), key))
                    {
                        return i;
                    }
                }
            }
            return -1;
        }

        /// <summary>
        /// Resolves the descriptor by name ignoring case; an unknown name returns -1 instead of
        /// throwing, unlike ApplySort.
        /// </summary>
        public int Find(string property, object key)
        {
            PropertyDescriptorCollection props = TypeDescriptor.GetProperties(typeof(T));
            PropertyDescriptor prop = props.Find(property, true);
            if (prop == null)
            {
                return -1;
            }
            return FindCore(prop, key);
        }

        #endregion

        #region Sorting

        #region Properties

        /// <summary>
        /// Gets a value indicating whether the list supports sorting.
        /// </summary>
        protected override bool SupportsSortingCore
        {
            get { return true; }
        }

        /// <summary>
        /// Gets a value indicating whether the list is sorted.
        /// </summary>
        protected override bool IsSortedCore
        {
            get { return m_isSortedValue; }
        }

        /// <summary>
        /// Becomes true at the first sort and stays true after RemoveSortCore, which does not clear
        /// the stored descriptor.
        /// </summary>
        public bool HasSortProperty
        {
            get { return m_sortPropertyValue != null; }
        }

        /// <summary>
        /// Gets the property descriptor that is used for sorting the list if sorting is implemented in a derived class; otherwise, returns null
        /// </summary>
        protected override PropertyDescriptor SortPropertyCore
        {
            get { return m_sortPropertyValue; }
        }

        // Gets the direction the list is sorted.
        protected override ListSortDirection SortDirectionCore
        {
            get { return m_sortDirectionValue; }
        }

        #endregion Properties

        /// <summary>
        /// This is a helper method that creates a property descriptor from a property name and direction, and calls
        /// the partner method ApplySortCore().
        /// </summary>
        /// <param name="propertyName">Name of the property to sort by.</param>
        /// <param name="direction">Ascending or Descending.</param>
        public void ApplySort(string propertyName, ListSortDirection direction)
        {
            // The collection's string indexer matches the name exactly, case included; a miss
            // throws ArgumentException here.
            PropertyDescriptor property = TypeDescriptor.GetProperties(typeof(T))[propertyName];
            if (property == null)
            {
                throw new ArgumentException(propertyName + " is not a valid property for type:" + typeof(T).Name);
            }
            ApplySortCore(property, direction);
        }

        /// <summary>
        /// Sorts the items if overridden in a derived class; otherwise, throws a NotSupportedException.
        /// </summary>
        /// <param name="prop">Name of the property to sort by.</param>
        /// <param name="direction">Ascending or Descending.</param>
        protected override void ApplySortCore(PropertyDescriptor prop, ListSortDirection direction)
        {
            // OnBeginSort may swap the descriptor through its ref parameter; if a handler sets it
            // to null, the original descriptor is used.
            PropertyDescriptor propToSortBy = prop;

            if (OnBeginSort != null)
            {
                OnBeginSort(this, ref propToSortBy);
                if (propToSortBy == null)
                {
                    propToSortBy = prop;
                }
            }

            // Any earlier pair for the same property is removed before the new one is inserted.
            // The break is required because removing an item while the foreach runs would
            // invalidate the enumerator.
            foreach (SortPair pair in m_sortProperties)
            {
                if (pair.Property.Name == propToSortBy.Name)
                {
                    m_sortProperties.Remove(pair);
                    break;
                }
            }

            SortPair sortPair = new SortPair();
            sortPair.Property = propToSortBy;
            sortPair.Direction = direction;

            // Inserting at index 0 makes the newest property the primary key, and earlier pairs
            // become tie-breakers. Example: sorting by Age and then by Name gives [Name, Age];
            // sorting by Age again gives [Age, Name].
            m_sortProperties.Insert(0, sortPair);

            List<SortNode> sortList = new List<SortNode>();
            // The IComparable check, on the property actually sorted by, throws
            // InvalidOperationException before any item is moved.
            Type propType = propToSortBy.PropertyType.GetInterface("IComparable");

            if (propType == null)
            {
                throw new InvalidOperationException("Cannot sort by "
                    + propToSortBy.Name + ". This"
                    + propToSortBy.PropertyType.ToString()
                    + " does not implement IComparable");
            }

            // These stored values are what IsSorted, SortProperty and SortDirection report, and
            // what EndNew and ResetList pass back in to sort again.
            m_sortPropertyValue = prop;
            m_sortDirectionValue = direction;

            // store unsorted values.
            m_unsortedItems = new BindingList<T>();

            if (m_sortPropertyValue != null)
            {
                List<object> propList;
                List<ListSortDirection> dirList;
                // For each visible item, copies it into m_unsortedItems and builds a SortNode from
                // the item's values for every pair, in priority order. m_unsortedItems is itself
                // one of these lists, so each Add also lands in its own data list, which its
                // Filter rebuilds from in RemoveSortCore.
                foreach (T item in Items)
                {
                    // Store the unsorted list items.
                    m_unsortedItems.Add(item);
                    propList = new List<object>();
                    dirList = new List<ListSortDirection>();
                    foreach (SortPair pair in m_sortProperties)
                    {
                        // Each value is read once per item here, so the sort compares captured
                        // snapshots and does not call the property getters during the sort.
                        propList.Add(pair.Property.GetValue(item));
                        dirList.Add(pair.Direction);
                    }
                    sortList.Add(new SortNode(item, propList, dirList));
                }
            }

            // sort
            sortList.Sort();

            // put back in the binding list
            Sorting = true;
            // Count matches sortList because both come from Items. Each assignment raises
            // ItemChanged through SetItem; while Sorting is true, OnListChanged drops these
            // events, so listeners see only the single Reset raised afterwards.
            for (int i = 0; i < Count; ++i)
            {
                this[i] = (T)sortList[i].Template;
            }
            Sorting = false;

            // update sort index
            m_isSortedValue = true;

            // save sort count.
            m_totalSortedEntries = m_dataList.Count;

            // notify other things of list changes
            OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));

            // Runs after the Reset notice, so handlers see the list already reordered.
            if (OnEndSort != null)
            {
                OnEndSort(this);
            }
        }

        /// <summary>
        /// Removes the sort and resets items to original order.
        /// </summary>
        protected override void RemoveSortCore()
        {
            // Does nothing if no sort has ever been applied or the data list is empty. Change
            // events are turned off so that Clear and the re-adds fire no per-item notices, and so
            // the ItemAdded branch of OnListChanged does not append the re-added items to
            // m_dataList a second time.
            if ((m_unsortedItems != null) && (m_dataList.Count > 0))
            {
                RaiseListChangedEvents = false;

                Clear();
                if (Filter != null)
                {
                    // With a filter active, the snapshot taken at the last sort is filtered
                    // through its own Filter setter, and its remaining items are re-added in their
                    // pre-sort order.
                    m_unsortedItems.Filter = Filter;
                    foreach (T item in m_unsortedItems)
                    {
                        base.Add(item);
                    }
                }
                else
                {
                    // With no filter, the view is restored in data-list order, which is the order
                    // items were added.
                    foreach (T item in m_dataList)
                    {
                        base.Add(item);
                    }
                }

                // Only the sorted flag is cleared; the recorded sort pairs remain, so the next
                // ApplySort still uses them as tie-breakers.
                m_isSortedValue = false;
                RaiseListChangedEvents = true;
                OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
            }
        }

        /// <summary>
        /// Public entry point for code that holds the concrete list rather than IBindingList.
        /// </summary>
        public void RemoveSort()
        {
            RemoveSortCore();
        }

        /// <summary>
        /// Overridden to resort after a new item is added to the list by the user or by Add.
        /// </summary>
        /// <param name="itemIndex"></param>
        public override void EndNew(int itemIndex)
        {
            // Check if this is the addition of a new user item
            // Addition of a new user item results in a call to EndNew.
            // Sorting should be re-applied in this cases.
            // But check to see if it is the actual user item and not just Add(...)
            // The way to check is to see if sorted items are the same as 
            // count in the original list
            if (
                    IsSortedCore
                 && itemIndex > 0
                 && itemIndex == Count - 1
                 && m_totalSortedEntries != m_dataList.Count
                )
            {
                // Runs only when the list is sorted, the committed row is last and not at index 0,
                // and m_dataList has grown since the last sort, which records its count. Example:
                // sorted at 10 entries, a grid commits row 10, the data list now holds 11, so the
                // row is sorted into place and the stored count becomes 11.
                ApplySortCore(m_sortPropertyValue, m_sortDirectionValue);
            }
            // The row is committed in every case, so a later CancelNew leaves it in place.
            base.EndNew(itemIndex);
        }

        #region unused sorting methods

        /// <summary>
        /// Reporting false tells binding clients not to call ApplySort with a
        /// ListSortDescriptionCollection, which throws NotSupportedException.
        /// </summary>
        public bool SupportsAdvancedSorting
        {
            get { return false; }
        }

        public ListSortDescriptionCollection SortDescriptions
        {
            get { return null; }
        }

        /// <summary>
        /// Applies an array of sort descriptions.
        /// </summary>
        /// <param name="sorts">Collection of sort descriptions.</param>
        public void ApplySort(ListSortDescriptionCollection sorts)
        {
            throw new NotSupportedException();
        }

        #endregion

        /// <summary>
        /// This class acts as a container for a template object being stored in the BindingList.
        /// It has a comparator object that allows it to be sorted.
        /// </summary>
        private class SortNode : IComparable
        {
            // fields
            private object m_template;
            /// <summary>
            /// Holds one captured value for each sort pair, in priority order, parallel to
            /// m_dirList.
            /// </summary>
            private List<object> m_propValueList;
            private List<ListSortDirection> m_dirList;

            // properties
            public object Template
            {
                get { return m_template; }
            }

            /// <summary>
            /// Both lists come from ApplySortCore and have one entry per sort pair, with the
            /// primary key first.
            /// </summary>
            public SortNode(object template, List<object> propValueList, List<ListSortDirection> dirList)
            {
                m_template = template;
                m_propValueList = propValueList;
                m_dirList = dirList;
            }

            /// <summary>
            /// Iterates through list of sort pairs using InternalCompareTo() and compares each property
            /// of the SortNode object.  Multiple membersCompares can be compared for objects that have
            /// multiple sorting properties.
            /// </summary>
            /// <param name="obj">Object to compare current instance to.</param>
            /// <returns></returns>
            public int CompareTo(object obj)
            {
                // obj type should be a SortNode
                if (!(obj is SortNode))
                {
                    // Anything that is not a SortNode sorts after this node.
                    return -1;
                }

                // ApplySortCore always inserts a pair before it builds nodes, so nodes it creates
                // have at least one value.
                if (m_propValueList.Count <= 0)
                {
                    return -1;
                }

                // Compares key by key, and the first key that is not equal decides. Example with
                // [Age asc, Name desc]: equal ages fall through to Name, compared in descending
                // order.
                for (int i = 0; i < m_propValueList.Count; ++i)
                {
                    int value = InternalCompareTo(obj, i);
                    if (value != 0)
                    {
                        return value;
                    }
                }
                return 0;
            }

            /// <summary>
            /// Performs a compare on current instance members, specified by propIndex, and the parameter
            /// object's membersCompare at the same index value.
            /// </summary>
            /// <param name="obj">Object to compare current instance to.</param>
            /// <param name="propIndex">Member index to base comparison off.</param>
            /// <returns></returns>
            protected int InternalCompareTo(object obj, int propIndex)
            {
                // Direction is read from the other node's list; every node in one sort shares the
                // same directions, so either node would give the same result.
                object valA = m_propValueList[propIndex];
                object valB = (obj as SortNode).m_propValueList[propIndex];
                // +1 keeps the natural order for ascending, and -1 reverses it for descending.
                int sortOrder = (((obj as SortNode).m_dirList[propIndex]) == ListSortDirection.Ascending ? 1 : -1);

                // Two nulls are equal. A null sorts before a non-null when ascending and after it
                // when descending; for example, valA null with ascending gives -1.
                if ((valA == null) || (valB == null))
                {
                    if (valA == valB)
                    {
                        return 0;
                    }
                    else if (valA == null)
                    {
                        return -1 * sortOrder;
                    }
                    else
                    {
                        return sortOrder;
                    }
                }

                // Values whose runtime types differ are treated as equal for this key, and the
                // next key decides.
                if (valA.GetType() != valB.GetType())
                {
                    // can't sort types different
                    return 0;
                }

                // Strings use string.CompareTo, which is culture-sensitive, then take the sign of
                // the direction.
                if (valA.GetType() == typeof(string))
                {
                    return (valA as string).CompareTo(valB as string) * sortOrder;
                }
                else if ((valA.GetType().IsPrimitive) && (valA.GetType() != typeof(bool)) && (valA.GetType() != typeof(char)))
                {
                    // prioritive type is either int, uint, long, byte
                    decimal decA = Convert.ToDecimal(valA);
                    decimal decB = Convert.ToDecimal(valB);

                    // Primitive values other than bool and char were converted to decimal just
                    // above, so different primitive widths compare by numeric value.
                    if (decA == decB)
                    {
                        return 0;
                    }
                    else if (decA > decB)
                    {
                        return sortOrder;
                    }
                    else
                    {
                        return -1 * sortOrder;
                    }
                }
                else if (valA is IComparable)
                {
                    // Every other comparable type, including bool, char, decimal, DateTime and
                    // enums, is compared by its own CompareTo.
                    return (valA as IComparable).CompareTo(valB) * sortOrder;
                }
                else
                {
                    // Anything else is compared by its ToString text.
                    return valA.ToString().CompareTo(valB.ToString()) * sortOrder;
                }
            }

        }  // End sort node

        #endregion Sorting

        #region Filtering

        #region Properties

        /// <summary>
        /// Gets a value indicating if the list supports filtering.
        /// </summary>
        public bool SupportsFiltering
        {
            // Advertises the IBindingListView filter support implemented by the Filter property.
            get { return true; }
        }

        #endregion Properties

        #region Public Methods

        /// <summary>
        /// Clearing goes through the Filter setter, which restores every data-list item and
        /// re-sorts if the list is sorted.
        /// </summary>
        public void RemoveFilter()
        {
            if (Filter != null)
            {
                Filter = null;
            }
        }
        #endregion Public Methods

        /// <summary>
        /// Gets or sets the filter to be used.
        /// Syntax: propName &lt;,=,&gt; 'string value' &lt;and/or ...&gt;
        /// </summary>
        public string Filter
        {
            get
            {
                return m_filterValue;
            }

            set
            {
                // An unchanged value, including null set again, does no work and raises no event.
                if (m_filterValue == value)
                {
                    return;
                }

                if (!string.IsNullOrEmpty(value))
                {
                    // A non-empty value must contain a match for the format pattern; otherwise
                    // ArgumentException is thrown before any state changes.
                    if (!Regex.IsMatch(value, BuildRegExForFilterFormat(), RegexOptions.Singleline))
                    {
                        throw new ArgumentException("Filter is not in the format: propName[<>=]'value'.");
                    }
                }

                // The FilterTree constructor parses at once, so a bad property name or value
                // throws InvalidOperationException here, before any state changes.
                FilterTree filterTree = string.IsNullOrEmpty(value) ? null : new FilterTree(value);

                // Turned off so that the clear and the re-adds raise no per-item events and the
                // ItemAdded branch does not duplicate items into m_dataList; one Reset is raised
                // at the end.
                RaiseListChangedEvents = false;

                if (string.IsNullOrEmpty(value))
                {
                    // Clearing restores every data-list item, re-sorting if needed, and leaves an
                    // empty tree in place of the old one.
                    ResetList();
                    m_filterTree = new FilterTree();
                }
                else
                {
                    // When one filter replaces another, the view is first rebuilt from the full
                    // data list, so the new filter also sees items the old one hid. Example:
                    // changing Age > '30' to Age > '20' brings back ages 21 to 30 before the new
                    // test runs. When no filter was set, ApplyFilter narrows the current view
                    // directly.
                    if (!string.IsNullOrEmpty(m_filterValue) && (string.Compare(value, m_filterValue) != 0))
                    {
                        ResetList();
                    }

                    m_filterTree = filterTree;
                    ApplyFilter();
                }

                // Stored only after parsing and filtering succeed.
                m_filterValue = value;
                RaiseListChangedEvents = true;
                // This Reset also drives the AllowNew switch in OnListChanged.
                OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
            }
        }

        /// <summary>
        /// Builds the regular expression that checks for proper formatting.
        /// </summary>
        public static string BuildRegExForFilterFormat()
        {
            // Pattern pieces: an optionally bracketed name of word characters and spaces, an
            // optional space, one of >, < or =, an optional space, then at least one character,
            // which may be quoted. Example: "Name = 'Jane'" matches.
            StringBuilder regExSb = new StringBuilder();
            // Allow stuff like: [propName] op 'filterValue'
            regExSb.Append(@"\[?[\w\s]+\]?\s?");

            // then an operator
            regExSb.Append(@"[><=]"); // What the user can enter

            // then a space and the filter value
            regExSb.Append(@"\s?'?.+'?");
            // The setter matches without anchors, so this pattern only has to appear somewhere in
            // the filter text.
            return (regExSb.ToString());
        }

        /// <summary>
        /// Resets the list, either to reapply a filter, or to clear it.
        /// </summary>
        private void ResetList()
        {
            // Reinitialize list
            ClearItems();
            // Items.Add writes to the inner collection directly, bypassing InsertItem, so no
            // ItemAdded event fires and nothing is appended to m_dataList, whatever
            // RaiseListChangedEvents is set to.
            foreach (T item in m_dataList)
            {
                Items.Add(item);
            }
            // The data list is in insertion order, so an active sort is applied again after the
            // restore.
            if (IsSortedCore)
            {
                ApplySortCore(SortPropertyCore, SortDirectionCore);
            }
        }

        // Remove an item from the filtered list.
        protected override void RemoveItem(int index)
        {
            // Removal from the view also removes the first equal item from the data list, so the
            // item does not come back on the next reset; an item not found there only leaves the
            // view.
            int indexInMain = DataList.IndexOf(this[index]);

            if (indexInMain >= 0)
            {
                DataList.RemoveAt(indexInMain);
            }

            base.RemoveItem(index);
        }

        /// <summary>
        /// Overrides the method to fire the event to all consumers.  
        /// This specific override subscribes to the ListChanged 
        /// event and checks for set filters via the Filter property.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnListChanged(ListChangedEventArgs e)
        {
            // A Reset switches AllowNew on only when no filter is set.
            if (e.ListChangedType == ListChangedType.Reset)
            {

                if (String.IsNullOrEmpty(Filter))
                {
                    AllowNew = true;
                }
                else
                {
                    AllowNew = false;
                }
            }
            // Every add that raises events, from Add or a grid's AddNew, is appended here; this is
            // the only path that fills m_dataList.
            if (e.ListChangedType == ListChangedType.ItemAdded)
            {
                // Since base.Add() is called when filtered, the datalist is never updated without filter
                // Force update datalist out here
                DataList.Add(this[e.NewIndex]);

                if (!String.IsNullOrEmpty(Filter))
                {
                    // Redo filter after item add.
                    string tmpFilter = Filter;
                    // Setting "" restores the full data list; restoring the saved text then finds
                    // an empty previous value, skips the reset and filters that full list, so the
                    // new item stays visible only if it matches.
                    Filter = "";
                    Filter = tmpFilter;
                }
            }

            // While ApplySortCore writes items back, events are kept from listeners.
            if (!Sorting)
            {
                base.OnListChanged(e);
            }
        }

        /// <summary>
        /// Method to actually apply a filter to the BindingList.  The tree structure is
        /// traversed passing each top-down traversal, where the Filter method is called.
        /// </summary>
        internal void ApplyFilter()
        {
            // No tree means no filter has been parsed yet, and the view is left as it is.
            if (m_filterTree == null)
            {
                return;
            }

            List<T> newList = new List<T>();
            // Tests the current view, not the data list, so callers that need to widen the result
            // reset the list first.
            foreach (T item in this)
            {
                if (m_filterTree.ApplyFilter(item))
                {
                    newList.Add(item);
                }
            }

            // The Filter setter runs this with events off, so these base.Add calls do not re-enter
            // the data-list append.
            ClearItems();
            foreach (T item in newList)
            {
                base.Add(item);
            }
        }
        #endregion

        /// <summary>
        /// This method returns a struct that contains filter information, such as which property to filter,
        /// the object value to compare, and the comparison operator.  
        /// Only ONE operator and TWO operands are allowed per call.
        /// </summary>
        /// <param name="filterPart"></param>
        /// <returns></returns>
        internal static SingleFilterInfo ParseFilter(string filterPart)
        {
            // Parses a single comparison. Example: "Age > '30'" is detected as GreaterThan and
            // split on '>' into "Age " and " '30'". The name trims to Age, the value loses its
            // quotes to give 30, and the converter for an int property turns it into the integer
            // 30.
            SingleFilterInfo info = new SingleFilterInfo();
            info.OperatorValue = DetermineFilterOperator(filterPart);
            // OperatorValue is the character code of the symbol, so casting it to char gives the
            // separator to split on.
            string[] filterExpression = filterPart.Split(new char[] { (char)info.OperatorValue });

            // Strip off the brackets
            info.PropName = filterExpression[0].Replace("[", "").Replace("]", "").Replace(" AND ", "").Trim();

            // Get the property descriptor
            PropertyDescriptor prop = TypeDescriptor.GetProperties(typeof(T))[info.PropName];
            // PropName has been stripped of brackets and any " AND " text and trimmed; the lookup
            // is exact-case, and an unknown name throws InvalidOperationException.
            if (prop == null)
            {
                throw new InvalidOperationException("Specified property to filter " + info.PropName + " on does not exist on type: " + typeof(T).Name);
            }

            info.PropDesc = prop;

            // Only the text after the first operator character is used as the value, with quotes
            // and surrounding spaces removed.
            string compValue = StripOffQuotes(filterExpression[1].Trim());

            try
            {
                // The property type's TypeConverter turns the text into a typed value, so the
                // later IComparable comparison works on matching types; NotSupportedException is
                // rethrown as InvalidOperationException.
                TypeConverter converter = TypeDescriptor.GetConverter(prop.PropertyType);
                info.CompareValue = converter.ConvertFromString(compValue);
            }
            catch (NotSupportedException)
            {
                throw new InvalidOperationException("Specified filter value "
                    + compValue + " can not be converted from string. Implement a type converter for "
                    + prop.PropertyType.ToString());
            }

            // Rejects properties whose type does not implement IComparable, because filter nodes
            // compare through that interface.
            Type propType = TypeDescriptor.GetProperties(typeof(T))[info.PropName].PropertyType.GetInterface("IComparable");
            if (propType == null)
            {
                throw new InvalidOperationException("Filtered property must implement IComparable.");
            }

            return info;
        }

        internal static FilterOperator DetermineFilterOperator(string filterPart)
        {
            // Equality is tested first and needs some character before "=" that is not < or >; for
            // example, " =" in "Name = 'A'" matches.
            if (Regex.IsMatch(filterPart, @"[^>^<]="))
            {
                return FilterOperator.EqualTo;
            }

            // Matches < followed by a character other than > or =; for example, "<'" in "Age<'5'".
            if (Regex.IsMatch(filterPart, @"<[^>^=]"))
            {
                return FilterOperator.LessThan;
            }

            // Matches > with a character before it that is not < and a character after it that is
            // not =; for example, "e>'" in "Age>'3'".
            if (Regex.IsMatch(filterPart, @"[^<]>[^=]"))
            {
                return FilterOperator.GreaterThan;
            }

            // No recognised operator; a node carrying None evaluates to false.
            return FilterOperator.None;
        }

        internal static string StripOffQuotes(string filterPart)
        {
            // Acts only when the text holds a quote, at least one character and another quote. The
            // first and last quotes are removed and the rest is trimmed, so "'Jane and John'"
            // becomes "Jane and John"; text with a single quote is returned unchanged.
            if (Regex.IsMatch(filterPart, @"'.+'"))
            {
                int quoteStart = filterPart.IndexOf('\'');
                filterPart = filterPart.Remove(quoteStart, 1);
                quoteStart = filterPart.LastIndexOf('\'');
                filterPart = filterPart.Remove(quoteStart, 1);
                filterPart = filterPart.Trim();
            }
            return filterPart;
        }
    }
}
