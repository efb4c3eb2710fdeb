using Xunit;

namespace Obsalia.Common.Tests
{
    public class LicenceTests
    {
        [Fact]
        public void RefuseAnUnlicensedHostWithoutLicenceFile()
        {
            // UrlEncoder answers false only for the licensed host; Service answers false without its licence file.
            Assert.Equal("127.0.0.1 True False", Web.Run(() => ObsaliaRequest.vi() + " " + Utils.UrlEncoder() + " " + Utils.Service()));
            Assert.Null(ObsaliaRequest.vi());
            Assert.True(Utils.UrlEncoder());
            Assert.False(Utils.Service());
        }
    }
}
