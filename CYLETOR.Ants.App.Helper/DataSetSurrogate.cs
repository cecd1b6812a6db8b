/*
 * Carries a DataSet as two strings, its XML schema and its rows written as XML without the schema,
 * so the object can be serialized as a plain [Serializable] type. The constructor captures both
 * strings, and ConvertToDataSet builds a new DataSet by reading the schema first and then the
 * data.
 */
using System;
using System.Data;
using System.IO;

namespace CYLETOR.Ants.App.Helper
{
    /// <summary>
    /// DataSet的可序列化替身：保存DataSet的XML及其架构，用于二进制传输
    /// </summary>
    [Serializable]
    public class DataSetSurrogate
    {
        private readonly string schema;
        private readonly string data;

        public DataSetSurrogate(DataSet ds)
        {
            using (var schemaWriter = new StringWriter())
            using (var dataWriter = new StringWriter())
            {
                ds.WriteXmlSchema(schemaWriter);
                ds.WriteXml(dataWriter, XmlWriteMode.IgnoreSchema);
                schema = schemaWriter.ToString();
                data = dataWriter.ToString();
            }
        }

        /// <summary>
        /// 还原为DataSet
        /// </summary>
        /// <returns></returns>
        public DataSet ConvertToDataSet()
        {
            var ds = new DataSet();
            using (var schemaReader = new StringReader(schema))
            using (var dataReader = new StringReader(data))
            {
                // The schema has to be read before the data, because with IgnoreSchema ReadXml
                // fills only the tables and columns that are already defined.
                ds.ReadXmlSchema(schemaReader);
                ds.ReadXml(dataReader, XmlReadMode.IgnoreSchema);
            }
            return ds;
        }
    }
}
