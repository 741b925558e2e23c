/*
 * Builds the binary header that precedes the WOPS part in a command file, together with its
 * serialised bytes. After filling the fields, the constructor runs three steps in order:
 * ToByteArrayForCheckSum packs the device name and integer fields, CalculateCheckSumBinaryHeader
 * sums that buffer, and ToByteArray appends the sum. The checksum therefore covers every header
 * byte except itself. The device name comes from the static PrinterModel, which must be set before
 * construction and applies to every header built after that.
 */
using System;
using System.Linq;
using System.Text;
using ClonerMetro.Common.LittleEndien2BigEndien;

namespace ClonerMetro.Common.CommandFile
{
    /// <summary>
    /// Binaryヘッダ
    /// </summary>
    public struct BINARY_HEADER
    {
        /// <summary>
        /// デバイス名称
        /// </summary>
        public string deviceName;
        /// <summary>
        /// 1バイトのNull文字
        /// </summary>
        public byte zeroByte;
        /// <summary>
        /// バージョン
        /// </summary>
        public int[] version;
        /// <summary>
        /// デバイス拡張
        /// </summary>
        public int deviceExtension;
        /// <summary>
        /// デバイス番号
        /// </summary>
        public int deviceNumber;
        /// <summary>
        /// オフセット
        /// </summary>
        public int offset;
        /// <summary>
        /// WOPS領域サイズ
        /// </summary>
        public int sizeWOPS;
        /// <summary>
        /// WOPS領域CheckSum
        /// </summary>
        public UInt32 checkSumWOPS;
        /// <summary>
        /// ゼロエリア
        /// </summary>
        public int zeroArea;
        /// <summary>
        /// Binaryフォーマット
        /// </summary>
        public int binaryFormat;
        /// <summary>
        /// byte配（checkSum算出用）
        /// </summary>
        private byte[] byteArrayForCheckSum;
        /// <summary>
        /// byte配
        /// </summary>
        private byte[] byteArray;
        /// <summary>
        /// Binaryヘッダ自体のCheckSum
        /// </summary>
        public UInt32 checkSumBinaryHeader;
        /// <summary>
        /// Binaryヘッダのデバイス名称
        /// </summary>
        public static string PrinterModel;

        /// <summary>
        /// byte配
        /// </summary>
        public byte[] ByteArray
        {
            get
            {
                // This is null only on a default-initialised struct; the constructor always fills
                // it.
                return byteArray;
            }
        }

        /// <summary>
        /// Binaryヘッダを作成する
        /// </summary>
        /// <param name="sizeWOPS">WOPS領域サイズ</param>
        /// <param name="checkSumWOPS">WOPS領域CheckSum</param>
        public BINARY_HEADER(int sizeWOPS, UInt32 checkSumWOPS)
        {
            // PrinterModel is a key into AppSetting.ListPrinterIdentifier. A null or empty model
            // leaves the name empty, and the name field then becomes DeviceWordCount padding
            // bytes.
            if (!string.IsNullOrEmpty(PrinterModel)) 
            {
                deviceName = AppSetting.ListPrinterIdentifier[PrinterModel];
            }
            else
            {
                deviceName = string.Empty;
            }
            zeroByte = (byte)ASCII.ZERO;
            version = new int[4];
            deviceExtension = 0x00100009;
            deviceNumber = (byte)ASCII.ZERO;
            offset = (byte)ASCII.ZERO;
            this.sizeWOPS = sizeWOPS;
            this.checkSumWOPS = checkSumWOPS;
            zeroArea = (byte)ASCII.ZERO;
            binaryFormat = (byte)ASCII.ZERO;
            // A struct constructor must assign every field before calling instance methods, so the
            // buffers and checksum start empty here and the three calls below fill them.
            byteArrayForCheckSum = null;
            byteArray = null;
            checkSumBinaryHeader = 0;
            ToByteArrayForCheckSum();
            CalculateCheckSumBinaryHeader();
            ToByteArray();
        }

