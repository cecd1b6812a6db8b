/*
 * Marks a property with the caption CreateProperties shows in place of the property name. The
 * caption is fixed when the attribute is constructed.
 */
using System;
using System.Drawing.Design;

namespace CYLETOR.Ants.App.Model.CustomProperty
{
    public class CustomDispalyPropertyAttribute : Attribute
    {
        private string displayName;

        public string PropertyDisplayName
        {
            get
            {
                return displayName;
            }
        }

        public CustomDispalyPropertyAttribute(string displayName)
        {
            this.displayName = displayName;
        }
    }
}
