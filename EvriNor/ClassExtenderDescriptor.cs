/*
 * ClassExtenderDescriptor is a per-type table from property name to PropertyData.
 * ClassExtender.ParseType fills it, and ClassExtender reads it to decide defaults, copy-back and
 * packing.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace EvriNor
{
	/// <summary>
	///     Holds information about the properties of an extended class.
	/// </summary>
	public class ClassExtenderDescriptor
	{
		/// <summary>
		///     Hash table used to quickly lookup the property data by name.
		/// </summary>
		public Dictionary<string, PropertyData> PropertyDataLookUp { get; private set; }

		#region Custom Properties

		/// <summary>
		///     Holds information about the property.
		/// </summary>
		public class PropertyData
		{
			/// <summary>
			/// Holds the attributes copied from the property plus any added NativeProperty and
			/// Category markers. These become the grid descriptor's attributes.
			/// </summary>
			public List<Attribute> Attributes { get; private set; }
			/// <summary>
			/// Read through PropertyInfo, so PropertyInfo must be assigned first or this throws
			/// NullReferenceException.
			/// </summary>
			public Type Type { get { return PropertyInfo.PropertyType; } }
			public PropertyInfo PropertyInfo { get; set; }
			/// <summary>
			/// True for properties of the source type. Those are copied to and from the object,
			/// while false entries are packed as strings.
			/// </summary>
			public bool IsNativeProperty { get; set; }

			public PropertyData()
			{
				Attributes = new List<Attribute>();
				IsNativeProperty = false;
			}
		}

		#endregion

		public ClassExtenderDescriptor()
		{
			PropertyDataLookUp = new Dictionary<string, PropertyData>();
		}
	}
}
