/*
 * Appends a timestamped, tab-separated error entry to a text file in the site's log folder on each
 * call.
 */
using Obsalia.Common;
namespace Obsalia.Common

{
    public class Insert_Standard_ErrorLog
    {
        /// <summary>
        /// 写入错误日志：每次调用把时间、x、y追加一行到网站目录下的log/ErrorLog.txt
        /// </summary>
        public static void Insert(string x,string y)
        {
            IOCommon.IsPath(Utils.GetMapPath("/log/"));
            // Tabs or line breaks inside x or y are written unchanged, so one entry can span extra
            // columns or lines.
            System.IO.File.AppendAllText(Utils.GetMapPath("/log/ErrorLog.txt"), System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "\t" + x + "\t" + y + System.Environment.NewLine);
        }
    }
}
