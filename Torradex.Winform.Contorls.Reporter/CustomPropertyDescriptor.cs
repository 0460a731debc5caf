/*
 * Builds a property list for a component in which mapped properties show a new display name and
 * description, while values are still read and written through the original descriptors.
 * GetCustomProperties finds the nested type of PropertyMapping whose EnumMappingAttribute names
 * the component's runtime type. It reads a display name and description from each of that type's
 * attributed properties, then wraps each matching component property in a
 * CustomPropertyDescriptor. The wrapper holds its own category, display name and description, set
 * after construction, and passes value, type, reset and serialization calls to the wrapped
 * descriptor.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Reflection;

namespace Torradex.Winform.Contorls.Reporter
{
    class CustomPropertyDescriptor : PropertyDescriptor
    {
        /// <summary>
        /// The inner descriptor that receives every value, type, reset and serialization call.
        /// </summary>
        private PropertyDescriptor _propertyDescriptor;
        private object _component;
        private string _category;
        private string _displayName;
        private string _description;
        public CustomPropertyDescriptor(object component, PropertyDescriptor propertyDescriptor)
            : base(propertyDescriptor)
        {
            // Starts from the inner descriptor's texts, so a property keeps its original labels
            // until a setter changes them.
            _category = base.Category;
            _displayName = base.DisplayName;
            _description = base.Description;
            _propertyDescriptor = propertyDescriptor;
            _component = component;
        }

        /// <summary>
        /// Unlike DisplayName and Description, this has no fallback, so SetCategory with null or an
        /// empty string shows exactly that.
        /// </summary>
        public override string Category
        {
            get
            {
                return _category;
            }
        }

        public override string DisplayName
        {
            get
            {
                // A null or empty override falls back to the base value, so SetDisplayName with an
                // empty string restores the original label.
                if (!string.IsNullOrEmpty(_displayName))
                    return _displayName;
                else
                    return base.DisplayName;
            }
        }

        public override string Description
        {
            get
            {
                // Uses the same null-or-empty fallback as DisplayName.
                if (!string.IsNullOrEmpty(_description))
                    return _description;
                else
                    return base.Description;
            }
        }

        public void SetDisplayName(string displayName)
        {
            _displayName = displayName;
        }

        public void SetCategory(string category)
        {
            _category = category;
        }

        public void SetDescription(string description)
        {
            _description = description;
        }

        public override bool CanResetValue(object component)
        {
            return _propertyDescriptor.CanResetValue(component);
        }

        public override Type ComponentType
        {
            get { return _propertyDescriptor.ComponentType; }
        }

        public override object GetValue(object component)
        {
            return _propertyDescriptor.GetValue(component);
        }

        public override bool IsReadOnly
        {
            get { return _propertyDescriptor.IsReadOnly; }
        }

        public override Type PropertyType
        {
            get { return _propertyDescriptor.PropertyType; }
        }

        public override void ResetValue(object component)
        {
            _propertyDescriptor.ResetValue(component);
        }

        public override void SetValue(object component, object value)
        {
            _propertyDescriptor.SetValue(component, value);
        }

        public override bool ShouldSerializeValue(object component)
        {
            return _propertyDescriptor.ShouldSerializeValue(component);
        }

        /// <summary>
        /// Returns the component's properties in their original order, with only the mapped ones
        /// replaced by wrappers.
        /// </summary>
        public static PropertyDescriptorCollection GetCustomProperties(object component, Attribute[] attributes)
        {
            Dictionary<string, string[]> dicProperties = new Dictionary<string, string[]>();

            Type propertyMappingType = typeof(PropertyMapping);
            Type[] propertyMappingTypes = propertyMappingType.GetNestedTypes();

            foreach (var nestedType in propertyMappingTypes)
            {
                object[] attrs = nestedType.GetCustomAttributes(typeof(EnumMappingAttribute), true);
                if (attrs != null && attrs.Length > 0)
                {
                    EnumMappingAttribute enumMappingAttribute = attrs[0] as EnumMappingAttribute;
                    if (enumMappingAttribute != null)
                    {
                        // Needs an exact type match, so a mapping declared for a base class does
                        // not apply to a derived component.
                        if (enumMappingAttribute.MappingType == component.GetType())
                        {
                            PropertyInfo[] propertyInfos = nestedType.GetProperties();
                            foreach (var propertyInfo in propertyInfos)
                            {
                                object[] propertyInfoAttrs = propertyInfo.GetCustomAttributes(typeof(EnumMappingAttribute), true);
                                if (propertyInfoAttrs != null && propertyInfoAttrs.Length > 0)
                                {
                                    EnumMappingAttribute propertyInfoEnumMappingAttribute = propertyInfoAttrs[0] as EnumMappingAttribute;
                                    if (propertyInfoEnumMappingAttribute != null)
                                    {
                                        string[] nameAndDescription = new string[]{
                                            propertyInfoEnumMappingAttribute.DisplayName,
                                            propertyInfoEnumMappingAttribute.Description};

                                        // Keys are the mapping property names without underscores.
                                        // Dictionary.Add throws ArgumentException if a name
                                        // repeats.
                                        dicProperties.Add(propertyInfo.Name, nameAndDescription);
                                    }
                                }
                            }

                            // Only the first nested type mapped to this component type is used.
                            break;
                        }
                    }
                }
            }

            // The attribute filter passes through unchanged, so filtered-out properties are never
            // wrapped.
            PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(component, attributes);
            PropertyDescriptor[] descriptors = new PropertyDescriptor[properties.Count];
            properties.CopyTo(descriptors, 0);

            for (int i = 0; i < descriptors.Length; i++)
            {
                PropertyDescriptor propDesc = descriptors[i];

                // Removes every underscore before lookup, so a property named Height_ matches a
                // mapping property named Height.
                string name = propDesc.Name.Replace("_", "");

                if (dicProperties.ContainsKey(name))
                {
                    CustomPropertyDescriptor descriptor = new CustomPropertyDescriptor(component, propDesc);

                    // Example: mapping display name "Row height" and property Height_ give "Row
                    // height(Height)". TrimEnd removes only trailing underscores, so Row_Height_
                    // shows as "(Row_Height)".
                    string displayName = string.Format("{0}({1})", dicProperties[name][0],propDesc.Name.TrimEnd('_'));

                    descriptor.SetDisplayName(displayName);
                    // The description is set as given. If it is null or empty, the original
                    // description is kept.
                    descriptor.SetDescription(dicProperties[name][1]);

                    descriptors[i] = descriptor;
                }
            }

            return new PropertyDescriptorCollection(descriptors);
        }
    }
}
