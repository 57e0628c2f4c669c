/*
 * These attribute classes have no members that carry meaning, and only their presence on a
 * property counts. ClassExtender.ParseType adds NativePropertyAttribute itself, while the rest are
 * placed on properties in the model classes, such as CheckBoxFeel with CheckBoxLook on IsTempText
 * and Not.
 */
using System;

namespace EvriNor
{
    /// <summary>
    /// Used on a custom property to mark it as being native.
    /// </summary>
    [Serializable]
    public class NativePropertyAttribute : Attribute
    {
        /// <summary>
        /// ParseType adds one of these to every browsable property of the native type. It then
        /// reaches the grid through DynamicPropertyDescriptor's attributes.
        /// </summary>
        public NativePropertyAttribute() { }
    }

    /// <summary>
    /// Causes the property grid to use a combo box. Only works when the property is a custom property.
    /// </summary>
    public class NodeSelectBaseAttribute : Attribute
    {
        /// <summary>
        /// This is a marker only, without a constructor argument or any state.
        /// </summary>
        public NodeSelectBaseAttribute() { }
    }

    /// <summary>
    /// Causes the property grid to use a combo box. Only works when the property is a custom property.
    /// </summary>
    public class ObjectGuidSelectBaseAttribute : Attribute
    {
        public ObjectGuidSelectBaseAttribute() { }
    }

    /// <summary>
    /// Causes the property grid to use a combo box. Only works when the property is a custom property.
    /// </summary>
    public class GlobalVariableSelectBaseAttribute : Attribute
    {
        public GlobalVariableSelectBaseAttribute() { }
    }

    /// <summary>
    /// Causes the property grid to use a combo box. Only works when the property is a custom property.
    /// </summary>
    public class ConversationSelectBaseAttribute : Attribute
    {
        public ConversationSelectBaseAttribute() { }
    }

    /// <summary>
    /// Causes the property grid to use a combo box. Only works when the property is a custom property.
    /// </summary>
    public class QuestSelectBaseAttribute : Attribute
    {
        public QuestSelectBaseAttribute() { }
    }

    /// <summary>
    /// Marks a property as holding a quest type.
    /// </summary>
    public class QuestTypeAttribute : Attribute
    {
        public QuestTypeAttribute() { }
    }

    /// <summary>
    /// Used to sort the property grid properties.
    /// </summary>
    public class SortedPropertyAttribute : Attribute
    {
        public SortedPropertyAttribute(int sortIndex)
        {
        }
    }

    /// <summary>
    /// Used to draw the value portion of the propertygrid control with check boxes.
    /// </summary>
    public class CheckBoxFeelAttribute : Attribute
    {
        /// <summary>
        /// Appears together with CheckBoxLook on bool properties such as IsTempText and
        /// ConditionalCall.Not.
        /// </summary>
        public CheckBoxFeelAttribute()
        {
        }
    }

    /// <summary>
    /// Used to draw the check box in a container drawer.
    /// </summary>
    public class CheckBoxLookAttribute : Attribute
    {
        public CheckBoxLookAttribute()
        {
        }
    }
}
