using System;
using System.IO;
using System.IO.Compression;
using System.Text;


namespace CYLETOR.Ants.App.Helper 
{
    /// <summary>
    /// 压缩解压、帮助类
    /// </summary>
    public abstract class CompressHelper 
    {
        #region compress 压缩

        /// <summary>
        /// 压缩文件
        /// </summary>
        /// <param name="dataToCompress"></param>
        /// <returns></returns>
        public static byte[] CompressToBytes(byte[] dataToCompress) 
        {
            MemoryStream ms = new MemoryStream();
            GZipStream gzip = new GZipStream(ms, CompressionMode.Compress, false);
            gzip.Write(dataToCompress, 0, dataToCompress.Length);
            gzip.Close();

            return ms.ToArray();
        }

        /// <summary>
        /// 压缩文件
        /// </summary>
        /// <param name="dataToCompress"> 基于 Unicode 字符集的字符串 </param>
        /// <returns></returns>
        public static byte[] CompressToBytes(string dataToCompress) 
        {
            byte[] unicodeBytes = Encoding.Unicode.GetBytes(dataToCompress);
            return CompressToBytes(unicodeBytes);
        }

        /// <summary>
        /// 压缩文件
        /// </summary>
        /// <param name="dataToCompress"> 基于 Unicode 字符集的字符数组 </param>
        /// <returns></returns>
        public static string CompressToString(byte[] dataToCompress) 
        {
            byte[] compressedBytes = CompressToBytes(dataToCompress);
            return Convert.ToBase64String(compressedBytes);
        }

        /// <summary>
        /// 压缩文件
        /// </summary>
        /// <param name="dataToCompress"> 基于 Unicode 字符集的字符串 </param>
        /// <returns></returns>
        public static string CompressToString(string dataToCompress) 
        {
            byte[] compressedBytes = CompressToBytes(dataToCompress);
            return Convert.ToBase64String(compressedBytes);
        }
        #endregion

        #region decompress 解压

        /// <summary>
        /// 解压文件
        /// </summary>
        /// <param name="dataToDecompress"></param>
        /// <returns></returns>
        public static byte[] DecompressToBytes(byte[] dataToDecompress) 
        {
            MemoryStream ms = null;
            MemoryStream outMS = null;
            GZipStream gzip = null;

            try 
            {
                ms = new MemoryStream(dataToDecompress);
                outMS = new MemoryStream();
                gzip = new GZipStream(ms, CompressionMode.Decompress);

                byte[] block = new byte[4096];
                int bytesRead;

                while ((bytesRead = gzip.Read(block, 0, block.Length)) != 0) 
                {
                    outMS.Write(block, 0, bytesRead);
                }

                return outMS.ToArray();
            }
            finally 
            {
                if (gzip != null) gzip.Dispose();
            }
        }

        /// <summary>
        /// 解压文件
        /// </summary>
        /// <param name="dataToDecompress"> 压缩后的 Base64 字符串 </param>
        /// <returns>基于 Unicode 字符集的字符数组</returns>
        public static byte[] DecompressToBytes(string dataToDecompress) 
        {
            byte[] compressedBytes = Convert.FromBase64String(dataToDecompress);
            return DecompressToBytes(compressedBytes);
        }

        /// <summary>
        /// 解压文件
        /// </summary>
        /// <param name="dataToDecompress"> 压缩后的文件 </param>
        /// <returns></returns>
        public static string DecompressToString(byte[] dataToDecompress) 
        {
            byte[] outputBytes = DecompressToBytes(dataToDecompress);
            return Encoding.Unicode.GetString(outputBytes);
        }

        /// <summary>
        /// 解压文件
        /// </summary>
        /// <param name="dataToDecompress"> 压缩后的 Base64 字符串 </param>
        /// <returns></returns>
        public static string DecompressToString(string dataToDecompress) 
        {
            byte[] outputBytes = DecompressToBytes(dataToDecompress);
            return Encoding.Unicode.GetString(outputBytes);
        }
        #endregion

    }

}
