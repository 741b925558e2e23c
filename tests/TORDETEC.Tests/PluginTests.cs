/*
 * Exercises Plugin through a Host object: the theory hands the host to SetObjectsToPlugin under
 * "Base", asks GetXMLFromPlugin whether icon P1 is supported, and reads back IPAddress. The fact
 * checks that an unknown request, empty XML and an object that is not an IBase are rejected.
 */
using System.Collections.Generic;
using Xunit;

namespace TORDETEC.Tests
{
    public class PluginTests
    {
        /// <summary>
        /// A printer is supported when the host knows its address; the address is kept for the
        /// view.
        /// </summary>
        [Theory]
        [InlineData("192.0.2.7", "true")]
        [InlineData("", "false")]
        public void IsSupportedWhenTheHostGivesTheIconsAddress(string address, string supported)
        {
            var host = new Host();
            // Host answers any request containing <request>IPaddress</request> with
            // <IPaddress>value</IPaddress>, so an empty address arrives as an empty element.
            host.Xml["IPaddress"] = address;
            var plugin = new Plugin();
            Assert.True(plugin.SetObjectsToPlugin("Base", new List<object> { host }));

            Assert.Equal("<IsSupported>" + supported + "</IsSupported>",
                plugin.GetXMLFromPlugin("<get><request>IsSupported</request><iconname>P1</iconname></get>"));
            // An empty address is expected to leave IPAddress null rather than "".
            Assert.Equal(address == "" ? null : address, plugin.IPAddress);
        }

        [Fact]
        public void OtherRequestsAreRefused()
        {
            var plugin = new Plugin();

            Assert.Throws<System.ArgumentOutOfRangeException>(() => plugin.GetXMLFromPlugin("<get><request>Other</request></get>"));
            Assert.Throws<System.ArgumentNullException>(() => plugin.GetXMLFromPlugin(""));
            Assert.False(plugin.SetObjectsToPlugin("Base", new List<object> { "not a base" }));
        }
    }
}
