/*
 * Keeps a static table that maps enum values to display text, loaded from a type table and a value
 * table, and falls back to the value's own name when no text is known. Init must run before
 * Translate can return translated text; until then, or after a load that adds nothing, Translate
 * just calls ToString. The table is shared by all callers and is cleared and refilled on each
 * Init.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using CYLETOR.Ants.App.Helper;

namespace CYLETOR.Ants.App.Service.Model
{
    /// <summary>
    /// 枚举字段翻译器
    /// </summary>
    public class EnumTranslation
    {
        /// <summary>
        /// Keyed by boxed enum values; Enum equality compares the enum type as well as the number,
        /// so equal numbers from different enum types are separate keys.
        /// </summary>
        static Dictionary<Enum, string> TranslationBooks;

        internal static void Init(DataTable typeTable, DataTable valueTable)
        {
            if (TranslationBooks == null)
            {
                TranslationBooks = new Dictionary<Enum, string>();
            }

            // Cleared even when it already holds entries, so a repeated Init replaces the
            // translations rather than merging them.
            TranslationBooks.Clear();

            foreach (DataRow type in typeTable.Rows)
            {
                Guid enumTypeId = DataTypeHelper.Convert<Guid>(type["EnumTypeId"]);
                string assemblyName = DataTypeHelper.Convert<string>(type["TypeAssembly"]);
                string typeNamespace = DataTypeHelper.Convert<string>(type["TypeNamespace"]);
                string typeName = DataTypeHelper.Convert<string>(type["TypeName"]);

                
                // Builds a name of the form "Namespace.TypeName,Assembly". With throwOnError
                // false, an unresolvable type gives null and its row is skipped without logging;
                // the last false makes the lookup case-sensitive.
                Type t = Type.GetType(typeNamespace + "." + typeName + "," + assemblyName, false, false);

                if(t != null)
                {
                    // Selects the value rows whose EnumTypeId matches this type's id, written into
                    // the filter expression as a quoted string.
                    DataRow[] values = valueTable.Select("EnumTypeId='" + enumTypeId + "'");
                    foreach (var value in values)
                    {
                        string v = DataTypeHelper.Convert<string>(value["Value"]);
                        string chs = DataTypeHelper.Convert<string>(value["Chinese"]);

                        try
                        {
                            // Parsing ignores case and accepts member names or numbers; a value
                            // that fails to parse is logged and skipped, and the remaining rows
                            // still load.
                            Enum item = (Enum)Enum.Parse(t, v, true);

                            // The first translation stored for a value wins, and later rows that
                            // parse to the same value are ignored.
                            if(TranslationBooks.ContainsKey(item))
                            {
                                continue;
                            }
                            else
                            {
                                TranslationBooks.Add(item, chs);
                            }
                        }
                        catch (Exception ex)
                        {
                            DebugHelper.Write(ex);
                        }
                    }
                }
            }
        }

        

        /// <summary>
        /// 翻译
        /// </summary>
        /// <param name="enumValue"></param>
        /// <returns></returns>
        public static string Translate(Enum enumValue)
        {
            // When the helper reports the table missing or empty, the enum's own name is returned,
            // as it also is for any value without an entry.
            if (DataTypeHelper.IsDictionaryNullOrEmpty(EnumTranslation.TranslationBooks))
                return enumValue.ToString();

            if(EnumTranslation.TranslationBooks.ContainsKey(enumValue))
            {
                return EnumTranslation.TranslationBooks[enumValue];
            }
            else
            {
                return enumValue.ToString();
            }
        }

        public static string Translate(Type enumType, string enumValue)
        {
            try
            {
                // Parses case-sensitively, unlike Init. A string that does not parse is logged and
                // returned unchanged instead of a translation.
                Enum em = (Enum)Enum.Parse(enumType, enumValue);
                return Translate(em);
            }
            catch (Exception ex)
            {
                DebugHelper.Write(ex);
                return enumValue.ToString();
            }
        }
    }
}
