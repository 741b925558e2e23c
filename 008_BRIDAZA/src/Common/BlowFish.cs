using System;
using System.Text;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto.Parameters;

namespace BRIDAZA.Common
{
    /// <summary>
    /// Blowfish in ECB mode over whole 8-byte blocks; the callers pad the data. The cipher itself is
    /// BouncyCastle's BlowfishEngine.
    /// </summary>
    public class BlowFish
    {
        private readonly byte[] m_Key;

        public BlowFish(byte[] key)
        {
            m_Key = key;
        }

        public byte[] Encrypt_ECB(byte[] data)
        {
            return Crypt(true, data);
        }

        public byte[] Decrypt_ECB(byte[] data)
        {
            return Crypt(false, data);
        }

        /// <summary>
        /// Takes the cipher text as hex and returns the plain text with its zero padding removed.
        /// </summary>
        public string Decrypt_ECB(string hexString)
        {
            byte[] data = new byte[hexString.Length / 2];
            for (int i = 0; i < data.Length; i++)
            {
                data[i] = Convert.ToByte(hexString.Substring(i * 2, 2), 16);
            }
            return Encoding.UTF8.GetString(Decrypt_ECB(data)).TrimEnd('\0');
        }

        private byte[] Crypt(bool forEncryption, byte[] data)
        {
            var engine = new BlowfishEngine();
            engine.Init(forEncryption, new KeyParameter(m_Key));
            byte[] result = new byte[data.Length];
            for (int i = 0; i < data.Length; i += engine.GetBlockSize())
            {
                engine.ProcessBlock(data, i, result, i);
            }
            return result;
        }
    }
}
