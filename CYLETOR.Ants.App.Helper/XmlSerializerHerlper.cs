/*
 * Turns objects into JSON or XML strings and back, with DataContractJsonSerializer,
 * DataContractSerializer and XmlSerializer, each used by a matching pair of methods. The JSON
 * writer also post-processes dates: GetDatetimeString rewrites each \/Date(ms)\/ token into local
 * "yyyy-MM-dd HH:mm:ss" text. Strings are built from, or decoded to, UTF-8 bytes in memory
 * streams.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Text.RegularExpressions;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Serialization;

namespace CYLETOR.Ants.App.Helper
{
    /// <summary>
    /// 序列化帮助类 
    /// </summary>
    public class XmlSerializerHerlper
    {
        #region JSon 序列化与反序列化

        /// <summary>
        /// 为了将/Date(1278741600000+0800)/转成yyyy-MM-dd HH:mm:ss格式；
        /// </summary>
        /// <param name="m"></param>
        /// <returns></returns>
        private static string GetDatetimeString(Match m)
        {
            string result = string.Empty;
            try
            {
                DateTime dt = new DateTime(1970, 1, 1);
                // The digits are milliseconds since 1970 UTC, and the offset group is ignored:
                // 1278741600000 is 2010-07-10 06:00 UTC, which becomes "2010-07-10 14:00:00" in
                // UTC+8.
                dt = dt.AddMilliseconds(long.Parse(m.Groups[1].Value));
                // The base DateTime has Unspecified kind, which ToLocalTime treats as UTC.
                dt = dt.ToLocalTime();
                result = dt.ToString("yyyy-MM-dd HH:mm:ss");
            }
            catch
            {
            }
            // Any failure, such as digits too large for long or a date outside the DateTime range,
            // gives an empty string, which then replaces the whole token.
            return result;
        }

        /// <summary>
        /// （数据类）序列化
        /// </summary>  
        /// <param name="obj"></param>
        /// <returns></returns>
        public static string ObjectToSerializer<T>(T obj)
        {
            DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(T));
            MemoryStream ms = new MemoryStream();
            serializer.WriteObject(ms, obj);
            string jsonString = Encoding.UTF8.GetString(ms.ToArray());

            // The serializer escapes slashes, so the pattern matches a literal backslash before
            // each slash. A leading minus, as in dates before 1970, fails \d+, so those tokens
            // stay unchanged.
            string p = @"\\/Date\((\d+)([+-]\d+)?\)\\/";
            MatchEvaluator matchEvaluator = new MatchEvaluator(GetDatetimeString);
            Regex reg = new Regex(p);
            // Only the token inside the quotes is replaced, so the date stays a JSON string.
            // DataContractJsonSerializer reads a DateTime member only in the \/Date()\/ form, not
            // this text.
            jsonString = reg.Replace(jsonString, matchEvaluator);

            return jsonString;
        }

        /// <summary>
        /// （数据类）反序列化
        /// </summary>  
        /// <param name="json"></param>
        /// <returns></returns>
        public static T SerializerToObject<T>(string json)
        {
            DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(T));
            // The JSON is turned into UTF-8 bytes for the serializer. Malformed JSON or a shape
            // that does not fit T throws from ReadObject.
            MemoryStream ms = new MemoryStream(Encoding.UTF8.GetBytes(json));
            T obj = (T)serializer.ReadObject(ms);
            ms.Close();

            return obj;
        }

        #endregion

        #region XML 序列化与反序列化

        /// <summary>
        /// （数据类）序列化
        /// ObjectToXmlSerializer
        /// </summary>  
        public static string ObjectToXmlSerializer<T>(T obj)
        {
            using (MemoryStream memoryStream = new MemoryStream())
            {
                DataContractSerializer serializer = new DataContractSerializer(typeof(T));
                serializer.WriteObject(memoryStream, obj);
                memoryStream.Position = 0;
               
                // ToArray copies the whole buffer regardless of Position, so the string is the
                // complete document.
                return Encoding.UTF8.GetString(memoryStream.ToArray());
                
            }
        }

        /// <summary>
        /// （数据类）反序列化
        /// XmlSerializerToObject<T>(string content)
        /// </summary> 
        /// <param name="content"></param>
        public static T XmlSerializerToObject<T>(string content)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(content);
            using (MemoryStream memoryStream = new MemoryStream(bytes))
            {
                DataContractSerializer serializer = new DataContractSerializer(typeof(T));

                // The content must be DataContractSerializer XML for T, such as the output of
                // ObjectToXmlSerializer.
                T obj = (T)serializer.ReadObject(memoryStream);
                return obj;

            }
        }

        /// <summary>
        /// 一对象信息生成XML字符串
        /// </summary>
        /// <param name="obj">对象</param> 
        /// <returns>xml内容</returns>
        public static string EnXmlSerializer<T>(T obj)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                XmlSerializer xml = new XmlSerializer(typeof(T));
                xml.Serialize(stream, obj);
                // Serialize leaves the position at the end, so without rewinding the reader would
                // return nothing.
                stream.Seek(0, SeekOrigin.Begin);

                using (StreamReader reader = new StreamReader(stream, Encoding.UTF8))
                {
                    return reader.ReadToEnd();
                }
            }

        }

        /// <summary>
        /// 将XML字符串转换为对象
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="xmlOfObject"></param>
        /// <returns></returns>
        public static T DeXmlSerializer<T>(string xmlOfObject)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                using (StreamWriter write = new StreamWriter(stream, Encoding.UTF8))
                {
                    write.Write(xmlOfObject);
                    // Flush moves the buffered text into the stream before rewinding. Without it
                    // the reader would see an empty or partial document.
                    write.Flush();
                    stream.Seek(0, SeekOrigin.Begin);
                    XmlSerializer ser = new XmlSerializer(typeof(T));
                    XmlReaderSettings settings = new XmlReaderSettings();
                    // A document with a DOCTYPE is rejected with an XmlException, and with no
                    // resolver no external resources are loaded.
                    settings.DtdProcessing = DtdProcessing.Prohibit;
                    settings.XmlResolver = null;
                    using (XmlReader reader = XmlReader.Create(stream, settings))
                    {
                        return (T)ser.Deserialize(reader);
                    }
                }
            }
        }
        #endregion
    }
}
