using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using BRIDAZA.Common;
using DLDPHIF;
using Xunit;

namespace BRIDAZA.Tests
{
    /// <summary>
    /// Asks BRIDAZA.Plugin what the host asks it, through DLDPHIF.IPlugin; and encodes a password as
    /// the view does before it hands it to DORRATIA.exe.
    /// </summary>
    public class PluginTests
    {
        private readonly Plugin _plugin = new Plugin();

        /// <summary>
        /// The host's side: answers the keys it is given.
        /// </summary>
        private class Host : IBase
        {
            public Dictionary<string, object> Values = new Dictionary<string, object>();

            public List<object> GetObjectsFromBase(string key)
            {
                object value;
                return Values.TryGetValue(key, out value) ? new List<object> { value } : null;
            }

            public string GetXMLFromBase(string request) { throw new NotSupportedException(); }

            public bool SetObjectsToBase(string request, List<object> objectData) { throw new NotSupportedException(); }
        }

        [Fact]
        public void NameComesFromTheLanguageFileOfThePath()
        {
            string folder = AppDomain.CurrentDomain.BaseDirectory;

            Assert.True(_plugin.SetObjectsToPlugin("Path", new List<object> { folder }));

            Assert.Equal(new List<object> { "Scan password" }, _plugin.GetObjectsFromPlugin("Name"));
            Assert.Null(_plugin.GetObjectsFromPlugin("PluginName"));
        }

        [Fact]
        public void BaseIsKeptAndAWrongOneRefused()
        {
            var host = new Host();

            Assert.True(_plugin.SetObjectsToPlugin("Base", new List<object> { host }));
            Assert.Same(host, _plugin.DPHBase);
            Assert.False(_plugin.SetObjectsToPlugin("Base", new List<object> { "not a base" }));
            Assert.False(_plugin.SetObjectsToPlugin("Base", new List<object>()));
            Assert.False(_plugin.SetObjectsToPlugin("DeviceID", new List<object> { "x" }));
        }

        [Theory]
        [InlineData("HL-H625CDW series USB", "true")]
        [InlineData("s2825cdn on NetWork", "true")]
        [InlineData("HL-X999 series USB", "false")]
        [InlineData("HL-H815DW series", "false")]
        public void IsSupportedNeedsAConnectionAndASupportedModel(string description, string expected)
        {
            var host = new Host();
            host.Values["Description"] = description;
            _plugin.SetObjectsToPlugin("Base", new List<object> { host });

            Assert.Equal("<IsSupported>" + expected + "</IsSupported>", _plugin.GetXMLFromPlugin("<get><request>IsSupported</request></get>"));
        }

        [Fact]
        public void IsSupportedIsFalseWithoutBase()
        {
            Assert.Equal("<IsSupported>false</IsSupported>", _plugin.GetXMLFromPlugin("<get><request>IsSupported</request></get>"));
        }

        /// <summary>
        /// As ScanPassword.Encode: UTF-8 bytes zero-padded to len + (8 - len % 8), Blowfish ECB with
        /// Constant.KeyBlowFish, lower-case hex; ScanPassword reads it back with Decrypt_ECB(hex).
        /// </summary>
        private static string Encode(string password)
        {
            byte[] padded = new byte[password.Length + (8 - password.Length % 8)];
            byte[] bytes = Encoding.UTF8.GetBytes(password);
            Buffer.BlockCopy(bytes, 0, padded, 0, bytes.Length);
            var s = new StringBuilder();
            foreach (byte b in new BlowFish(Constant.KeyBlowFish).Encrypt_ECB(padded))
            {
                s.AppendFormat("{0:x2}", b);
            }
            return s.ToString();
        }

        [Fact]
        public void PasswordIsBlowfishEcbHexAndDecodesBack()
        {
            // 8 characters take a second, all-zero block. The 7 zero key bytes repeat to the
            // all-zero key, whose published cipher text of a zero block is 4ef997456198dd78.
            string hex = Encode("Scan2026");
            Assert.Equal(32, hex.Length);
            Assert.Equal("4ef997456198dd78", hex.Substring(16));
            Assert.Equal("Scan2026", new BlowFish(Constant.KeyBlowFish).Decrypt_ECB(hex));

            Assert.Equal(16, Encode("abc").Length);
            Assert.Equal("abc", new BlowFish(Constant.KeyBlowFish).Decrypt_ECB(Encode("abc")));
        }
    }
}
