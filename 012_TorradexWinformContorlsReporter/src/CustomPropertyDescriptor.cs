using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Torradex.Winform.Contorls.Reporter
{
    /// <summary>
    /// Wraps another descriptor so the display name, description and category can be replaced while
    /// value access is delegated to the wrapped descriptor.
    /// </summary>
    class CustomPropertyDescriptor : PropertyDescriptor
    {
        private PropertyDescriptor _propertyDescriptor;
        private object _component;
        private string _category;
        private string _displayName;
        private string _description;

        public CustomPropertyDescriptor(object component, PropertyDescriptor propertyDescriptor)
            : base(propertyDescriptor)
        {
            // Copies the wrapped descriptor's metadata first, so unset overrides fall back to the
            // original values.
            _category = base.Category;
            _displayName = base.DisplayName;
            _description = base.Description;
            _propertyDescriptor = propertyDescriptor;
            _component = component;
        }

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
                // An empty or null override falls back to the base display name instead of showing
                // a blank label.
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
                if (!string.IsNullOrEmpty(_description))
                    return _description;
                else
                    return base.Description;
            }
        }

        public void SetDisplayName(string dispalyName)
        {
            _displayName = dispalyName;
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
            get
            {
                return _propertyDescriptor.ComponentType;
            }
        }

        public override object GetValue(object component)
        {
            return _propertyDescriptor.GetValue(component);
        }

        public override bool IsReadOnly
        {
            get
            {
                return _propertyDescriptor.IsReadOnly;
            }
        }

        public override Type PropertyType
        {
            get
            {
                return _propertyDescriptor.PropertyType;
            }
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

        public static PropertyDescriptorCollection GetCustomProperties(object obj, Attribute[] attributes)
        {
            Dictionary<string, string[]> dicMap = new Dictionary<string, string[]>();
            Type mp = typeof(PropertyMapping);
            Type[] mpTypes = mp.GetNestedTypes();
            for (int i = 0; i < mpTypes.Length; i++)
            {
                Type temp = mpTypes[i];
                object[] attrs = temp.GetCustomAttributes(typeof(EnumMappingAttribute), true);
                if (attrs != null && attrs.Length > 0)
                {
                    EnumMappingAttribute emp = attrs[0] as EnumMappingAttribute;
                    if (emp != null)
                    {
                        // Only a nested type whose attribute names exactly the runtime type of obj
                        // is used; a derived type does not match its base type's mapping.
                        if (emp.MappingType == obj.GetType())
                        {
                            System.Reflection.PropertyInfo[] pis = temp.GetProperties();
                            for (int j = 0; j < pis.Length; j++)
                            {
                                System.Reflection.PropertyInfo pi = pis[j];
                                object[] attrs1 = pi.GetCustomAttributes(typeof(EnumMappingAttribute), true);
                                if (attrs1 != null && attrs1.Length > 0)
                                {
                                    EnumMappingAttribute emp1 = attrs1[0] as EnumMappingAttribute;
                                    if (emp1 != null)
                                    {
                                        string[] s0 = { emp1.DisplayName, emp1.Description };
                                        // Add throws if two mapped properties share a name; within
                                        // one type property names are unique, so this only holds
                                        // while a single nested type is read.
                                        dicMap.Add(pi.Name, s0);
                                    }
                                }

                            }
                            // Stops at the first nested type mapped to this type, so any later
                            // mapping for the same type is ignored.
                            break;
                        }
                    }
                }

            }

            // Properties with no mapping entry are passed through unchanged, keeping their
            // original position in the collection.
            PropertyDescriptorCollection props = TypeDescriptor.GetProperties(obj, attributes);
            PropertyDescriptor[] allProps = new PropertyDescriptor[props.Count];
            props.CopyTo(allProps, 0);

            for (int i = 0; i < allProps.Length; i++)
            {
                PropertyDescriptor pd = allProps[i];
                // Mapping keys are matched without underscores, so a property named "Back_Color"
                // uses the entry for "BackColor"; the original name is still appended to the
                // display name.
                string name = pd.Name.Replace("_", "");
                if (dicMap.ContainsKey(name))
                {
                    CustomPropertyDescriptor cp = new CustomPropertyDescriptor(obj, pd);
                    // The mapped display name is prefixed to the real property name, e.g. "Color:
                    // " and "BackColor" give "Color: BackColor". A null mapped name yields just
                    // the property name.
                    cp.SetDisplayName(dicMap[name][0] + pd.Name);
                    cp.SetDescription(dicMap[name][1]);
                    allProps[i] = cp;
                }
            }
            return new PropertyDescriptorCollection(allProps);
        }
    }
}
