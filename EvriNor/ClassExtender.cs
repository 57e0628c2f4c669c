/*
 * ClassExtender lets a property grid edit a source object's own properties together with extra
 * per-project values, all kept in one name-to-value dictionary. A static registry, keyed by the
 * short type name, holds a ClassExtenderDescriptor that CreateClassExtenderDescriptor builds from
 * the source type and an optional second "dynamic" type. SetSourceObject fills the dictionary from
 * the object and that descriptor. GetProperties turns each entry into a DynamicPropertyDescriptor
 * that reads and writes the dictionary. TransferToNativeProperties and TransferToDynamicProperties
 * copy native values between the dictionary and the object. For saving, ExtendedProperties packs
 * the non-native values as "name,value" strings and keeps loaded strings until the next
 * SetSourceObject, so the descriptor must be registered first.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;
using EvriNor.FlowCharts;

namespace EvriNor
{
	/// <summary>
	///     Used to piggyback extra properties on a object.
	/// </summary>
	public class ClassExtender : ICustomTypeDescriptor, INotifyPropertyChanged
	{
		/// <summary>
		///     Hash to hold the properties for the object.
		/// </summary>
		[XmlIgnore]
		public Dictionary<string, object> DynamicProperties
		{
			// Keys are property names from the registered descriptor. Values are added by
			// SetSourceObject and replaced by DynamicPropertyDescriptor.SetValue or
			// SetPropertyStrings.
			get { return m_dynamicProperties; }
		}

		/// <summary>
		/// Set only by SetSourceObject while it is still null, and reset only by ClearSourceObject.
		/// </summary>
		[XmlIgnore]
		[Browsable(false)]
		public object SourceObject { get; private set; }

		/// <summary>
		///     Helper to pack/unpack the dynamic properties.
		/// </summary>
		[Browsable(false)]
		[XmlArray]
		public string[] ExtendedProperties
		{
			// Reading packs the current values into a new array each time. Writing only stores the
			// array. The stored strings are parsed by the next SetSourceObject call, so a set made
			// after the source is attached has no effect until then.
			get { return GetPropertyStrings().ToArray(); }
			set { m_extendedProperties = value; }
		}

		/// <summary>
		///     Basic constructor.
		/// </summary>
		public ClassExtender()
		{
		}

		/// <summary>
		///     Constructor that takes the object the extender is being initialized for.
		/// </summary>
		public ClassExtender(object obj)
		{
			// A null obj leaves the extender with no source and an empty dictionary.
			SetSourceObject(obj);
		}

		public void ClearSourceObject()
		{
			SourceObject = null;
			// Emptying the dictionary is required here. The next SetSourceObject sees a null
			// source and calls Add for every property again, and Dictionary.Add throws on a key
			// that is already present.
			DynamicProperties.Clear();
		}

		/// <summary>
		///     Grabs the property values of a given object.
		/// </summary>
		public void SetSourceObject(object obj)
		{
			// A null object leaves all state unchanged. It does not reapply the stored strings.
			if (obj == null)
			{
				return;
			}

			// Only the first non-null object is attached and used to populate the dictionary. A
			// later call with another object keeps the old source and only reapplies the stored
			// strings.
			if (SourceObject == null)
			{
				// Set the source.
				SourceObject = obj;

				// Look up the descriptor.
				string className = obj.GetType().Name;
				// The lookup uses Type.Name, not the full name, so two types with the same short
				// name share one descriptor. If no descriptor is registered, the dictionary stays
				// empty.
				if (s_typeDescriptors.ContainsKey(className))
				{
					// Iterate all the property data.
					foreach (ClassExtenderDescriptor.PropertyData propertyData in
						s_typeDescriptors[className].PropertyDataLookUp.Values)
					{
						// Native entries start with the object's current value, read through
						// reflection.
						if (propertyData.IsNativeProperty)
						{
							// If the property is native, just copy the value over.
							DynamicProperties.Add(propertyData.PropertyInfo.Name,
								propertyData.PropertyInfo.GetValue(obj, null));
						}
						else
						{
							// Create a default object.
							object value = null;
							// string has no parameterless constructor, so it gets an empty string.
							// Every other non-native type must be a value type or have a public
							// parameterless constructor, or Activator.CreateInstance throws. For
							// example, an int property starts at 0.
							if (propertyData.Type == typeof(string))
							{
								value = string.Empty;
							}
							else
							{
								value = Activator.CreateInstance(propertyData.Type);
							}

							// Add it to our dynamic properties.
							DynamicProperties.Add(propertyData.PropertyInfo.Name, value);
						}
					}
				}
			}

			// Do we have dynamic properties we need to copy over?
			if (m_extendedProperties != null)
			{
				// This runs after the defaults are in place, so saved values overwrite them. It
				// also runs when a source was already attached.
				SetPropertyStrings(m_extendedProperties);
			}
		}

		/// <summary>
		///     Copies the dynamic properties into the source.
		/// </summary>
		public void TransferToNativeProperties()
		{
			// Writes native dictionary values back to the object. Non-native values stay only in
			// the dictionary.
			if (SourceObject == null)
			{
				// No source so no changes
				return;
			}

			string className = SourceObject.GetType().Name;
			// If no descriptor is registered for the source type, nothing is written.
			if (!s_typeDescriptors.ContainsKey(className))
			{
				return;
			}

			// Iterate over the properties.
			foreach (KeyValuePair<string, object> pair in DynamicProperties)
			{
				// Each key must still be present in the descriptor. If a different descriptor is
				// registered under the same name after the dictionary was filled, a missing key
				// throws KeyNotFoundException.
				if (s_typeDescriptors[className].PropertyDataLookUp[pair.Key].IsNativeProperty)
				{
					// PropertyInfo.SetValue throws ArgumentException for a native property that
					// has no public setter.
					s_typeDescriptors[className].PropertyDataLookUp[pair.Key].PropertyInfo.SetValue(SourceObject,
						pair.Value, null);
				}
			}
		}

		/// <summary>
		///     Copies the properties from the source to the dynamic properties.
		/// </summary>
		public void TransferToDynamicProperties()
		{
			// This is the reverse of TransferToNativeProperties. Native entries are refreshed from
			// the object, and non-native entries keep the values that were edited or loaded.
			if (SourceObject == null)
			{
				// No source so no changes
				return;
			}

			string className = SourceObject.GetType().Name;
			if (!s_typeDescriptors.ContainsKey(className))
			{
				return;
			}

			// Make a copy of the keys because we going to change them.
			List<string> strongPropertyNames = new List<string>(DynamicProperties.Keys);
			// Only existing keys are overwritten, so the number of entries does not change.
			foreach (string pname in strongPropertyNames)
			{
				// Look for a native properties.
				if (s_typeDescriptors[className].PropertyDataLookUp[pname].IsNativeProperty)
				{
					DynamicProperties[pname] =
						s_typeDescriptors[className].PropertyDataLookUp[pname].PropertyInfo.GetValue(SourceObject, null);
				}
			}
		}

		/// <summary>
		/// Each TypeDescriptor pass-through below passes true for noCustomTypeDesc. That makes
		/// TypeDescriptor reflect on this class directly instead of calling back into this
		/// ICustomTypeDescriptor implementation.
		/// </summary>
		public string GetComponentName()
		{
			return TypeDescriptor.GetComponentName(this, true);
		}

		public EventDescriptor GetDefaultEvent()
		{
			return TypeDescriptor.GetDefaultEvent(this, true);
		}

		public EventDescriptorCollection GetEvents(Attribute[] attributes)
		{
			return TypeDescriptor.GetEvents(this, attributes, true);
		}

		EventDescriptorCollection ICustomTypeDescriptor.GetEvents()
		{
			return TypeDescriptor.GetEvents(this, true);
		}

		public TypeConverter GetConverter()
		{
			return TypeDescriptor.GetConverter(this, true);
		}

		/// <summary>
		///     Classes can return another class that owns the properties.
		/// </summary>
		public object GetPropertyOwner(PropertyDescriptor descriptor)
		{
			// The dictionary is reported as the owner of every property. DynamicPropertyDescriptor
			// ignores its component argument and uses the extender it was built with.
			return DynamicProperties;
		}

		public AttributeCollection GetAttributes()
		{
			return TypeDescriptor.GetAttributes(this, true);
		}

		public object GetEditor(Type editorBaseType)
		{
			return TypeDescriptor.GetEditor(this, editorBaseType, true);
		}

		/// <summary>
		///     The extender does not have a "default property."
		/// </summary>
		public PropertyDescriptor GetDefaultProperty()
		{
			// Returning null means the grid selects no property by default.
			return null;
		}

		public PropertyDescriptorCollection GetProperties()
		{
			// With a registered descriptor, each entry gets that property's collected attributes,
			// including the added NativeProperty and Category markers. GetValueType gives each
			// descriptor's PropertyType.
			if (SourceObject != null)
			{
				string className = SourceObject.GetType().Name;
				if (s_typeDescriptors.ContainsKey(className))
				{
					// Create descriptors for all the dynamic properties.
					List<DynamicPropertyDescriptor> descriptors = new List<DynamicPropertyDescriptor>();
					foreach (KeyValuePair<string, object> pair in DynamicProperties)
					{
						// Copy the attributes.
						descriptors.Add(new DynamicPropertyDescriptor(this, pair.Key, GetValueType(pair.Key, pair.Value),
							s_typeDescriptors[className].PropertyDataLookUp[pair.Key].Attributes.ToArray()));
					}

					return new PropertyDescriptorCollection(descriptors.ToArray());
				}
			}

			// With no source or no descriptor, entries are shown without any attributes.
			Attribute[] attributes = new Attribute[0];
			return new PropertyDescriptorCollection(DynamicProperties.Select(pair =>
				new DynamicPropertyDescriptor(this, pair.Key, GetValueType(pair.Key, pair.Value), attributes)).ToArray());
		}

		/// <summary>
		/// The filter attributes themselves become each descriptor's attributes, and the
		/// descriptor's own collected attributes are not used. An empty filter array returns an
		/// empty collection, and any other gives each property once.
		/// </summary>
		public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
		{
			PropertyDescriptorCollection descriptors = new PropertyDescriptorCollection(null);
			if (attributes.Length > 0)
			{
				// Create descriptors for all the dynamic properties.
				foreach (DynamicPropertyDescriptor descriptor in
					DynamicProperties.Select(pair => new DynamicPropertyDescriptor(this, pair.Key, GetValueType(pair.Key, pair.Value), attributes)))
				{
					descriptors.Add(descriptor);
				}
			}
			return descriptors;
		}

		/// <summary>
		/// The stored value's runtime type. A null value, such as an unset string, gives the
		/// registered property's declared type, or object when no descriptor is registered.
		/// </summary>
		private Type GetValueType(string propertyName, object value)
		{
			if (value != null)
			{
				return value.GetType();
			}

			ClassExtenderDescriptor descriptor;
			if (SourceObject != null && s_typeDescriptors.TryGetValue(SourceObject.GetType().Name, out descriptor)
				&& descriptor.PropertyDataLookUp.ContainsKey(propertyName))
			{
				return descriptor.PropertyDataLookUp[propertyName].Type;
			}
			return typeof(object);
		}

		public string GetClassName()
		{
			// This is the name of the extender's own runtime type, not the source object's type.
			return GetType().Name;
		}

		#region INotifyPropertyChanged

		/// <summary>
		///     Raised when the values of the properties change.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		///     Causes any subscribers to update with the new values.
		/// </summary>
		/// <param name="propertyName">The name of the property to update, or an empty string to evaluate all properties</param>
		private void OnPropertyChanged(string propertyName)
		{
			if (PropertyChanged == null)
			{
				return;
			}

			PropertyChangedEventArgs args = new PropertyChangedEventArgs(propertyName);
			PropertyChanged(this, args);
		}

		/// <summary>
		///     Instructs any subscribers to update with the value of all properties in the class.
		/// </summary>
		private void NotifyToRefreshAllProperties()
		{
			OnPropertyChanged(string.Empty);
		}

		#endregion

		#region Default Implementations

		/// <summary>
		///     For the dynamic properties that are not native, convert them to strings for serialization.
		/// </summary>
		public List<string> GetPropertyStrings()
		{
			// Packs values as "name,value" using ToString. For example, an entry Level holding 5
			// becomes "Level,5". With a registered descriptor, only non-native entries are packed.
			// Otherwise every entry is packed. A null value throws NullReferenceException.
			List<string> packed = new List<string>();
			if (SourceObject != null)
			{
				string className = SourceObject.GetType().Name;
				if (s_typeDescriptors.ContainsKey(className))
				{
					foreach (string fullyQualifiedEntryName in DynamicProperties.Keys)
					{
						if (!s_typeDescriptors[className].PropertyDataLookUp[fullyQualifiedEntryName].IsNativeProperty)
						{
							// We declare the format to be <DynamicPropertyName>,<ToString ValueName>
							//	NOTE: The ToString is expected to return the string representation of the value.
							packed.Add(string.Format("{0},{1}", fullyQualifiedEntryName,
								DynamicProperties[fullyQualifiedEntryName].ToString()));
						}
					}
					// The early return keeps the descriptor path from falling through to the
					// pack-all loop below.
					return packed;
				}
			}

			foreach (string fullyQualifiedEntryName in DynamicProperties.Keys)
			{
				// We declare the format to be <DynamicPropertyName>,<ToString ValueName>
				//	NOTE: The ToString is expected to return the string representation of the value.
				packed.Add(string.Format("{0},{1}", fullyQualifiedEntryName, DynamicProperties[fullyQualifiedEntryName].ToString()));
			}
			return packed;
		}

		/// <summary>
		///     Parses a set of string to convert to the value types.
		/// </summary>
		public void SetPropertyStrings(string[] propertyStrings)
		{
			// This needs both a source object and a registered descriptor, so strings set before
			// SetSourceObject wait in m_extendedProperties.
			if (propertyStrings != null && SourceObject != null)
			{
				string className = SourceObject.GetType().Name;
				if (s_typeDescriptors.ContainsKey(className))
				{
					ClassExtenderDescriptor typeDescriptor = s_typeDescriptors[className];
					foreach (string propertyString in propertyStrings)
					{
						// commaIndex of -1 means there is no comma, and 0 means an empty name.
						// Both cases are skipped.
						int commaIndex = propertyString.IndexOf(',');
						if (commaIndex > 0)
						{
							// The split is at the first comma, so the name cannot contain a comma
							// but the value can. For example, "Note,a,b" gives the name Note and
							// the value "a,b".
							string propName = propertyString.Remove(commaIndex);
							if (DynamicProperties.ContainsKey(propName))
							{
								// Names that are not already in the dictionary are ignored, so
								// saved properties that are no longer declared are dropped.
								// Enum.Parse reads an enum's name back, and Convert.ChangeType turns
								// other text into the declared type, for example "5" into 5 for an
								// int; both throw if they cannot.
								Type propType = typeDescriptor.PropertyDataLookUp[propName].Type;
								string text = propertyString.Substring(commaIndex + 1);
								DynamicProperties[propName] = propType.IsEnum ? Enum.Parse(propType, text) : Convert.ChangeType(text, propType);
							}
						}
					}
				}
			}
		}

		/// <summary>
		///     Takes our source class and creates a lookup tables for all the dyanmic properties.
		/// </summary>
		public static void CreateClassExtenderDescriptor(Type type, Type dynamicType)
		{
			// The native type is parsed before the dynamic type, and both fill one lookup. A
			// property name that appears in both types makes Dictionary.Add throw
			// ArgumentException. Registering the same short name again replaces the descriptor,
			// and extenders that were already filled keep their existing keys.
			if (type == null)
			{
				return;
			}

			// Build the descriptor by parsing the types.
			ClassExtenderDescriptor classDescriptor = new ClassExtenderDescriptor();
			ParseType(type, true, classDescriptor);
			if (dynamicType != null)
			{
				ParseType(dynamicType, false, classDescriptor);
			}

			// Add the descriptor to the lookup.
			if (s_typeDescriptors.ContainsKey(type.Name))
			{
				// Replace it.
				s_typeDescriptors[type.Name] = classDescriptor;
			}
			else
			{
				// From here on, every extender whose source has this short type name uses this
				// descriptor.
				s_typeDescriptors.Add(type.Name, classDescriptor);
			}
		}

		public static void CreateClassExtenderDescriptor(Type type)
		{
			CreateClassExtenderDescriptor(type, null);
		}

		/// <summary>
		///     Gets all the properties and adds them to the name lookup.
		/// </summary>
		private static void ParseType(Type type, bool isNative, ClassExtenderDescriptor descriptor)
		{
			// Type.GetProperties returns public instance and static properties, including
			// inherited ones. Properties typed as ClassExtender are left out.
			if (type == null)
			{
				return;
			}

			// Parse all the data in the type for properties.
			PropertyInfo[] propertyInfos = type.GetProperties();
			foreach (PropertyInfo info in propertyInfos)
			{
				// Ignore ClassExtenders...they are not valid.
				if (info.PropertyType != typeof(ClassExtender))
				{
					ClassExtenderDescriptor.PropertyData propertyData = new ClassExtenderDescriptor.PropertyData();

					// Determine if the property is should be considered dynamic.
					object[] customAttributes = info.GetCustomAttributes(true);
					// A property is dropped entirely once a Browsable(false) attribute is found.
					// The loop breaks there, and attributes collected before it are discarded
					// along with propertyData.
					bool browsable = true;
					foreach (object attr in customAttributes)
					{
						// We tell dynamic properties not to be browswable.
						BrowsableAttribute attribute = attr as BrowsableAttribute;
						if (attribute != null && attribute.Browsable == false)
						{
							browsable = false;
							break;
						}

						// Copy the custom attributes.
						Attribute attributeConvert = attr as Attribute;
						// GetCustomAttributes(true) also returns attributes inherited from base
						// declarations.
						if (attributeConvert != null)
						{
							propertyData.Attributes.Add(attributeConvert);
						}
					}

					if (browsable)
					{
						// Create the descriptor.
						if (isNative)
						{
							propertyData.Attributes.Add(new NativePropertyAttribute());
							// The search matches CategoryAttribute exactly, so a subclass of it
							// does not count as a category. Native properties without a category
							// are put under "Common".
							if (propertyData.Attributes.Find(s => s.GetType() == typeof(CategoryAttribute)) == null)
							{
								propertyData.Attributes.Add(new CategoryAttribute("Common"));
							}
						}
						else
						{
							// Check of the custom attributes specified a category.
							if (propertyData.Attributes.Find(s => s.GetType() == typeof(CategoryAttribute)) == null)
							{
								// Dynamic properties without a category are put under "Project
								// Specific".
								propertyData.Attributes.Add(new CategoryAttribute("Project Specific"));
							}
						}
						propertyData.PropertyInfo = info;
						propertyData.IsNativeProperty = isNative;
						// Dictionary.Add throws if a property of the same name has already been
						// added to this descriptor.
						descriptor.PropertyDataLookUp.Add(info.Name, propertyData);
					}
				}
			}
		}

		#endregion

		#region Member Variables

		/// <summary>
		/// Holds the most recently set packed strings. Nothing clears them, so they are reapplied
		/// on every SetSourceObject call.
		/// </summary>
		private string[] m_extendedProperties;

		/// <summary>
		/// Each extender has its own dictionary, and it is never replaced.
		/// </summary>
		private readonly Dictionary<string, object> m_dynamicProperties =
			new Dictionary<string, object>();

		/// <summary>
		/// Shared by every extender in the process and keyed by Type.Name.
		/// </summary>
		private static readonly Dictionary<string, ClassExtenderDescriptor> s_typeDescriptors =
			new Dictionary<string, ClassExtenderDescriptor>();

		#endregion
	}
}
