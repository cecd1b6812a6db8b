/*
 * Turns the public properties of any object into a list of CustomProperty entries and shows that
 * list to a property editor through ICustomTypeDescriptor. CreateProperties is the only way to
 * build one. It reflects over the instance, reads the component-model attributes on each property,
 * and stores one entry for each browsable property. When an editor asks for properties with
 * attributes, GetProperties(Attribute[]) turns each entry into a CustomPropertyDescriptor. The
 * other descriptor members fall back to the default reflection view of the collection itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Drawing.Design;
using System.Reflection;

namespace CYLETOR.Ants.App.Model.CustomProperty
{
    public class CustomPropertyCollection<InnerObjectType> : List<CustomProperty>, ICustomTypeDescriptor
    {
        public InnerObjectType InnerObject
        {
            get; private set;
        }

        /// <summary>
        /// Private, so a collection comes only from CreateProperties and always holds the object it
        /// was built from.
        /// </summary>
        private CustomPropertyCollection(InnerObjectType innerObject)
        {
            InnerObject = innerObject;
        }

        public static CustomPropertyCollection<InnerObjectType> CreateProperties(InnerObjectType instance)
        {
            CustomPropertyCollection<InnerObjectType> collection = new CustomPropertyCollection<InnerObjectType>(instance);
            // Uses the runtime type, so properties declared on a class derived from
            // InnerObjectType are included. A null instance throws NullReferenceException here.
            Type instanceType = instance.GetType();
            PropertyInfo[] properties = instanceType.GetProperties();

            //依次处理每个属性
            foreach (PropertyInfo property in properties)
            {
                //获取特性声明状态
                CustomDispalyPropertyAttribute attrDisplay = (CustomDispalyPropertyAttribute)Attribute.GetCustomAttribute(property, typeof(CustomDispalyPropertyAttribute));
                CategoryAttribute attrCategory = (CategoryAttribute)Attribute.GetCustomAttribute(property, typeof(CategoryAttribute));
                DefaultValueAttribute attrDefaultValue = (DefaultValueAttribute)Attribute.GetCustomAttribute(property, typeof(DefaultValueAttribute));
                ReadOnlyAttribute attrReadOnly = (ReadOnlyAttribute)Attribute.GetCustomAttribute(property, typeof(ReadOnlyAttribute));
                // A property without BrowsableAttribute counts as browsable. One marked
                // Browsable(false) gets no entry at all.
                BrowsableAttribute attrBrowsable = (BrowsableAttribute)Attribute.GetCustomAttribute(property, typeof(BrowsableAttribute));
                DescriptionAttribute attrDescription = (DescriptionAttribute)Attribute.GetCustomAttribute(property, typeof(DescriptionAttribute));
                EditorAttribute attrEditor = (EditorAttribute)Attribute.GetCustomAttribute(property, typeof(EditorAttribute));

                //构造可浏览属性，默认为True
                bool isBrowsable = attrBrowsable == null || attrBrowsable.Browsable;

                //构造自定义属性名称，默认为属性名称
                string name = property.Name;

                //当属性为可浏览状态
                if (isBrowsable)
                {
                    //定义了显示名称
                    if (attrDisplay != null)
                    {
                        name = attrDisplay.PropertyDisplayName;
                    }

                    //添加自定义属性到集合中
                    CustomProperty customProperty = new CustomProperty(name, new string[] { property.Name }, instanceType, attrDefaultValue == null ? null : attrDefaultValue.Value, property.GetValue(instance, null), attrReadOnly == null ? false : attrReadOnly.IsReadOnly, attrBrowsable == null ? true : attrBrowsable.Browsable, attrCategory == null ? String.Empty : attrCategory.Category, attrDescription == null ? String.Empty : attrDescription.Description, instance, attrEditor == null ? null : Type.GetType(attrEditor.EditorTypeName));
                    collection.Add(customProperty);
                }
            }
            return collection;
        }


        #region ICustomTypeDescriptor 成员

        /// <summary>
        /// Passing true bypasses this class's own descriptor members, so these calls report what
        /// plain reflection sees on the collection and do not recurse back into it.
        /// </summary>
        public AttributeCollection GetAttributes()
        {
            return TypeDescriptor.GetAttributes(this, true);
        }

        public string GetClassName()
        {
            return TypeDescriptor.GetClassName(this, true);
        }

        public string GetComponentName()
        {
            return TypeDescriptor.GetComponentName(this, true);
        }

        public TypeConverter GetConverter()
        {
            return TypeDescriptor.GetConverter(this, true);
        }

        public EventDescriptor GetDefaultEvent()
        {
            return TypeDescriptor.GetDefaultEvent(this, true);
        }

        public PropertyDescriptor GetDefaultProperty()
        {
            return TypeDescriptor.GetDefaultProperty(this, true);
        }

        public object GetEditor(Type editorBaseType)
        {
            return TypeDescriptor.GetEditor(this, editorBaseType, true);
        }

        public EventDescriptorCollection GetEvents(Attribute[] attributes)
        {
            return TypeDescriptor.GetEvents(this, attributes, true);
        }

        public EventDescriptorCollection GetEvents()
        {
            return TypeDescriptor.GetEvents(this, true);
        }

        /// <summary>
        /// Builds a new descriptor set on every call, one for each entry in list order. Every entry
        /// is included, whatever attributes are passed in.
        /// </summary>
        public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            PropertyDescriptorCollection properties = new PropertyDescriptorCollection(null);
            List<Attribute> attrs;
            foreach (CustomProperty prop in this)
            {
                attrs = new List<Attribute>();
                // Only settings that differ from the editor's defaults become attributes, because
                // browsable and writable need none.
                if (!prop.IsBrowsable)
                {
                    attrs.Add(new BrowsableAttribute(prop.IsBrowsable));
                }
                if (prop.IsReadOnly)
                {
                    attrs.Add(new ReadOnlyAttribute(prop.IsReadOnly));
                }
                // The editor is registered under the UITypeEditor base, which is the base the
                // property grid asks for when it opens a drop-down or dialog editor.
                if (prop.EditorType != null)
                {
                    //添加编辑类型
                    attrs.Add(new EditorAttribute(prop.EditorType, typeof(UITypeEditor)));
                }
                properties.Add(new CustomPropertyDescriptor(prop, attrs.ToArray()));
            }
            return properties;
        }

        /// <summary>
        /// Without attributes the call uses reflection on the collection, so it returns the
        /// collection's own members, such as InnerObject and Count, rather than the entries.
        /// </summary>
        public PropertyDescriptorCollection GetProperties()
        {
            return TypeDescriptor.GetProperties(this, true);
        }

        /// <summary>
        /// The collection itself is reported as the owner of every descriptor it produced.
        /// </summary>
        public object GetPropertyOwner(PropertyDescriptor pd)
        {
            return this;
        }

        #endregion
    }
}