        /// <summary>
        /// Binaryヘッダを変換する
        /// </summary>
        private void ToByteArrayForCheckSum()
        {
            var endianEncoder = new UTF8Encoding();
            byteArrayForCheckSum = new byte[0];
            byte[] byteDeviceName = endianEncoder.GetBytes(deviceName);
            // The name field always takes DeviceName.DeviceWordCount bytes. A longer UTF-8 name is
            // cut to one byte less and ends with zeroByte; with the count at 16, a 20-byte name
            // keeps 15 bytes plus zeroByte.
            if (byteDeviceName.Length > DeviceName.DeviceWordCount)
            {
                byte[] temp = new byte[DeviceName.DeviceWordCount - 1];

                Array.Copy(byteDeviceName, temp, DeviceName.DeviceWordCount - 1);
                byteDeviceName = temp;
                byteArrayForCheckSum = Utilities.AppendByteArray(byteArrayForCheckSum, byteDeviceName);
                byteArrayForCheckSum = Utilities.AppendByteArray(byteArrayForCheckSum, zeroByte);
            }
            else
            {
                byteArrayForCheckSum = Utilities.AppendByteArray(byteArrayForCheckSum, byteDeviceName);
                // A 13-byte name gets three zeroByte values. A name of exactly 16 bytes gets none,
                // so it has no terminator.
                for (int deviceNameAddCount = 0; byteDeviceName.Length + deviceNameAddCount < DeviceName.DeviceWordCount; deviceNameAddCount ++)
                {
                    byteArrayForCheckSum = Utilities.AppendByteArray(byteArrayForCheckSum, zeroByte);
                }
            }

            // Each of the four version integers is converted with Int32ToBE and flattened in
            // order. All four are zero, because the constructor never sets them.
            byteArrayForCheckSum = Utilities.AppendByteArray(byteArrayForCheckSum, version.Select(t => t.Int32ToBE()).ToList().SelectMany(a => a).ToArray());
            byteArrayForCheckSum = Utilities.AppendByteArray(byteArrayForCheckSum, deviceExtension.Int32ToBE());
            byteArrayForCheckSum = Utilities.AppendByteArray(byteArrayForCheckSum, deviceNumber.Int32ToBE());
            byteArrayForCheckSum = Utilities.AppendByteArray(byteArrayForCheckSum, offset.Int32ToBE());
            byteArrayForCheckSum = Utilities.AppendByteArray(byteArrayForCheckSum, sizeWOPS.Int32ToBE());
            // The order of these appends is the header's byte layout. The checksum reads the
            // buffer in four-byte groups, so its length must be a multiple of four; with four-byte
            // integers it is 16 + 16 + 28 = 60 bytes.
            byteArrayForCheckSum = Utilities.AppendByteArray(byteArrayForCheckSum, checkSumWOPS.Int32ToBE());
            byteArrayForCheckSum = Utilities.AppendByteArray(byteArrayForCheckSum, zeroArea.Int32ToBE());
            byteArrayForCheckSum = Utilities.AppendByteArray(byteArrayForCheckSum, binaryFormat.Int32ToBE());
        }

        /// <summary>
        /// Binaryヘッダのチェックサムを算出する
        /// </summary>
        private void CalculateCheckSumBinaryHeader()
        {
            // This must run after ToByteArrayForCheckSum has filled the buffer, because
            // CalculateCheckSum throws on a null array.
            checkSumBinaryHeader = CheckSum.CalculateCheckSum(byteArrayForCheckSum);
        }

        /// <summary>
        /// Binaryヘッダをbyteに変換する
        /// </summary>
        private void ToByteArray()
        {
            byteArray = new byte[0];
            byteArray = byteArrayForCheckSum;
            // Only now is the header complete: the summed bytes followed by checkSumBinaryHeader
            // as converted by Int32ToBE.
            byteArray = Utilities.AppendByteArray(byteArray, checkSumBinaryHeader.Int32ToBE());
        }

    }
}
