/*
 * Resolves paths against the application's base folder rather than the process's current working
 * directory.
 */
using System;
using System.IO;

namespace CYLETOR.Ants.App.Helper
{
    /// <summary>
    /// 文件帮助类
    /// </summary>
    public static class FileHelper
    {
        /// <summary>
        /// 取得完整路径：相对路径以程序所在目录为基准
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public static string GetFullPath(string path)
        {
            if (Path.IsPathRooted(path))
            {
                // A rooted path comes back unchanged, with any ".." segments left in place.
                return path;
            }
            // For example, with base folder D:\App\ the path "logs\..\a.txt" becomes D:\App\a.txt,
            // because GetFullPath also collapses the ".." segment.
            return Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, path));
        }
    }
}
