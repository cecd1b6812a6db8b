/*
 * One entry of a CustomPropertyCollection: how a property of the source object is shown (display
 * name, category, description, read-only, browsable, editor) and where its value lives (the named
 * properties of the source object).
 */
using System;
using System.Reflection;

namespace CYLETOR.Ants.App.Model.CustomProperty
{
    /// <summary>
    /// One entry can stand for several properties of ObjectType at once. PropertyNames lists them,
    /// and all of them are read and written through this single entry.
    /// </summary>
    public class CustomProperty
    {
        /// <summary>
        /// The cached value is used on its own when ObjectSource is null. Otherwise it is refreshed
        /// from the source on every read.
        /// </summary>
        private object value;

        public CustomProperty(string name, string[] propertyNames, Type objectType, object defaultValue, object value,
            bool isReadOnly, bool isBrowsable, string category, string description, object objectSource, Type editorType)
        {
            Name = name;
            PropertyNames = propertyNames;
            ObjectType = objectType;
            DefaultValue = defaultValue;
            this.value = value;
            IsReadOnly = isReadOnly;
            IsBrowsable = isBrowsable;
            Category = category;
            Description = description;
            ObjectSource = objectSource;
            EditorType = editorType;
        }

        /// <summary>
        /// 显示名称
        /// </summary>
        public string Name { get; private set; }
        public string[] PropertyNames { get; private set; }
        public Type ObjectType { get; private set; }
        public object DefaultValue { get; private set; }
        public bool IsReadOnly { get; private set; }
        public bool IsBrowsable { get; private set; }
        public string Category { get; private set; }
        public string Description { get; private set; }
        public object ObjectSource { get; private set; }
        public Type EditorType { get; private set; }

        /// <summary>
        /// 属性的类型：源对象上第一个属性的类型
        /// </summary>
        public Type ValueType
        {
            // Looks up PropertyNames[0] on ObjectType each time it is read. If that name is not a
            // public property of ObjectType, GetProperty returns null and this line throws
            // NullReferenceException.
            get { return ObjectType.GetProperty(PropertyNames[0]).PropertyType; }
        }

        /// <summary>
        /// 读取时取源对象的第一个属性，写入时写到源对象的每个属性
        /// </summary>
        public object Value
        {
            get
            {
                if (ObjectSource != null)
                {
                    // The source object takes priority over the cache, so changes made to the
                    // source elsewhere show up here.
                    value = ObjectType.GetProperty(PropertyNames[0]).GetValue(ObjectSource, null);
                }
                return value;
            }
            set
            {
                // The cache is updated even when there is no source, so with ObjectSource null the
                // entry acts as a plain stored value.
                this.value = value;
                if (ObjectSource != null)
                {
                    foreach (string propertyName in PropertyNames)
                    {
                        // Every listed property receives the same value. For example,
                        // PropertyNames {"Width","Height"} set to 10 makes both 10, while reads
                        // return Width only.
                        ObjectType.GetProperty(propertyName).SetValue(ObjectSource, value, null);
                    }
                }
            }
        }
    }
}
