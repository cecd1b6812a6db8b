/*
 * Holds a value/text pair for one dropdown entry: the text is what ToString shows, while equality
 * and hashing go by the value alone, so two items with the same value but different text count as
 * equal.
 */
using System;
using CYLETOR.Ants.App.Model;

namespace CYLETOR.Ants.App.Model
{
    /// <summary>
    /// 对话框中的下拉项类
    /// </summary>
    public class ComboxItem
    {
        public string Value
        {
            get { return m_sValue; }
        }
        public string Text
        {
            get { return m_sText; }
        }
        private string m_sValue = string.Empty;
        private string m_sText = string.Empty;

        public ComboxItem(string value, string text)
        {
            m_sValue = value;
            m_sText = text;
        }

        public override string ToString()
        {
            return m_sText;
        }

        public override bool Equals(object obj)
        {
            // The runtime types must match exactly, so an instance of a derived class never equals
            // a base instance.
            if (obj != null && GetType().Equals(obj.GetType()))
            {
                ComboxItem item = (ComboxItem)obj;
                return this.m_sValue.Equals(item.Value);
            }
            else
                return false;
        }

        public override int GetHashCode()
        {
            return m_sValue.GetHashCode();
        }
    }
}
