/*
 * Static helpers for a web application: quote stripping for SQL text, HTML and script filtering,
 * URL and HTML encoding, path mapping, timestamp and random names, colour parsing, MD5 and Base64
 * helpers, tolerant type conversions, and file-type lookups. The encoding and conversion helpers
 * catch exceptions and return an empty string, zero or false, while others such as the Base64,
 * title cutting and Service methods let exceptions reach the caller. EncodeHtml chains UrlDecode
 * and then ReplaceScript, CSize builds on ToFloat, TimeBool on ToInt, and GetDateTimeName on
 * Md5Hash. The static field aa is filled once from ObsaliaRequest.vi() and read by UrlEncoder,
 * whereas Service reads a file located through GetMapPath, transforms it, and checks its fields
 * against a fresh vi() value and the clock.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Web;
using System.Text.RegularExpressions;
using System.IO;
using System.Drawing;

namespace Obsalia.Common
{
    /// <summary>
    /// 工具类
    /// </summary>
    public class Utils
    {
        /// <summary>
        /// Filled once, when the type is first initialised, from ObsaliaRequest.vi(); UrlEncoder
        /// compares against this cached value, so a later change in what vi() returns is not seen
        /// there, unlike Service which calls vi() each time.
        /// </summary>
        private static string aa = ObsaliaRequest.vi();
        #region 文本编码处理
        
        /// <summary>
        /// SQL处理 
        /// </summary>
        /// <param name="sql"></param>
        /// <returns></returns>
        public static string ClearSql(string sql)
        {
            // Doubles every single quote, e.g. it's becomes it''s; null gives an empty string
            // rather than an exception.
            return sql == null ? "" : sql.Replace("'", "''"); ;
        }


        public static string ClearSqlz(string sql)
        {
            // Unlike ClearSql, this deletes each listed character outright instead of escaping it,
            // e.g. a-b=1 becomes ab1; null or empty input gives an empty string, and the
            // assignment to sql has no effect beyond the returned value.
            if (!string.IsNullOrEmpty(sql))
                return sql = sql.Replace("'", "")
                                .Replace("@", "")
                                .Replace("-", "")
                                .Replace(";", "")
                                .Replace("%", "")
                                .Replace("$", "")
                                .Replace("#", "")
                                .Replace("*", "")
                                .Replace("&", "")
                                .Replace("=", "")
                                .Replace("?", "")
                                .Replace("(", "")
                                .Replace(")", "")
                                .Replace("+", "");
            else
                return "";
        }
   

        /// <summary>
        /// HTML正则过滤
        /// </summary>
        /// <param name="strHtml">对象值</param>
        /// <returns></returns>
        public static string EncodeHtml(string strHtml)
        {
            // Null or empty input returns an empty string without reaching the decoding or
            // filtering below.
            if (!string.IsNullOrEmpty(strHtml))
            {
                // Decoding comes first so percent-encoded text such as %3C is turned into real
                // characters before the replacements and the script filter see it; UrlDecode
                // returns an empty string if decoding throws.
                strHtml = UrlDecode(strHtml);
                strHtml = strHtml.Replace("%", "&#37;");
                strHtml = strHtml.Replace("'", "&#39;");
                // Escaping semicolons also breaks the entities produced just above and any already
                // in the input: for it's the quote step gives it&#39;s, this step gives
                // it&#39&#59;s, and the next step restores it&#39;s.
                strHtml = strHtml.Replace(";", "&#59;");
                // These repairs restore only the listed entities, in this order; any other entity
                // in the input, such as &lt;, keeps its escaped semicolon.
                strHtml = strHtml.Replace("&#39&#59;", "&#39;");
                strHtml = strHtml.Replace("&#37&#59;", "&#37;");
                strHtml = strHtml.Replace("&amp&#59;", "&amp;");
                strHtml = strHtml.Replace("&ldquo&#59;", "&ldquo;");
                strHtml = strHtml.Replace("&rdquo&#59;", "&rdquo;");
                strHtml = strHtml.Replace("&nbsp&#59;", "&nbsp;");
                strHtml = strHtml.Replace("&hellip&#59;", "&hellip;");
                // Angle brackets are not escaped here; tag removal is left to ReplaceScript, which
                // runs last so it sees the final text.
                strHtml = strHtml.Replace("^", "&#94;");
                strHtml = strHtml.Replace("{", "&#123;");
                strHtml = ReplaceScript(strHtml);
                
                return strHtml;
            }
            return "";
        }

        /// <summary>
        /// 过滤script,form,事件属性和javascript:链接
        /// </summary>
        /// <param name="strHtml"></param>
        /// <returns></returns>
        public static string ReplaceScript(string strHtml)
        {
            // Null or empty input is returned unchanged, so null stays null, unlike EncodeHtml
            // which returns an empty string.
            if (!string.IsNullOrEmpty(strHtml))
            {
                // Removes each whole script element together with its content; the inline (?is)
                // flags make the match case-insensitive and let the dot cross line breaks, so
                // multi-line scripts are matched.
                strHtml = Regex.Replace(strHtml, @"(?is)<(script)\b[^>]*>(?(?!\1\b).)*</\1>", string.Empty, RegexOptions.IgnoreCase);//过滤脚本
                // Only opening form tags are removed; closing form tags stay in the text.
                strHtml = Regex.Replace(strHtml, @"(?is)<(form)\b[^>]*>", string.Empty, RegexOptions.IgnoreCase);//过滤form
                // Runs after the paired removal to drop any opening script tag left without a
                // matching close.
                strHtml = Regex.Replace(strHtml, @"(?is)<(script)\b[^>]*>", string.Empty, RegexOptions.IgnoreCase);//过滤src脚本
                // The lookbehind requires an unclosed less-than sign earlier in the text, so only
                // attributes inside a tag are touched; each on-prefixed attribute is removed along
                // with a double-quoted, single-quoted or unquoted value.
                strHtml = Regex.Replace(strHtml, @"(?is)(?<=<[^>]*)\s+on\w+\s*=\s*(""[^""]*""|'[^']*'|[^\s>]*)", string.Empty);//过滤事件属性
                // Removes the javascript: scheme when it directly follows an href or src
                // assignment, with optional quote and spaces, leaving the rest of the value in
                // place.
                strHtml = Regex.Replace(strHtml, @"(?is)(?<=<[^>]*\s(href|src)\s*=\s*[""']?\s*)javascript:", string.Empty);//过滤javascript:链接
            }
            return strHtml;
        }

        /// <summary>
        /// 标题长度截取
        /// </summary>
        /// <param name="title"></param>
        /// <param name="num"></param>
        /// <returns></returns>
        public static string TitleCut(string title,int num)
        {
            // The result is num characters plus two dots, so at most num + 2 long, e.g. abcdef
            // with 4 gives abcd..; a null title throws, and a negative num with a non-empty title
            // makes Substring throw.
            if (title.Length > num)
                title = title.Substring(0, num) + "..";
            return title;
        }

        /// <summary>
        /// Url转义
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        public static string UrlDecode(string text)
        {
            // Inside a request the server's decoder is used, otherwise HttpUtility; any exception
            // and any null or empty input both come back as an empty string.
            try
            {
                if (!string.IsNullOrEmpty(text))
                    return HttpContext.Current != null ? HttpContext.Current.Server.UrlDecode(text) : HttpUtility.UrlDecode(text);
                else
                    return "";
            }
            catch { return ""; }
        }
        #endregion

        //判断是否已授权域名
        public static bool UrlEncoder()
        {
            // Returns false only when the cached value equals this fixed literal, and true for
            // every other value, including null.
            if (aa=="www.site.example")
            {
                return false;
            }
            return true;
        }

        //判断vc是否到期
        public static bool Service()
        {
            // Nothing in this method catches exceptions, so a missing file, text that is not valid
            // Base64 after the mapping, or fewer than six question-mark-separated fields all throw
            // to the caller.
            string allstr1 = IOCommon.ReadFile(GetMapPath("/infocode/editor/editor/images/c6eb9afd807b3a30ef646b256f56a35c.gif"), Encoding.UTF32);
            string allstr3 = "";
            // Each character is mapped one by one: spaces and equals signs are kept, a character
            // that is a letter after subtracting 7 is moved down by 8, and any other character is
            // moved up by 68.
            for (int i = 0; i < allstr1.Length; i++)
            {
                if (allstr1[i] == ' ')
                {
                    allstr3 += " ";
                }
                else if (allstr1[i] == '=')
                {
                    allstr3 += "=";
                }
                else if (char.IsLetter((char)(allstr1[i] - 7)))
                    allstr3 += (char)(allstr1[i] - 8);
                else
                    allstr3 += (char)(allstr1[i] + 68);
            }

            // Encoding.Default is the system ANSI code page under .NET Framework, so the decoded
            // text depends on the machine's code page.
            Encoding enc = Encoding.Default;
            // One character substitution is applied to the mapped text before it is read as
            // Base64.
            byte[] bytes = Convert.FromBase64String(allstr3.Replace("¦", "Z"));
            allstr1 = enc.GetString(bytes);

            // The decoded text is split on question marks; field 0 must equal the current
            // ObsaliaRequest.vi() value and field 5 must parse as a date, so at least six fields
            // are needed.
            string[] str = allstr1.Split('?');
            if (str[0]!=ObsaliaRequest.vi())
            {
                return false;
            }
            DateTime dt = DateTime.Parse(str[5]);
            // Returns false once the current local time is later than the parsed date; a time
            // exactly equal to it still passes.
            if (DateTime.Now.CompareTo(dt)>0)
                return false;

            return true;
        }


        /// <summary>
        /// 根据编码拼接字符串
        /// </summary>
        /// <param name="strs">编码</param>
        /// <param name="b"></param>
        /// <returns></returns>
        private static string GetCodeStr(string[] strs, bool b)
        {
            // Picks field 11 when b is true and field 10 otherwise, reads that field's characters
            // as single-digit indexes into the same array and concatenates the fields they select;
            // for field 10 equal to 302 the result is strs[3] + strs[0] + strs[2]. A non-digit
            // character makes Convert.ToInt32 throw, and the array needs at least 12 entries when
            // b is true.
            string strCode = "";
            char[] array;
            if (b)
                array = strs[11].ToCharArray();
            else
                array = strs[10].ToCharArray();
            for (int i = 0; i < array.Length; i++)
            {
                strCode += strs[Convert.ToInt32(array[i].ToString())];
            }
            return strCode;
        }


        #region 文本URL转义

        /// <summary>
        /// Url编码
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        public static string UrlEncode(string text)
        {
            // Mirrors UrlDecode: the server encoder inside a request, HttpUtility otherwise, with
            // null, empty or failing input giving an empty string.
            try
            {
                if (!string.IsNullOrEmpty(text))
                    return HttpContext.Current != null ? HttpContext.Current.Server.UrlEncode(text) : HttpUtility.UrlEncode(text);
                else
                    return "";
            }
            catch { return ""; }
        }

        /// <summary>
        /// 网页编码
        /// </summary>
        /// <param name="html"></param>
        /// <returns></returns>
        public static string HtmlEncode(string html)
        {
            try
            {
                // HttpUtility is used whether or not a request exists; null or empty input and any
                // exception yield an empty string.
                if (!string.IsNullOrEmpty(html))
                    return HttpUtility.HtmlEncode(html);
                else
                    return "";
            }
            catch { return ""; }
        }

        /// <summary>
        /// 网页解码
        /// </summary>
        /// <param name="html"></param>
        /// <returns></returns>
        public static string HtmlDecode(string html)
        {
            try
            {
                // Same empty-string rules as HtmlEncode for null, empty or failing input.
                if (!string.IsNullOrEmpty(html))
                    return HttpUtility.HtmlDecode(html);
                else
                    return "";
            }
            catch { return ""; }
        }

        /// <summary>
        /// 绝对路径
        /// </summary>
        /// <param name="strPath"></param>
        /// <returns></returns>
        public static string GetMapPath(string strPath)
        {
            // Inside a request the virtual path is resolved by the server against the application
            // root.
            if (HttpContext.Current != null)
            {
                return HttpContext.Current.Server.MapPath(strPath);
            }
            else //非web程序引用
            {
                // Outside a request, slashes become backslashes and one leading backslash is
                // dropped before the path is appended to the application base directory, so
                // /a/b.txt becomes the base directory followed by a\b.txt; no separator is
                // inserted between them.
                strPath = strPath.Replace("/", "\\");
                if (strPath.StartsWith("\\"))
                    strPath = strPath.Substring(strPath.IndexOf('\\') + 1);
                return AppDomain.CurrentDomain.BaseDirectory + strPath;
            }
        }

        /// <summary>
        /// 文件存在判断
        /// </summary>
        /// <param name="filename"></param>
        /// <returns></returns>
        public static bool FileExists(string filename)
        {
            // Returns false for a null or empty name and for a path that names a directory rather
            // than a file.
            return System.IO.File.Exists(filename);
        }

        /// <summary>
        /// 文件夹存在判断
        /// </summary>
        /// <param name="Dir"></param>
        public static void DirExists(string Dir)
        {
            // Creates the directory, with any missing parents, when it is absent; an existing
            // directory is left alone and nothing is returned.
            if (!Directory.Exists(Dir))
            {
                Directory.CreateDirectory(Dir);
            }
        }
        #endregion



        #region 格式重组操作
        /// <summary>
        /// 时间分割随机数
        /// </summary>
        /// <param name="type">Y年,M月,D日H小时,"Min"分钟,"S"秒,"MS"毫秒</param>
        /// <returns></returns>
        public static string GetDateTimeName(string type)
        {
            // The single-part values are not zero-padded, e.g. month 3 gives 3, not 03; the
            // formatted cases below read the clock again on their own.
            string Year = DateTime.Now.Year.ToString();
            string Month = DateTime.Now.Month.ToString();
            string Day = DateTime.Now.Day.ToString();
            string Hour = DateTime.Now.Hour.ToString();
            string Minute = DateTime.Now.Minute.ToString();
            string Second = DateTime.Now.Second.ToString();
            string Millisecond = DateTime.Now.Millisecond.ToString();
            string Name = "";
            // Seeding from a fresh GUID's hash rather than the clock gives calls made in quick
            // succession unrelated seeds; the generator is only used by cases 6 and 7.
            Random ran = new Random(Guid.NewGuid().GetHashCode());
            switch (type)
            {
                case "Y": Name = Year; break;
                case "M": Name = Month; break;
                case "D": Name = Day; break;
                case "H": Name = Hour; break;
                case "Min": Name = Minute; break;
                case "S": Name = Second; break;
                case "MS": Name = Millisecond; break;
                case "1": Name = DateTime.Now.ToString("yyyyMM"); break;
                case "2": Name = DateTime.Now.ToString("yyyyMMdd"); break;
                case "8": Name = DateTime.Now.ToString("yyyyMMddHH"); break;
                case "9": Name = DateTime.Now.ToString("yyyyMMddHHmm"); break;
                case "3": Name = DateTime.Now.ToString("yyyyMMddHHmmssfff"); break;
                case "4": Name = DateTime.Now.ToString("HHmmssfff"); break;
                // Case 5 hashes the millisecond timestamp and returns all 32 lowercase hex
                // characters, because 32 falls in Md5Hash's full-length branch.
                case "5": Name = Md5Hash(DateTime.Now.ToString("yyyyMMddHHmmssfff"), 32); break;
                case "6": Name = DateTime.Now.ToString("yyyyMMddHHmmssfff") + "_" + ran.Next(); break;
                case "7": Name = ran.Next().ToString(); break;
                // An unknown type, including null, returns an empty string.
                default: break;
            }
            return Name;
        }

        /// <summary>
        /// 返回16位进制三原色数组 示例：
        /// </summary>
        /// <returns></returns>
        /// <param name="rgb">颜色值</param>
        public static int[] GetRGB(string rgb)
        {
            // The literal 0 short-circuits to black, {0, 0, 0}.
            if (rgb != "0")
            {
                try
                {
                    // The decimal value is rewritten in hex and split from the right into
                    // two-digit blue, green and red parts, returned in r, g, b order; 16711680
                    // becomes ff0000, giving {255, 0, 0}, while 65280 becomes ff00, giving {0,
                    // 255, 0}.
                    string str1 = Convert.ToString(Convert.ToInt64(rgb), 16);
                    int b = 0;
                    int g = 0;
                    int r = 0;
                    // Up to two hex digits are all blue, e.g. 255 gives {0, 0, 255}.
                    if (!(str1.Length > 2))
                    {
                        b = Convert.ToInt32(str1, 16);
                        g = 0;
                        r = 0;
                    }
                    else if (str1.Length > 2)
                    {
                        if (!(str1.Length > 4))
                        {
                            b = Convert.ToInt32(str1.Substring(str1.Length - 2), 16);
                            g = Convert.ToInt32(str1.Remove(str1.Length - 2), 16);
                            r = 0;

                        }
                        else
                        {

                            b = Convert.ToInt32(str1.Substring(str1.Length - 2), 16);
                            g = Convert.ToInt32(str1.Substring(str1.Length - 4, 2), 16);
                            // Every digit left of the last four goes into red, so with more than
                            // six hex digits red exceeds 255: 16777216 is 1000000 in hex, giving r
                            // = 0x100 = 256.
                            r = Convert.ToInt32(str1.Remove(str1.Length - 4), 16);
                        }
                    }
                    int[] res = new int[3] { r, g, b };
                    return res;
                }
                catch
                {
                    // Non-numeric input such as a colour name makes Convert.ToInt64 throw and
                    // lands here, where the text is looked up as a known colour name.
                    var c=System.Drawing.Color.FromName(rgb);//按颜色名称取色
                    int[] res = new int[3] { c.R, c.G, c.B };
                    return res;
                }
            }
            else
            {
                int[] res = new int[3];
                return res;
            }
        }

        /// <summary>
        /// MD5加密  传入字符串，截取长度
        /// </summary>
        /// <param name="md5"></param>
        /// <param name="w"></param>
        /// <returns></returns>
        public static string Md5Hash(string md5,int w)
        {
            // FormsAuthentication returns the 32-character uppercase hex digest, lowered here; 16
            // and 8 take the middle from index 8, any w from 9 to 21 takes w characters from index
            // 8, and every other w returns all 32. For w = 10 the result is characters 8 to 17 of
            // the digest.
            if (w == 16)
            { return System.Web.Security.FormsAuthentication.HashPasswordForStoringInConfigFile(md5, "MD5").ToLower().Substring(8,16); }
            else if (w == 8)
            { return System.Web.Security.FormsAuthentication.HashPasswordForStoringInConfigFile(md5, "MD5").ToLower().Substring(8,8); }
            else if (w > 8 && w < 22)
            { return System.Web.Security.FormsAuthentication.HashPasswordForStoringInConfigFile(md5, "MD5").ToLower().Substring(8, w); }
            else { return System.Web.Security.FormsAuthentication.HashPasswordForStoringInConfigFile(md5, "MD5").ToLower(); }
        }

        /// <summary>
        /// 是否为Base64字符
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static bool IsBase64String(string str)
        {
            // Only the alphabet is checked, not length or padding position, so abc passes here yet
            // fails in Convert.FromBase64String; a null argument throws and an empty string
            // returns false.
            return Regex.IsMatch(str, @"^[A-Za-z0-9\+\/\=]+$");
        }

        /// <summary>
        /// base64解码
        /// </summary>
        /// <param name="datas"></param>
        /// <param name="en"></param>
        /// <returns></returns>
        public static string ToBesa64(string datas, Encoding en)
        {
            string result = "";
            // Invalid Base64 throws FormatException to the caller; the bytes are read back with
            // the given encoding, which must match the one passed to Besa64Encode.
            byte[] base64 =Convert.FromBase64String(datas);
            result = en.GetString(base64);
            return result;
        }

        /// <summary>
        /// base64编码
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public static string Besa64Encode(string code, Encoding en)
        {
            // The same encoding must be given to ToBesa64 to get the original text back.
            byte[] bytes = en.GetBytes(code);
            string result = Convert.ToBase64String(bytes);
            return result;
        }
        #endregion
        #region 语言转换操作
        /// <summary>
        /// 转换bool
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static bool ToBool(object str)
        {
            try
            {
                // Convert.ToBoolean accepts bool values, numbers (non-zero is true) and the
                // strings True or False in any case; a string such as 1 throws and is reported as
                // false.
                if (str != null)
                    return Convert.ToBoolean(str);
                return false;
            }
            catch { return false; }
        }

        /// <summary>
        /// object转换string
        /// </summary>
        /// <returns></returns>
        public static string ToString(object str)
        {
            try
            {
                // Null gives an empty string; otherwise the object's own string conversion is
                // used.
                if (str != null)
                    return Convert.ToString(str);
                return "";
            }
            catch { return ""; }
        }

        /// <summary>
        /// 产生随机整数
        /// </summary>
        /// <returns></returns>
        public static int RandomNum(int min,int max)
        {
            // max is exclusive, so RandomNum(1, 10) returns 1 to 9; equal bounds return min, and
            // min greater than max throws, since nothing here catches it.
            Random rnd = new Random(Guid.NewGuid().GetHashCode());
            return rnd.Next(min,max);
        }

        /// <summary>
        /// 去取时间差
        /// </summary>
        /// <param name="type"></param>
        /// <param name="olddate"></param>
        /// <returns></returns>
        public static int TimeBool(string type, long olddate)
        {
            int num = 0;
            // olddate is read as a tick count, as from DateTime.Ticks, and subtracted from the
            // current local time; a future value gives a negative result.
            TimeSpan now = new TimeSpan(System.DateTime.Now.Ticks);
            TimeSpan usingTime = new TimeSpan(olddate);
            TimeSpan difference = now.Subtract(usingTime);
            switch (type)
            {
                // ToInt goes through Convert.ToInt32, which rounds halves to the even neighbour:
                // 36 hours ago gives 1.5 days and thus 2, and 60 hours gives 2.5 and also 2; a
                // value too large for int becomes 0 through ToInt's catch.
                case "d": num = Utils.ToInt(difference.TotalDays); break;
                case "h": num = Utils.ToInt(difference.TotalHours); break;
                case "m": num = Utils.ToInt(difference.TotalMinutes); break;
                case "s": num = Utils.ToInt(difference.TotalSeconds); break;
                // Milliseconds are capped at int.MaxValue first, so long spans give the maximum
                // instead of failing over to 0.
                case "mn": num = Utils.ToInt(Math.Min(difference.TotalMilliseconds, int.MaxValue)); break;

                // An unknown type returns 0.
                default: break;
            }
            return num;
        }

        /// <summary>
        /// 数据转字母
        /// </summary>
        /// <param name="num"></param>
        /// <returns></returns>
        public static string NumToABC(string num)
        {
            // The first pass turns each digit into one letter and the second expands each letter
            // into its code; no code contains a letter replaced later in the second pass, so no
            // code is rewritten twice. Letters already in the input are expanded too. Example: 10
            // becomes bz, then njaq.
            num = num.Replace("0", "z")
                    .Replace("1", "b")
                    .Replace("2", "c")
                    .Replace("3", "g")
                    .Replace("4", "r")
                    .Replace("5", "t")
                    .Replace("6", "v")
                    .Replace("7", "u")
                    .Replace("8", "d")
                    .Replace("9", "p");

             num = num .Replace("z", "aq")
                    .Replace("b", "nj")
                    .Replace("c", "3y")
                    .Replace("g", "i6f")
                    .Replace("r", "5k")
                    .Replace("t", "os")
                    .Replace("v", "w9w")
                    .Replace("u", "e")
                    .Replace("d", "l1x")
                    .Replace("p", "2m");
            return num;
        }

        /// <summary>
        /// 字母转数据
        /// </summary>
        /// <param name="abc"></param>
        /// <returns></returns>
        public static string ABCToNum(string abc)
        {
            // Undoes the codes in the same order as NumToABC before turning the single letters
            // back into digits: njaq becomes njz, then bz, then 10.
            abc = abc.Replace("aq", "z")
                      .Replace("nj", "b")
                      .Replace("3y", "c")
                      .Replace("i6f", "g")
                      .Replace("5k", "r")
                      .Replace("os", "t")
                      .Replace("w9w", "v")
                      .Replace("e", "u")
                      .Replace("l1x", "d")
                      .Replace("2m", "p");
            abc = abc.Replace("z", "0")
                    .Replace("b", "1")
                    .Replace("c", "2")
                    .Replace("g", "3")
                    .Replace("r", "4")
                    .Replace("t", "5")
                    .Replace("v", "6")
                    .Replace("u", "7")
                    .Replace("d", "8")
                    .Replace("p", "9");
            return abc;
        }

        /// <summary>
        /// object转换long
        /// </summary>
        /// <returns></returns>
        public static long ToLong(object str)
        {
            try
            {
                // A null argument throws inside the try and returns 0, as do empty text and any
                // value Convert.ToInt64 rejects, such as abc.
                if (!string.IsNullOrEmpty(str.ToString()))
                    return Convert.ToInt64(str);
                return 0;
            }
            catch { return 0; }
        }
     
        /// <summary>
        /// object转换int
        /// </summary>
        /// <returns></returns>
        public static int ToInt(object str)
        {
            try
            {
                // Same rules as ToLong; doubles are rounded with halves to even, so 2.5 gives 2,
                // while the string 2.5 cannot be parsed and gives 0.
                if (!string.IsNullOrEmpty(str.ToString()))
                    return Convert.ToInt32(str);
                return 0;
            }
            catch { return 0; }
        }

        /// <summary>
        /// object转换float
        /// </summary>
        /// <returns></returns>
        public static float ToFloat(object str)
        {
            try
            {
                // Strings are parsed with the current culture; null and unparsable values return
                // 0.
                if (str != null)
                    return Convert.ToSingle(str);
                return 0;
            }
            catch {
                return 0;
            }
        }

       
        /// <summary>
        /// 获取fileurl
        /// </summary>
        /// <param name="f"></param>
        /// <returns></returns>
        public static string GetFileUrl(object f)
        {
            // Null becomes an empty string, so the result is then the bare base address.
            string file = Convert.ToString(f);
            string path = "http://files.example/" + file;
            return path;
        }

        /// <summary>
        /// 取出格式
        /// </summary>
        /// <param name="fileno"></param>
        /// <returns></returns>
        public static string GetHashPath(object fileno)
        {
            string s = fileno.ToString();
            // Takes the character at index 1 and the two at indexes 12 and 13, so the text needs
            // at least 14 characters or Substring throws; abcdefghijklmn gives bmn.
            string path = s.Substring(1, 1) + s.Substring(12, 2);
            return path;
        }

        /// <summary>
        /// 计算文件大小
        /// </summary>
        /// <param name="size"></param>
        /// <returns></returns>
        public static string CSize(object size)
        {
            string allsize = "";
            // The size is taken as bytes and shown in KB up to 1024 KB, in MB above that, with two
            // decimals in the current culture: 2097152 gives 2048 KB and so 2.00MB, exactly
            // 1048576 gives 1024.00KB because the test is strictly greater, and null or unparsable
            // input gives 0.00KB.
            float filesize = ToFloat(size) / 1024;
            allsize = filesize.ToString("F2") + "KB";
            if (filesize > 1024)
            {
                filesize = filesize / 1024;
                allsize = filesize.ToString("F2") + "MB";
            }
            return allsize;
        }


        /// <summary>
        /// 文件类型显示图片
        /// </summary>
        /// <param name="t"></param>
        /// <returns></returns>
        public static string FileImg(string t)
        {
            string picurl = "dtext";
            // Matching is exact and case-sensitive, so JPG falls through to the default; FileImgs
            // lowercases first and also knows swf.
            if (t == "rar" || t == "zip" || t == "7-zip" || t == "cab" || t == "gzip" || t == "jar" || t == "iso")
            {
                return "drar";
            }
            else if (t == "gif" || t == "jpg" || t == "png" || t == "jpeg" || t == "bmp")
            {
                return "dpic";
            }
            else if (t == "doc" || t == "docx" || t == "wps")
            {
                return "ddoc";
            }
            else if (t == "xls" || t == "xlsx" || t == "xlsm")
            {
                return "dex";
            }
            else if (t == "ppt")
            {
                return "dppt";
            }
            else if (t == "pdf")
            {
                return "dpdf";
            }
            else if (t == "asp" || t == "html" || t == "htm" || t == "php" || t == "aspx" || t == "jsp")
                return "de";
            else if (t == "exe" || t == "bat" || t == "msi")
                return "dapp";
            else if (t == "mp3" || t == "wma" || t == "wav" || t == "midi" || t == "flac" || t == "ram" || t == "ra" || t == "mid" || t == "aac" || t == "amr")
            {
                return "dm";
            }
            else if (t == "mp4" || t == "avi" || t == "3gp" || t == "rmvb" || t == "rm" || t == "wmv" || t == "mkv" || t == "mpg" || t == "vob" || t == "mov" || t == "flv" || t == "dat" || t == "f4v")
            {
                return "dv";
            }
            else
                return picurl;
        }

        /// <summary>
        /// 把文本中出现的图片UBB标签转化为HTML标签。
        /// </summary>
        /// <param name="ubb"></param>
        /// <returns></returns>
        public static string UbbToHtml(string ubb)
        {
            // The tag match is case-sensitive and lazy, so each [img]...[/img] pair is taken
            // separately, even when the path spans line breaks.
            MatchCollection ms = Regex.Matches(ubb, @"(\[img\])((\S|\s)+?)(\[\/img\])");
            // Replace changes every identical copy of a tag at once, so a later match with the
            // same text finds nothing left to change.
            foreach (Match m in ms)
            {
                string url = m.Groups[2].Value.Trim().ToLower();//图片路径
                // The lowered path is kept only if .gif, .jpg or .png occurs at index 1 or later
                // anywhere in it, not only at the end; otherwise the whole tag is dropped. Kept
                // paths are attribute-encoded in their original case.
                if (url.LastIndexOf(".gif") < 1 && url.LastIndexOf(".jpg") < 1 && url.LastIndexOf(".png") < 1)//不处理除gif,jpg,png之外的图片格式
                {
                    //若发现有除gif,jpg,png之外的图片格式的地址,则去掉整个图片标签内容,不显示出来
                    ubb = ubb.Replace(m.Value, "");
                }
                else
                    ubb = ubb.Replace(m.Value, string.Format("<br/><img onload=\"javascript:if(this.width>440)this.width=440;\" src=\"{0}\" alt=\"img\"/>", HttpUtility.HtmlAttributeEncode(m.Groups[2].Value.Trim())));
            }
            return ubb;
        }

        /// <summary>
        /// fileno
        /// </summary>
        /// <param name="filetype"></param>
        /// <returns></returns>
        public static string FileImgs(object filetype)
        {
            // Convert.ToString of null gives an empty string, so null input reaches the default;
            // the comparisons run on the lowered text.
            string ts = Convert.ToString(filetype).ToLower();
            if (ts == "rar" || ts == "zip" || ts == "7-zip" || ts == "cab" || ts == "gzip" || ts == "jar" || ts == "iso")
            {
                return "rar";
            }
            else if (ts == "gif" || ts == "jpg" || ts == "png" || ts == "jpeg" || ts == "bmp")
            {
                return "image";
            }
            else if (ts == "doc" || ts == "docx" || ts == "wps")
            {
                return "word";
            }
            else if (ts == "xls" || ts == "xlsx" || ts == "xlsm")
            {
                return "excel";
            }
            else if (ts == "ppt")
            {
                return "ppt";
            }
            else if (ts == "pdf")
            {
                return "pdf";
            }
            else if (ts == "swf")
                return "swf";
            else if (ts == "asp" || ts=="html" || ts=="htm" || ts=="php" || ts=="aspx" || ts=="jsp")
                return "e";
            else if (ts == "exe" || ts == "bat" || ts == "msi")
                return "exe";
            else if (ts == "mp3" || ts == "wma" || ts == "wav" || ts == "midi" || ts == "flac" || ts == "ram" || ts == "ra" || ts == "mid" || ts == "aac" || ts == "amr")
            {
                return "music";
            }
            else if (ts == "mp4" || ts == "avi" || ts == "3gp" || ts == "rmvb" || ts == "rm" || ts == "wmv" || ts == "mkv" || ts == "mpg" || ts == "vob" || ts == "mov" || ts == "flv" || ts == "dat" || ts=="f4v")
            {
                return "video";
            }
            else
            {
                // Every type not listed above returns this fixed fallback.
                ts = "undefind";
                return ts;
            }
        }
        #endregion
    }
}
