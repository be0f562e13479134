/*
 * Reads site options from the AppSettings section of the configuration file.
 */
using System.Configuration;

namespace EvreTix.Components
{
    public static class SiteConfig
    {
        public static class SiteOption
        {
            /// <summary>
            /// 允许上传的文件类型，如 gif|jpg|png
            /// </summary>
            public static string UploadFileExts
            {
                // Returns null when the key is not in appSettings.
                get { return ConfigurationManager.AppSettings["UploadFileExts"]; }
            }
        }
    }
}
