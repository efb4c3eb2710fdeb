/*
 * Gives the tests two ways to run code under ASP.NET. Page sets HttpContext.Current to a mock
 * request whose response writes to a StringWriter, runs the job and returns what was written. Run
 * and Get use a real application domain hosted over SiteDir, which is built on first use. Run
 * stores the job in SiteHost's static field and requests page.aspx, whose handler writes the job's
 * result. Get requests any other page of the site.
 */
using System;
using System.IO;
using System.Web;
using System.Web.Hosting;
using Xunit;

// HttpContext.Current is set by the tests, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Obsalia.Common.Tests
{
    /// <summary>
    /// 测试用的网站：Page在StringWriter上模拟请求，Run在宿主网站（bin/.../site）的请求中执行并写出job的结果，Get请求网站里的页面
    /// </summary>
    public static class Web
    {
        public static readonly string SiteDir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "site");
        static SiteHost site;

        public static string Page(Action job)
        {
            StringWriter sw = new StringWriter();
            HttpContext.Current = new HttpContext(new HttpRequest("", "http://localhost/", ""), new HttpResponse(sw));
            try
            {
                job();
            }
            finally
            {
                // The context is cleared even when the job throws, so a later test never sees this
                // mock context.
                HttpContext.Current = null;
            }
            return sw.ToString();
        }

        static SiteHost Site
        {
            get
            {
                if (site == null)
                {
                    Directory.CreateDirectory(Path.Combine(SiteDir, "bin"));
                    // The host domain loads its assemblies from site/bin, so every DLL in the test
                    // folder is copied there. Passing true overwrites copies left by an earlier
                    // run.
                    foreach (string f in Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory, "*.dll"))
                        File.Copy(f, Path.Combine(SiteDir, "bin", Path.GetFileName(f)), true);
                    // This config maps page.aspx to SiteHost, which is the handler Run depends on.
                    File.WriteAllText(Path.Combine(SiteDir, "web.config"), "<configuration><system.web><httpHandlers><add verb=\"*\" path=\"page.aspx\" type=\"Obsalia.Common.Tests.SiteHost, Obsalia.Common.Tests\"/></httpHandlers></system.web></configuration>");
                    site = (SiteHost)ApplicationHost.CreateApplicationHost(typeof(SiteHost), "/", SiteDir);
                }
                return site;
            }
        }

        public static string Run(Func<string> job)
        {
            return Site.Run(job);
        }

        /// <summary>
        /// 请求宿主网站里的页面，如"/ShowMsg.aspx?type=1&amp;msg=ok"
        /// </summary>
        public static string Get(string url)
        {
            // Splits at the first '?' only; a URL without a '?' gets an empty query.
            string[] parts = url.TrimStart('/').Split(new[] { '?' }, 2);
            return Site.Request(parts[0], parts.Length > 1 ? parts[1] : "");
        }
    }

    /// <summary>
    /// 宿主网站里的对象：Run发出一个请求，请求的处理程序执行job
    /// </summary>
    public class SiteHost : MarshalByRefObject, IHttpHandler
    {
        /// <summary>
        /// Run sets this in the host domain just before its request, and the handler of that
        /// request reads it. A second job set before the handler runs would replace the first.
        /// </summary>
        static Func<string> job;

        public bool IsReusable { get { return false; } }

        public void ProcessRequest(HttpContext context)
        {
            context.Response.Write(job());
        }

        public string Run(Func<string> job)
        {
            SiteHost.job = job;
            return Request("page.aspx", "");
        }

        public string Request(string page, string query)
        {
            StringWriter sw = new StringWriter();
            HttpRuntime.ProcessRequest(new SimpleWorkerRequest(page, query, sw));
            return sw.ToString();
        }
    }
}
