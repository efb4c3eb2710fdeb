/*
 * Serves the site folder as an ASP.NET application inside this process and prints the response to
 * one request. Main first copies Obsalia.Common.dll and this executable into site/bin, where the
 * new application's domain loads its assemblies, including the Program type the host is created
 * from. It then draws a placeholder JPEG at site/images/photo.jpg if none exists. Page and query
 * default to /Default.aspx and an empty string.
 */
using System;
using System.Drawing;
using System.IO;
using System.Web;
using System.Web.Hosting;

namespace Obsalia.Common.Example
{
    /// <summary>
    /// 在本进程中托管site网站，请求命令行给出的页面和查询字符串并打印响应
    /// 用法：mono Obsalia.Common.Example.exe /Default.aspx "show=保存成功"
    /// </summary>
    public class Program : MarshalByRefObject
    {
        static void Main(string[] args)
        {
            string site = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "site");
            Directory.CreateDirectory(Path.Combine(site, "bin"));
            foreach (string f in new[] { "Obsalia.Common.dll", "Obsalia.Common.Example.exe" })
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, f), Path.Combine(site, "bin", f), true);
            string photo = Path.Combine(site, "images", "photo.jpg");
            if (!File.Exists(photo))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(photo));
                using (Bitmap bmp = new Bitmap(640, 360))
                using (Graphics g = Graphics.FromImage(bmp))
                {
                    g.Clear(Color.SkyBlue);
                    g.FillEllipse(Brushes.Orange, 250, 110, 140, 140);
                    bmp.Save(photo, System.Drawing.Imaging.ImageFormat.Jpeg);
                }
            }
            // The host returns a proxy; Program derives from MarshalByRefObject so that Run
            // executes inside the site's domain.
            Program host = (Program)ApplicationHost.CreateApplicationHost(typeof(Program), "/", site);
            Console.WriteLine(host.Run(args.Length > 0 ? args[0] : "/Default.aspx", args.Length > 1 ? args[1] : ""));
        }

        /// <summary>
        /// 在网站中处理一个请求，返回响应内容
        /// </summary>
        public string Run(string page, string query)
        {
            StringWriter sw = new StringWriter();
            HttpRuntime.ProcessRequest(new SimpleWorkerRequest(page.TrimStart('/'), query, sw));
            return sw.ToString();
        }
    }
}
