/*
 * An attribute that attaches one description string to an enum type or to an enum member, set once
 * by its constructor.
 */
using System;

namespace CYLETOR.Ants.App.Helper
{
    /// <summary>
    /// 枚举及其成员的描述
    /// </summary>
    [AttributeUsage(AttributeTargets.Enum | AttributeTargets.Field)]
    public class EnumDescriptionAttribute : Attribute
    {
        public EnumDescriptionAttribute(string description)
        {
            Description = description;
        }

        public string Description { get; private set; }
    }
}
