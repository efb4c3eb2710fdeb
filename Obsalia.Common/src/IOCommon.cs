/*
 * Static helpers that read and write plain-text files in a chosen encoding and make sure a
 * directory exists. The read and write methods catch every exception and report failure through
 * their return value instead.
 */
using System.Text;
using System.IO;

namespace Obsalia.Common
{
    public class IOCommon
    {
        /// <summary>
        /// 根据指定的编码读取纯文本文件
        /// </summary>
        /// <param name="filepath">文件路径</param>
        /// <param name="encoding">文本编码</param>
        /// <returns></returns>
        public static string ReadFile(string filepath, Encoding encoding)
        {
            // Stays empty when the file does not exist, so a missing file and an empty file both
            // return an empty string.
            string buffer = "";
            try
            {
                if (File.Exists(filepath))
                {
                    using (StreamReader sr = new StreamReader(filepath, encoding))
                    {
                        buffer = sr.ReadToEnd();
                        sr.Close();
                    }
                }
            }
            catch
            {
                // Any exception while opening or reading replaces the result with this fixed
                // message instead of propagating.
                buffer = "文件读取时出错！";
            }

            return buffer;

        }
        /// <summary>
        /// 将文本内容写进指定文件
        /// </summary>
        /// <param name="code">文本代码</param>
        /// <param name="filepath">文件路径</param>
        /// <returns></returns>
        public static bool WriteFile(string code, string filepath, Encoding encoding)
        {
            try
            {
                // Passing false for append truncates an existing file, and WriteLine adds a line
                // terminator after the text.
                using (StreamWriter sw = new StreamWriter(filepath, false, encoding))
                {
                    sw.WriteLine(code);
                    sw.Close();
                }
                return true;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// 路径不存在则创建
        /// </summary>
        /// <param name="path">路径</param>
        public static void IsPath(string path)
        {
            // DirectoryInfo.Create also makes any missing parent directories, and an existing
            // directory is left as it is.
            DirectoryInfo p = new DirectoryInfo(path);
            if (!p.Exists)
            {
                p.Create();
            }
        }
    }
}
