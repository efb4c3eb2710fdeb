/*
 * Checks the static Utils helpers one input at a time: text cleaning and encoding, path and file
 * naming, hashing, Base64 and the type conversions. Calls that need a request are wrapped in
 * Web.Run. GetMapPath and UrlEncode are also called outside a request to show what they do there.
 */
using System;
using System.IO;
using System.Text;
using Xunit;

namespace Obsalia.Common.Tests
{
    public class UtilsTests
    {
        [Fact]
        public void CleansAndEncodesText()
        {
            Assert.Equal("it''s", Utils.ClearSql("it's"));
            Assert.Equal("", Utils.ClearSql(null));
            // ClearSqlz drops the quote, =, ;, --, the parentheses and #, so "a'=1;-- or (1)=1#"
            // becomes "a1 or 11".
            Assert.Equal("a1 or 11", Utils.ClearSqlz("a'=1;-- or (1)=1#"));
            // Script elements are removed together with their contents, including the unclosed one
            // at the end. The form tag is removed while its text stays.
            Assert.Equal("<p>a</p>b", Utils.ReplaceScript("<p>a</p><SCRIPT>alert(1)</script><form action=\"x\">b<script src=\"y.js\">"));
            // Event attributes such as onclick are dropped, and the javascript: prefix is cut from
            // the link.
            Assert.Equal("<b>x</b><a href=\"show()\">y</a>", Utils.ReplaceScript("<b onclick=\"show()\">x</b><a href=\"javascript:show()\">y</a>"));
            // TitleCut keeps the first four characters and adds ".."; text within the limit is
            // left as it is.
            Assert.Equal("标题很长..", Utils.TitleCut("标题很长的文章", 4));
            Assert.Equal("短", Utils.TitleCut("短", 4));
            // The PNG address becomes an image that is scaled down when wider than 440 pixels; the
            // .bmp tag yields nothing.
            Assert.Equal("<br/><img onload=\"javascript:if(this.width>440)this.width=440;\" src=\"http://a/B.PNG\" alt=\"img\"/>", Utils.UbbToHtml("[img]http://a/B.PNG[/img][img]x.bmp[/img]"));
            // The %-escapes are decoded before encoding, the script element is dropped, and ', {,
            // ^ and % become numeric entities.
            Assert.Equal("it&#39;s &amp; &#123;x} &#94; 50&#37;", Web.Run(() => Utils.EncodeHtml("it's%20&amp;%20{x}%20^%2050%25<script>go()</script>")));
            Assert.Equal("a+b%26c%3d%e4%b8%ad", Web.Run(() => Utils.UrlEncode("a b&c=中")));
            Assert.Equal("a b&c=中", Web.Run(() => Utils.UrlDecode("a+b%26c%3d%e4%b8%ad")));
            Assert.Equal("&lt;a href=&quot;x&quot;&gt;", Web.Run(() => Utils.HtmlEncode("<a href=\"x\">")));
            Assert.Equal("<a href=\"x\">", Web.Run(() => Utils.HtmlDecode("&lt;a href=&quot;x&quot;&gt;")));
            Assert.Equal("a+b", Utils.UrlEncode("a b"));
        }

        [Fact]
        public void MapsPathsAndNamesFiles()
        {
            Assert.Equal(Path.Combine(Web.SiteDir, "upload", "a.jpg"), Web.Run(() => Utils.GetMapPath("/upload/a.jpg")));
            // Outside a request, GetMapPath joins the base directory and the path with a backslash
            // instead of mapping it through the site.
            Assert.Equal(AppDomain.CurrentDomain.BaseDirectory + "upload\\a.jpg", Utils.GetMapPath("/upload/a.jpg"));
            string dir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "made");
            Utils.DirExists(dir);
            Assert.True(Directory.Exists(dir));
            Assert.True(Utils.FileExists(typeof(Utils).Assembly.Location));
            Assert.False(Utils.FileExists(Path.Combine(dir, "none.txt")));
            Assert.Equal("http://files.example/2024/a.zip", Utils.GetFileUrl("2024/a.zip"));
            Assert.Equal("1bc", Utils.GetHashPath("01234567890abcdef"));
            Assert.Equal("1.50KB", Utils.CSize(1536));
            Assert.Equal("3.00MB", Utils.CSize(3 * 1024 * 1024));
            Assert.Equal("drar", Utils.FileImg("zip"));
            Assert.Equal("dtext", Utils.FileImg("txt"));
            Assert.Equal("image", Utils.FileImgs("PNG"));
            Assert.Equal("undefind", Utils.FileImgs("txt"));
            Assert.Equal(DateTime.Now.Year.ToString(), Utils.GetDateTimeName("Y"));
            Assert.Matches("^[0-9a-f]{32}$", Utils.GetDateTimeName("5"));
        }

        [Fact]
        public void HashesEncodesAndConverts()
        {
            Assert.Equal("900150983cd24fb0d6963f7d28e17f72", Utils.Md5Hash("abc", 32));
            // The 16-character form is characters 8 to 23 of the 32-character hash.
            Assert.Equal("3cd24fb0d6963f7d", Utils.Md5Hash("abc", 16));
            Assert.True(Utils.IsBase64String("5Lit5paH"));
            Assert.False(Utils.IsBase64String("a b"));
            Assert.Equal("中文", Utils.ToBesa64("5Lit5paH", Encoding.UTF8));
            Assert.Equal("5Lit5paH", Utils.Besa64Encode("中文", Encoding.UTF8));
            Assert.Equal("aqnj3yi6f5kosw9wel1x2m", Utils.NumToABC("0123456789"));
            Assert.Equal("0123456789", Utils.ABCToNum("aqnj3yi6f5kosw9wel1x2m"));
            Assert.True(Utils.ToBool("True"));
            Assert.False(Utils.ToBool("yes"));
            Assert.Equal("12", Utils.ToString(12));
            Assert.Equal("", Utils.ToString(null));
            Assert.Equal(12, Utils.ToInt("12"));
            Assert.Equal(0, Utils.ToInt("x"));
            Assert.Equal(12345678901L, Utils.ToLong("12345678901"));
            Assert.Equal(1.5f, Utils.ToFloat("1.5"));
            Assert.Equal(3, Utils.TimeBool("h", DateTime.Now.AddHours(-3).Ticks));
            Assert.Equal(90, Utils.TimeBool("m", DateTime.Now.AddMinutes(-90).Ticks));
            // 1193046 is 0x123456, which is split into its three bytes; a named colour gives its
            // RGB values.
            Assert.Equal(new[] { 0x12, 0x34, 0x56 }, Utils.GetRGB("1193046"));
            Assert.Equal(new[] { 0, 0, 0x56 }, Utils.GetRGB("86"));
            Assert.Equal(new[] { 255, 165, 0 }, Utils.GetRGB("Orange"));
        }
    }
}
