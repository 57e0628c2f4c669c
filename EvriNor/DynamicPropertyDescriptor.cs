/*
 * DynamicPropertyDescriptor presents one entry of a ClassExtender dictionary as a property. Get
 * and set go straight to the dictionary under the descriptor's Name, ignoring the component passed
 * in.
 */
using System;
using System.ComponentModel;


namespace EvriNor
{
	/// <summary>
	///     Derives from the base class and forward the implementation to the class extender.
	/// </summary>
	public class DynamicPropertyDescriptor : PropertyDescriptor
	{
		#region PropertyDescriptor specific

		/// <summary>
		///     Indicates whether reset will change the value of the component.
		/// </summary>
		public override bool CanResetValue(object component)
		{
			return true;
		}

		/// <summary>
		///     Retrieves the current value of the property from the class extender.
		/// </summary>
		public override object GetValue(object component)
		{
			// The component argument is not used. A Name missing from the extender's dictionary
			// throws KeyNotFoundException.
			return m_propertyExtender.DynamicProperties[Name];
		}

		/// <summary>
		///     Resets the value for this property of the component to the default value.
		/// </summary>
		public override void ResetValue(object component)
		{
		}

		/// <summary>
		///     Sets the value in the dynamic properties of the class extender.
		/// </summary>
		public override void SetValue(object component, object value)
		{
			// The indexer adds or replaces the entry. The value is stored as given, without
			// checking it against PropertyType.
			m_propertyExtender.DynamicProperties[Name] = value;
		}

		/// <summary>
		///     Determine if this property needs to be Serialized.
		/// </summary>
		public override bool ShouldSerializeValue(object component)
		{
			// The grid therefore never treats the value as changed from a default. Saving goes
			// through ClassExtender.ExtendedProperties instead.
			return false;
		}

		/// <summary>
		///     The type of component this PropertyDescriptor is bound to.
		/// </summary>
		public override Type ComponentType
		{
			get { return typeof(ClassExtender); }
		}

		/// <summary>
		///     If TRUE, setValue will never change the value for this property.
		/// </summary>
		public override bool IsReadOnly
		{
			get { return false; }
		}

		/// <summary>
		///     The type of the property.
		/// </summary>
		public override Type PropertyType
		{
			// In ClassExtender.GetProperties this is the runtime type of the stored value, not the
			// declared property type, which stands in only for a null value.
			get { return m_propertyType; }
		}

		#endregion

		#region Member Variables

		private readonly ClassExtender m_propertyExtender;
		private readonly Type m_propertyType;

		#endregion

		/// <summary>
		///     Constructor for the property.
		/// </summary>
		public DynamicPropertyDescriptor(ClassExtender propertyExtender, string propertyName, Type propertyType,
			Attribute[] propertyAttributes)
			: base(propertyName, propertyAttributes)
		{
			m_propertyExtender = propertyExtender;
			m_propertyType = propertyType;
		}
	}
}
