using System;
using System.Text;
using BRIDAZA.Common;
using VELMEREN.Common;
using Xunit;

namespace VELMEREN.Tests
{
    /// <summary>
    /// User names and passwords go to the printer as the page's Encode makes them (UTF-8, zero
    /// padded to a whole 8-byte block, Blowfish ECB with Constant.KeyBlowFish, Base64) and come back
    /// through its Decode.
    /// </summary>
    public class EncodingTests
    {
        private static string Encode(string text)
        {
            byte[] obj = Encoding.UTF8.GetBytes(text);
            byte[] buffer = new byte[obj.Length + (8 - obj.Length % 8)];
            Buffer.BlockCopy(obj, 0, buffer, 0, obj.Length);
            return Convert.ToBase64String(new BlowFish(Constant.KeyBlowFish).Encrypt_ECB(buffer));
        }

        private static string Decode(string base64)
        {
            string text = Encoding.UTF8.GetString(new BlowFish(Constant.KeyBlowFish).Decrypt_ECB(Convert.FromBase64String(base64)));
            return text.Contains("\0") ? text.Remove(text.IndexOf("\0", StringComparison.Ordinal)) : text;
        }

        [Theory]
        [InlineData("secret", "6zRUOvbN/nw=")]
        [InlineData("user@example.com", "dS3BVl6v5m+L30FPSITgj075l0VhmN14")]
        public void EncodesAsThePrinterExpectsAndBack(string text, string onTheWire)
        {
            Assert.Equal(onTheWire, Encode(text));
            Assert.Equal(text, Decode(onTheWire));
        }
    }
}
