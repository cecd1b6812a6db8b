/*
 * Encrypts and decrypts text with DES and exchanges the ciphertext as uppercase hex. Both
 * directions derive the key the same way: FormsAuthentication produces the MD5 hex digest of the
 * key string, and its first eight characters, as ASCII bytes, serve as both Key and IV. The
 * one-argument overloads share a fixed built-in key, so text they encrypt decrypts only with that
 * same key.
 */
using System.Security.Cryptography;
using System.Text;
using System.IO;
using System.Web.Configuration;
using System.Web.Security;

namespace CYLETOR.Ants.App.Helper
{
    /// <summary>
    /// 字符串帮助类
    /// </summary>
    public class StringHelper
    {
        public static string Encrypt(string text)
        {
            return Encrypt(text, "ENCRYPTION_KEY_PLACEHOLDER");
        }
        public static string Encrypt(string text, string key)
        {
            DESCryptoServiceProvider des = new DESCryptoServiceProvider();    //实例化加/解密类对象 
            // Encoding.Default is the machine's ANSI code page, so both ends need the same code
            // page for non-ASCII text to survive. DES pads to whole 8-byte blocks: 5 input bytes
            // give 8 cipher bytes, which is 16 hex characters.
            byte[] inputByteArray = Encoding.Default.GetBytes(text);
            des.Key = Encoding.ASCII.GetBytes(FormsAuthentication.HashPasswordForStoringInConfigFile(key, FormsAuthPasswordFormat.MD5.ToString()).Substring(0, 8));
            des.IV = Encoding.ASCII.GetBytes(FormsAuthentication.HashPasswordForStoringInConfigFile(key, FormsAuthPasswordFormat.MD5.ToString()).Substring(0, 8));

            MemoryStream ms = new MemoryStream();
            CryptoStream cs = new CryptoStream(ms, des.CreateEncryptor(), CryptoStreamMode.Write);
            cs.Write(inputByteArray, 0, inputByteArray.Length);
            cs.FlushFinalBlock();

            StringBuilder ret = new StringBuilder();
            foreach (byte b in ms.ToArray())
            {
                ret.AppendFormat("{0:X2}", b);
            }
            return ret.ToString();
        }

        public static string Decrypt(string text)
        {
            return Decrypt(text, "ENCRYPTION_KEY_PLACEHOLDER");
        }
        public static string Decrypt(string text, string key)
        {
            DESCryptoServiceProvider des = new DESCryptoServiceProvider();    //实例化加/解密类对象 
            int len;
            // Two hex characters make one byte. An odd trailing character is ignored, and non-hex
            // text throws in Convert.ToInt32.
            len = text.Length / 2;
            byte[] inputByteArray = new byte[len];
            int x, i;
            for (x = 0; x < len; x++)
            {
                i = System.Convert.ToInt32(text.Substring(x * 2, 2), 16);
                inputByteArray[x] = (byte)i;
            }
            //建立加密对象的密钥和偏移量，以便与加解密使用相同密钥和偏移量 
            des.Key = Encoding.ASCII.GetBytes(FormsAuthentication.HashPasswordForStoringInConfigFile(key, FormsAuthPasswordFormat.MD5.ToString()).Substring(0, 8));

            des.IV = Encoding.ASCII.GetBytes(FormsAuthentication.HashPasswordForStoringInConfigFile(key, FormsAuthPasswordFormat.MD5.ToString()).Substring(0, 8));
            MemoryStream ms = new MemoryStream();    //实例化内存流对象 
            CryptoStream cs = new CryptoStream(ms, des.CreateDecryptor(), CryptoStreamMode.Write);  //使用内存流实例化加/解密流对象 
            cs.Write(inputByteArray, 0, inputByteArray.Length); //向加/解密流对象中写入数据 

            // A different key or altered hex usually fails here with a CryptographicException on
            // padding.
            cs.FlushFinalBlock();
            return Encoding.Default.GetString(ms.ToArray());
        }
    }
}
