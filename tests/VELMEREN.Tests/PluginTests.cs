/*
 * Tests a Plugin by driving it as a host does. Load sends the folder under "Path" and then an
 * IBase under "Base", and that IBase carries the connection mode. After that the tests read Name
 * and Description as objects and IsSupported as an XML reply. Other tests check what happens when
 * a request is unknown, when Base is never sent, and when a set request carries the wrong data.
 */
using System;
using System.Collections.Generic;
using DLDPHIF;
using Xunit;

namespace VELMEREN.Tests
{
    /// <summary>
    /// The host's requests in the order it sends them: Path (the plug-in's folder), Base, then
    /// Name, Description and IsSupported.
    /// </summary>
    public class PluginTests
    {
        /// <summary>
        /// The IBase handed to the plug-in: GetObjectsFromBase wraps the value stored under the key
        /// in a one-element list, so a key missing from the dictionary throws KeyNotFoundException;
        /// the other two requests return empty or false.
        /// </summary>
        private class Base : IBase
        {
            private readonly Dictionary<string, object> values;

            public Base(Dictionary<string, object> values)
            {
                this.values = values;
            }

            public List<object> GetObjectsFromBase(string key)
            {
                return new List<object> { values[key] };
            }

            public string GetXMLFromBase(string request)
            {
                return string.Empty;
            }

            public bool SetObjectsToBase(string request, List<object> objectData)
            {
                return false;
            }
        }

        private static Plugin Load(string modeConnect)
        {
            var plugin = new Plugin();
            // The plug-in's folder, where the build puts VELMEREN.xml.
            string folder = AppDomain.CurrentDomain.BaseDirectory;
            Assert.True(plugin.SetObjectsToPlugin("Path", new List<object> { folder }));
            var values = new Dictionary<string, object> { { "ModeConnect", modeConnect } };
            // ModeConnect is the only key this Base answers, so IsSupported depends on nothing
            // else it could ask for.
            Assert.True(plugin.SetObjectsToPlugin("Base", new List<object> { new Base(values) }));
            return plugin;
        }

        [Fact]
        public void NameAndDescriptionComeFromTheLanguageFile()
        {
            Plugin plugin = Load("USB");

            Assert.Equal("E-mail Settings", plugin.GetObjectsFromPlugin("Name")[0]);
            Assert.Equal("The e-mail account the printer uses to send e-mail.", plugin.GetObjectsFromPlugin("Description")[0]);
            // A name the plug-in does not know comes back as null, not as an empty list.
            Assert.Null(plugin.GetObjectsFromPlugin("PluginName"));
        }

        /// <summary>
        /// The mode is matched case-sensitively: "NetWork" is supported while "Network" is not, and
        /// an empty mode is not supported.
        /// </summary>
        [Theory]
        [InlineData("USB", "true")]
        [InlineData("NetWork", "true")]
        [InlineData("Network", "false")]
        [InlineData("", "false")]
        public void IsSupportedOnlyOverUsbOrNetwork(string modeConnect, string supported)
        {
            Plugin plugin = Load(modeConnect);

            Assert.Equal("<IsSupported>" + supported + "</IsSupported>",
                plugin.GetXMLFromPlugin("<get><request>IsSupported</request></get>"));
        }

        [Fact]
        public void WithoutBaseNothingIsSupported()
        {
            // When Path and Base were never sent, the answer is false rather than an exception.
            Assert.Equal("<IsSupported>false</IsSupported>", new Plugin().GetXMLFromPlugin("<get><request>IsSupported</request></get>"));
        }

        [Fact]
        public void UnknownOrEmptySetRequestsAreRefused()
        {
            var plugin = new Plugin();

            Assert.False(plugin.SetObjectsToPlugin("Other", new List<object> { "x" }));
            // A Base request is refused if its list is empty or its first item is not an IBase.
            Assert.False(plugin.SetObjectsToPlugin("Base", new List<object>()));
            Assert.False(plugin.SetObjectsToPlugin("Base", new List<object> { "not a base" }));
        }
    }
}
