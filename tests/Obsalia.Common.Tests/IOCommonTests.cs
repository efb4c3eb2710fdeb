/*
 * Checks two file helpers on the real disk. IOCommon creates a nested folder, replaces a file's
 * text on each write and reads a missing file as empty text. Insert_Standard_ErrorLog, run inside
 * the hosted test site, appends one tab-separated, time-stamped line per call to log/ErrorLog.txt.
 */
using System;
using System.IO;
using System.Text;
using Xunit;

namespace Obsalia.Common.Tests
{
    public class IOCommonTests
    {
        [Fact]
        public void WritesReadsAndMakesFolders()
        {
            string dir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "io", "a", "b");
            IOCommon.IsPath(dir);
            Assert.True(Directory.Exists(dir));
            string file = Path.Combine(dir, "t.txt");
            Assert.True(IOCommon.WriteFile("第一行", file, Encoding.UTF8));
            Assert.True(IOCommon.WriteFile("第二行", file, Encoding.UTF8));
            // Only the second write survives, and WriteFile ends the text with a line break.
            Assert.Equal("第二行" + Environment.NewLine, IOCommon.ReadFile(file, Encoding.UTF8));
            Assert.Equal("", IOCommon.ReadFile(Path.Combine(dir, "missing.txt"), Encoding.UTF8));
        }

        [Fact]
        public void ErrorLogAppendsOneLinePerCall()
        {
            string log = Path.Combine(Web.SiteDir, "log", "ErrorLog.txt");
            // The log is cleared first so the line count covers only this test's two calls.
            File.Delete(log);
            Web.Run(() => { Insert_Standard_ErrorLog.Insert("Default.aspx", "出错了"); Insert_Standard_ErrorLog.Insert("List.aspx", "timeout"); return ""; });
            string[] lines = File.ReadAllLines(log);
            Assert.Equal(2, lines.Length);
            Assert.EndsWith("\tDefault.aspx\t出错了", lines[0]);
            Assert.EndsWith("\tList.aspx\ttimeout", lines[1]);
            Assert.True(DateTime.Now - DateTime.Parse(lines[0].Substring(0, 19)) < TimeSpan.FromMinutes(1));
        }
    }
}
