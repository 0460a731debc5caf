/*
 * Attaches a display name, a description and a mapping type to a class or a property, and derived
 * classes inherit it. The report designer property class tags each of its properties with a
 * display name and an empty description.
 */
using System;

/// <summary>
/// Torradex.Winform.Contorls.Reporter
/// </summary>
namespace Torradex.Winform.Contorls.Reporter
{
    /// <summary>
    /// Summary description for EnumMappingAttribute.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property, Inherited = true)]
    public class EnumMappingAttribute : Attribute
    {
        /// <summary>
        /// Stays null unless a usage sets DisplayName, so readers must handle null.
        /// </summary>
        private string mDisplayName = null;
        private string mDescription = null;
        /// <summary>
        /// Defaults to null, since the property-class usages set only DisplayName and Description.
        /// </summary>
        private Type mMappingType;

        public string DisplayName
        {
            get { return mDisplayName; }
            set { mDisplayName = value; }
        }

        public string Description
        {
            get { return mDescription; }
            set { mDescription = value; }
        }

        public Type MappingType
        {
            get { return this.mMappingType; }
            set { this.mMappingType = value; }
        }
    }
}
