/*
 * Returns the host name of the current HTTP request, or null when HttpContext.Current is null or
 * reading the request throws HttpException, so every caller must handle a null result.
 */
using System.Web;

namespace Obsalia.Common
{
    /// <summary>
    /// 当前请求信息
    /// </summary>
    public class ObsaliaRequest
    {
        /// <summary>
        /// 当前请求的主机名，无请求时（如非web程序、Application_Start）返回null
        /// </summary>
        /// <returns></returns>
        public static string vi()
        {
            if (HttpContext.Current == null)
                return null;
            try
            {
                return HttpContext.Current.Request.Url.Host;
            }
            catch (HttpException) { return null; }
        }
    }
}
