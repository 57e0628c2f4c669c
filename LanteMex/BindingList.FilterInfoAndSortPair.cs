/*
 * Holds two small value types: SingleFilterInfo, one parsed comparison with property name,
 * descriptor, converted value and operator, filled by ParseFilter and read by filter leaves; and
 * SortPair, one property with its direction, kept in priority order in the list's sort properties.
 */
using System;
using System.ComponentModel;

namespace LanteMex
{
    public partial class BindingList<T>
    {
        /// <summary>
        /// Structure to store all filter info.
        /// </summary>
        public struct SingleFilterInfo
        {
            internal string PropName;
            internal PropertyDescriptor PropDesc;
            internal object CompareValue;
            internal FilterOperator OperatorValue;
        }

        /// <summary>
        /// Object to store and "link" a property name with a sorting direction.
        /// When you click on the column header in datagrids, it allows the list
        /// to sort by more than one property.  i.e. sort by Age Ascending, then by
        /// Name Descending.  This class plays a key role in storing that information.
        /// </summary>
        public struct SortPair
        {
            internal PropertyDescriptor Property;
            internal ListSortDirection Direction;
        }

    }
}
