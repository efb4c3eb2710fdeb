/*
 * Checks the script text MessageBox writes into a response. Page captures what each call writes
 * into a mock request. Show is run inside the hosted site, and the link it writes is then followed
 * with Get to render ShowMsg.aspx.
 */
using System.Text.RegularExpressions;
using Xunit;

namespace Obsalia.Common.Tests
{
    public class MessageBoxTests
    {
        [Fact]
        public void WritesScripts()
        {
            Assert.Equal("<script type=\"text/javascript\">alert('its ok\\u003cb\\u003e');</script>", Web.Page(() => MessageBox.Alert("it's \"ok\"\n<b>")));
            Assert.Equal("<script type=\"text/javascript\">alert('saved');document.location.href='/list.aspx?id=1';</script>", Web.Page(() => MessageBox.Alert("saved", "/list.aspx?id=1")));
            Assert.Equal("<script type=\"text/javascript\">alert('saved');parent.document.getElementById('div_SetMsg').style.display='none';parent.document.location.href='/list.aspx';</script>", Web.Page(() => MessageBox.AlertBack("saved", "/list.aspx")));
            // With an empty address, AlertBack writes history.back instead of the parent-frame
            // redirect.
            Assert.Equal("<script type=\"text/javascript\">alert('no');history.back(-1);</script>", Web.Page(() => MessageBox.AlertBack("no", "")));
            // AlertGo with an empty address writes no alert at all, only the history step.
            Assert.Equal("<script type=\"text/javascript\">history.back(-1);</script>", Web.Page(() => MessageBox.AlertGo("'x'", "")));
            Assert.Equal("<script type=\"text/javascript\">f(1);</script>", Web.Page(() => MessageBox.Script("f(1);")));
            Assert.Equal("<script type=\"text/javascript\">window.top.document.location.href='/index.aspx';</script>", Web.Page(() => MessageBox.GoBack("/index.aspx")));
            string ajax = Web.Page(() => MessageBox.Ajax("/count.ashx?id=1", "GET", false));
            Assert.StartsWith("var ajaxbackhttp;", ajax);
            Assert.Contains("ajaxbackhttp.open(\"GET\", \"/count.ashx?id=1\", false);", ajax);
        }

        [Fact]
        public void ShowGoesToShowMsg()
        {
            string page = Web.Run(() => { MessageBox.Show("He said \"hi\"\n& bye", 2, "/x"); return ""; });
            // In the link the quotes and line break are gone, & becomes %26, spaces become + and
            // the ref address is encoded with lower-case hex.
            Assert.Contains("href=\"/ShowMsg.aspx?type=2&msg=He+said+hi%26+bye&ref=%2fx\"", page);
            page = Web.Get("/ShowMsg.aspx?type=2&msg=He+said+hi%26+bye&ref=%2fx");
            Assert.Contains("<h3>错误提示</h3>", page);
            Assert.Contains("<p>He said hi&amp; bye</p>", page);
            Assert.Contains("<a href=\"/x\">", page);

            string url = Regex.Match(Web.Run(() => { MessageBox.Show("保存成功", 1); return ""; }), "href=\"([^\"]*)\"").Groups[1].Value;
            page = Web.Get(url);
            Assert.Contains("<h3>成功提示</h3>", page);
            Assert.Contains("<p>保存成功</p>", page);
            // Without an address, the page's link steps back one entry in the browser history.
            Assert.Contains("<a href=\"javascript:history.back(-1);\">", page);

            url = Regex.Match(Web.Run(() => { MessageBox.Show("保存成功", 1, "/list.aspx?id=1&page=2"); return ""; }), "href=\"([^\"]*)\"").Groups[1].Value;
            // The & in the return address is HTML-encoded in the rendered link.
            Assert.Contains("<a href=\"/list.aspx?id=1&amp;page=2\">", Web.Get(url));
        }
    }
}
