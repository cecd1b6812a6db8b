/*
 * Converts loosely typed values such as database cells, enums and strings into target types,
 * falling back to defaults instead of throwing. It also holds small helpers for collection
 * emptiness, DataSet byte serialization, dotted IP text and epoch seconds. Both Convert<T>
 * overloads pass non-enum input to StringToObject, which parses the value's text with the type's
 * TypeDescriptor converter. String2IPs splits its input and hands each piece to String2IP, which
 * reports bad input through DebugHelper.Write and returns null. DateTimeToInt and GetGMTDateTime
 * use the same local-time epoch, so each inverts the other to the second.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Net;
using System.Runtime.Serialization.Formatters.Binary;
using System.ComponentModel;

namespace CYLETOR.Ants.App.Helper {
    /// <summary>
    /// 数据类型，偏于特殊数据类型，及特殊概念
    /// </summary>
    public static class DataTypeHelper {
        /// <summary>
        /// 判断List对象是否空或者为空的集合，检查集合对象时使用。
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="list"></param>
        /// <returns></returns>
        public static bool IsListNullOrEmpty<T>(IList<T> list) {
            if (list == null) return true;
            return list.Count == 0;
        }

        /// <summary>
        /// 判断List对象是否空或者为空的集合，检查集合对象时使用。
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="list"></param>
        /// <returns></returns>
        public static bool IsListNullOrEmpty<T1, T2>(IDictionary<T1, T2> list) {
            if (list == null) return true;
            return list.Count == 0;
        }

        /// <summary>
        /// 判断List对象是否空或者为空的集合，检查集合对象时使用。
        /// </summary>
        /// <typeparam name="TKey"></typeparam>
        /// <typeparam name="TValue"></typeparam>
        /// <param name="list"></param>
        /// <returns></returns>
        public static bool IsDictionaryNullOrEmpty<TKey, TValue>(IDictionary<TKey, TValue> list) {
            if (list == null) return true;
            return list.Count == 0;
        }

        /// <summary>
        /// Convert Object to DataType
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="t"></param>
        /// <returns></returns>
        public static T Convert<T>(object t) {
            // Null and DBNull both map to default(T), so a database NULL read with Convert<int>
            // gives 0 and read with Convert<string> gives null.
            if (t == null || System.Convert.IsDBNull(t)) {
                return default(T);
            }

            Type type = typeof(T);

            // Enum to enum goes by name: the source member's name is parsed in the target enum, so
            // a name missing there makes Enum.Parse throw out of this method, because this step is
            // outside any catch.
            if (t is Enum && type.IsEnum) {
                return (T)Enum.Parse(type, t.ToString());
            }

            // An enum sent to any type other than string is passed as its numeric text, e.g. a
            // member with value 3 becomes "3" and Convert<int> yields 3. Sent to string it keeps
            // its name. Parse failures give default(T).
            return StringToObject<T>(t is Enum && type != typeof(string) ? ((Enum)t).ToString("D") : t.ToString(), default(T));
        }

        /// <summary>
        /// Convert Object to DataType
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="value"></param>
        /// <param name="defaultValue"></param>
        /// <returns></returns>
        public static T Convert<T>(object value, T defaultValue) {
            // Same path as the overload above, except that null, DBNull and parse failures return
            // the caller's defaultValue.
            if (value == null || System.Convert.IsDBNull(value)) {
                return defaultValue;
            }

            Type type = typeof(T);

            if (value is Enum && type.IsEnum) {
                return (T)Enum.Parse(type, value.ToString());
            }

            return StringToObject<T>(value is Enum && type != typeof(string) ? ((Enum)value).ToString("D") : value.ToString(), defaultValue);
        }

        #region 序列化方法 DataSetSurrogate
        /// <summary>
        /// DataTable对象序列化为字节数组
        /// </summary>
        /// <param name="ds"></param>
        /// <returns></returns>
        public static byte[] Convert(DataSet ds) {
            // The DataSet is wrapped in DataSetSurrogate before BinaryFormatter runs, and the
            // bytes are meant to be read back by Convert(byte[]) below.
            DataSetSurrogate dataSur = new DataSetSurrogate(ds);
            BinaryFormatter binFormatter = new BinaryFormatter();
            MemoryStream memStream = new MemoryStream();
            binFormatter.Serialize(memStream, dataSur);

            return memStream.ToArray();
        }

        /// <summary>
        /// 字节数组反序列化为DataTable对象
        /// </summary>
        /// <param name="bytes"></param>
        /// <returns></returns>
        public static DataSet Convert(byte[] bytes) {
            BinaryFormatter binFormatter = new BinaryFormatter();
            // If the bytes hold some other type, the as-cast gives null and the next call throws.
            // Malformed bytes throw from Deserialize.
            DataSetSurrogate dataSur = binFormatter.Deserialize(new MemoryStream(bytes)) as DataSetSurrogate;
            return dataSur.ConvertToDataSet();
        }
        #endregion


        /// <summary>
        /// String to Real Object
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="convertObject"></param>
        /// <param name="defaultValue"></param>
        /// <returns></returns>
        private static T StringToObject<T>(string convertObject, T defaultValue) {
            try {
                // default(T) is non-null only for value types, so this branch can run for bool but
                // not for bool? or any reference type.
                var objType = default(T);
                if (objType != null) {
                    Type type = objType.GetType();
                    if (type == typeof(bool)) {
                        int i = 0;
                        // Integer text becomes a bool by sign: "1" and "5" give true, "0" and "-1"
                        // give false. Text such as "True" falls through to the converter.
                        if (int.TryParse(convertObject, out i)) {
                            return (T)(object)(i > 0);
                        }
                    }
                }

                // 使用TypeDescriptor来实现数据类型转换
                var converter = TypeDescriptor.GetConverter(typeof(T));

                // Parsing uses the current culture, so whether "1.5" reads as a double depends on
                // the thread's decimal separator. Any exception, including one for a type with no
                // usable converter, returns defaultValue.
                var converValue = converter.ConvertFromString(null, CultureInfo.CurrentCulture, convertObject);

                if (converValue == null) {
                    return defaultValue;
                }
                return (T)converValue;
            } catch {
                return defaultValue;
            }

        }

        #region IPAddress
        /// <summary>
        /// 将IP 转成 字符串表示
        /// </summary>
        /// <param name="IPs"></param>
        /// <returns></returns>
        public static string[] IPAddressToString(IPAddress[] IPs) {
            // Null entries are skipped, so the result can be shorter than the input. A null array
            // throws in the loop, and the catch logs it and returns an empty array.
            try {
                List<string> ipsString = new List<string>();

                foreach (IPAddress ip in IPs) {
                    if (ip != null) {
                        ipsString.Add(ip.ToString());
                    }
                }

                return ipsString.ToArray();
            } catch (Exception ex) {
                DebugHelper.Write(ex);
                return new string[] { };
            }
        }

        /// <summary>
        /// 自动解析
        /// </summary>
        /// <param name="ipsString"></param>
        /// <returns></returns>
        public static IPAddress[] String2IPs(string ipsString, char IP_SPLITTER_CHAR) {
            if (string.IsNullOrEmpty(ipsString)) {
                return new IPAddress[0];
            }

            var ips = ipsString.Split(IP_SPLITTER_CHAR);
            IPAddress[] iplist = new IPAddress[ips.Length];

            for (int i = 0; i < ips.Length; i++) {
                iplist[i] = String2IP(ips[i]);
            }

            return iplist;
        }

        /// <summary>
        /// 字符串转化为IP地址
        /// </summary>
        /// <param name="ipString"></param>
        /// <returns></returns>
        public static IPAddress String2IP(string ipString) {
            try {
                byte[] ipBuffer = null;

                string[] ipParts = null;
                if (!string.IsNullOrEmpty(ipString)) {
                    ipParts = ipString.Split('.');
                }
                if (IsListNullOrEmpty(ipParts)) {
                    return null;
                }
                ipBuffer = new byte[ipParts.Length];
                for (int i = 0; i < ipParts.Length; i++) {
                    // A part above 255, a sign or non-digits make byte.Parse throw. Colon-style
                    // IPv6 text and host names fail here as well.
                    ipBuffer[i] = byte.Parse(ipParts[i]);
                }

                // IPAddress accepts only 4 or 16 bytes, so "10.0.0" (3 bytes) throws here. Every
                // failure ends in the catch, which logs the text and returns null.
                return new IPAddress(ipBuffer);
            } catch {
                DebugHelper.Write("IP地址不标准，无法解析:{0}", ipString);
                return null;
            }
        }
        #endregion

        #region 日期转换 DateTime <=> Int; DateTime <=> GMT
        /// <summary>
        /// Convert DateTime Value in Seconds
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public static double DateTimeToInt(DateTime dt) {
            try {
                // The round trip through a formatted string drops milliseconds, so the result is
                // whole seconds.
                dt = System.Convert.ToDateTime(dt.ToString("yyyy/MM/dd HH:mm:ss"));

                // The epoch is 1970-01-01 UTC shifted to local time, so a local dt gives Unix
                // seconds: in UTC+8 the epoch reads 08:00, and 08:00:10 gives 10. Any exception
                // gives 0.
                DateTime epoch = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));

                return (dt - epoch).TotalSeconds;
            } catch (Exception) {
                return 0;
            }
        }

        /// <summary>
        /// Convert double to DateTime
        /// </summary>
        /// <param name="Value"></param>
        /// <returns></returns>
        public static DateTime GetGMTDateTime(double Value) {
            try {
                // Inverse of DateTimeToInt: 10 in UTC+8 gives 1970-01-01 08:00:10 local. Seconds
                // beyond the DateTime range make AddSeconds throw, and 2099-01-01 is returned
                // instead.
                return TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1)).AddSeconds(Value);
            } catch (Exception) {
                return System.Convert.ToDateTime("2099-01-01");
            }
        }
        #endregion
    }
}
