/*
 * Shows one CustomProperty to a property editor: its display name, category, description, type
 * and read-only state, with its value read from and written to the source object.
 */
using System;
using System.ComponentModel;

namespace CYLETOR.Ants.App.Model.CustomProperty
{
    /// <summary>
    /// An adapter that presents a CustomProperty as a PropertyDescriptor. The descriptor's name is
    /// the entry's display Name.
    /// </summary>
    public class CustomPropertyDescriptor : PropertyDescriptor
    {
        private readonly CustomProperty property;

        public CustomPropertyDescriptor(CustomProperty property, Attribute[] attributes)
            : base(property.Name, attributes)
        {
            this.property = property;
        }

        public override string Category
        {
            get { return property.Category; }
        }

        public override string Description
        {
            get { return property.Description; }
        }

        public override Type ComponentType
        {
            get { return property.ObjectType; }
        }

        public override Type PropertyType
        {
            get { return property.ValueType; }
        }

        public override bool IsReadOnly
        {
            get { return property.IsReadOnly; }
        }

        public override object GetValue(object component)
        {
            // The component argument is ignored here, so the value always comes from the wrapped
            // CustomProperty and therefore from its ObjectSource.
            return property.Value;
        }

        public override void SetValue(object component, object value)
        {
            property.Value = value;
            // Change notification goes to handlers registered on this descriptor, and only after
            // the write has gone through.
            OnValueChanged(component, EventArgs.Empty);
        }

        public override bool CanResetValue(object component)
        {
            // Reset is offered only when the entry is editable and has a default. A null
            // DefaultValue means there is no reset.
            return !property.IsReadOnly && property.DefaultValue != null;
        }

        public override void ResetValue(object component)
        {
            SetValue(component, property.DefaultValue);
        }

        public override bool ShouldSerializeValue(object component)
        {
            // A value equal to DefaultValue is not serialized. The comparison uses object.Equals,
            // so a boxed 5 equals a default of 5.
            return !Equals(property.Value, property.DefaultValue);
        }
    }
}
