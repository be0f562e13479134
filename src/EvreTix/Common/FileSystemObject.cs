/*
 * Creates a folder if needed. Directory.CreateDirectory also creates any missing parent folders.
 */
using System.IO;
using System.Web;

namespace EvreTix.Common
{
    public static class FileSystemObject
    {
        /// <summary>
        /// 文件夹不存在时创建
        /// </summary>
        public static void CreateFileFolder(string path, HttpContext context)
        {
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
        }
    }
}
