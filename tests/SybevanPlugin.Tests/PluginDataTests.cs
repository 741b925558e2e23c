/*
 * Drives PluginData only through the host-facing IPlugin interface. It makes object requests by
 * key (Name, Description, Path, Base) and XML requests wrapped in get and request elements. A fake
 * IBase records which keys the plugin asks the host for. The tests check the culture taken from
 * the host's language, that only the USB device of the registered device file is supported, and
 * that unknown keys or non-XML requests give null or ArgumentOutOfRangeException.
 */
using System;
using System.Collections.Generic;
using DLDPHIF;
using PelreLin.Multilingual;
using SybevanPlugin.Model.Plugin;
using Xunit;

namespace SybevanPlugin.Tests
{
    /// <summary>
    /// Asks PluginData what the host asks it, through DLDPHIF.IPlugin.
    /// </summary>
    public class PluginDataTests
    {
        /// <summary>
        /// xUnit makes a new test instance per test, so each test talks to its own PluginData.
        /// </summary>
        private readonly IPlugin _plugin = new PluginData();

        public PluginDataTests()
        {
            StandIns.Ensure();
        }

        private string IsSupported(string deviceId)
        {
            // The id is concatenated into the XML unescaped; the ids used here contain no
            // characters XML reserves.
            return _plugin.GetXMLFromPlugin("<get><request>IsSupported</request><wiaDeviceId>" + deviceId + "</wiaDeviceId></get>");
        }

        /// <summary>
        /// The host's side: answers the keys it is given and records what it was asked.
        /// </summary>
        private class Host : IBase
        {
            public readonly List<string> Asked = new List<string>();
            public Dictionary<string, object> Values = new Dictionary<string, object>();

            public List<object> GetObjectsFromBase(string key)
            {
                Asked.Add(key);
                object value;
                // Keys missing from Values answer null, not an empty list.
                return Values.TryGetValue(key, out value) ? new List<object> { value } : null;
            }

            /// <summary>
            /// The other IBase members throw, so a test fails if the plugin calls them while
            /// handling these requests.
            /// </summary>
            public string GetXMLFromBase(string request) { throw new NotSupportedException(); }

            public bool SetObjectsToBase(string request, List<object> objectData) { throw new NotSupportedException(); }
        }

        [Fact]
        public void NameIsTheSaveOptionText()
        {
            Assert.Equal(new List<object> { "Save Option" }, _plugin.GetObjectsFromPlugin("Name"));
        }

        [Fact]
        public void DescriptionIsEmpty()
        {
            Assert.Equal(new List<object> { "" }, _plugin.GetObjectsFromPlugin("Description"));
        }

        [Fact]
        public void PathIsAccepted()
        {
            Assert.True(_plugin.SetObjectsToPlugin("Path", new List<object> { "/plugins/save-option" }));
        }

        [Fact]
        public void BaseIsTakenAndItsLanguageSetsTheCulture()
        {
            var host = new Host();
            host.Values["CurrentLanguage"] = "fr-FR";
            // Resources.Culture is static and shared with other tests, so it is restored in the
            // finally block even when an assertion fails.
            var before = Resources.Culture;

            try
            {
                Assert.True(_plugin.SetObjectsToPlugin("Base", new List<object> { host }));
                // Taking the host asks it for exactly one key, CurrentLanguage, once.
                Assert.Equal(new[] { "CurrentLanguage" }, host.Asked);
                // The host gave "fr-FR" and the current culture reads "fr", only the language
                // part.
                Assert.Equal("fr", CultureService.Current.Culture);
            }
            finally
            {
                Resources.Culture = before;
            }

            // A list without the host's IBase is refused.
            Assert.Throws<ArgumentOutOfRangeException>(() => _plugin.SetObjectsToPlugin("Base", new List<object> { "not a base" }));
        }

        [Fact]
        public void OnlyAUsbScannerIsSupported()
        {
            // Replace turns CRLF into LF so the exact comparison holds whichever newline the XML
            // writer emits.
            Assert.Equal("<?xml version=\"1.0\"?>\n<IsSupported>true</IsSupported>", IsSupported(StandIns.UsbId).Replace("\r\n", "\n"));
            Assert.Contains("<IsSupported>false</IsSupported>", IsSupported(StandIns.LanId));
            // A request without a wiaDeviceId element answers false instead of throwing.
            Assert.Contains("<IsSupported>false</IsSupported>", _plugin.GetXMLFromPlugin("<get><request>IsSupported</request></get>"));
        }

        [Fact]
        public void UnknownKeyGivesNothingAndCannotBeSet()
        {
            Assert.Null(_plugin.GetObjectsFromPlugin("Unknown"));
            // Unknown keys are asymmetric: both get calls answer null, while a set throws.
            Assert.Null(_plugin.GetXMLFromPlugin("<get><request>Unknown</request></get>"));
            Assert.Throws<ArgumentOutOfRangeException>(() => _plugin.SetObjectsToPlugin("Unknown", new List<object>()));
        }

        [Fact]
        public void RequestThatIsNotXmlIsRefused()
        {
            // Text that is not XML at all is refused with ArgumentOutOfRangeException, the same
            // exception as an unknown key on set.
            Assert.Throws<ArgumentOutOfRangeException>(() => _plugin.GetXMLFromPlugin("IsSupported"));
        }
    }
}
