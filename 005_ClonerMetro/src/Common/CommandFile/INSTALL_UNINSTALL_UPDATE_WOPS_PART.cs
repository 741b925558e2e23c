/*
 * Builds the WOPS section of a command file: a START marker, the caller's command bytes and an END
 * marker, padded to a multiple of four bytes and then summed. The constructor's order matters.
 * ToByteArray joins the pieces, CheckWopsPartBytesMod4IsZero pads them, and CalculateCheckSumWops
 * sums the padded array, which CheckSum needs to be a multiple of four long. ByteArray and
 * CheckSumWops then feed the binary header's size and checksum fields.
 */
using System;
using System.Linq;

namespace ClonerMetro.Common.CommandFile
{
    /// <summary>
    /// Widgetインストールコマンド　もしくは　Widgetアップデートコマンドの本体とデータ
    /// </summary>
    public struct INSTALL_UNINSTALL_UPDATE_WOPS_PART
    {
        /// <summary>
        /// WOPSコマンドのSTART
        /// </summary>
        private WOPS_CMD_STR wopsStartCmd;
        /// <summary>
        /// WOPSコマンド+データ
        /// </summary>
        private byte[] commandContent;
        /// <summary>
        /// WOPSコマンドのEND
        /// </summary>
        private WOPS_CMD_STR wopsEndCmd;
        /// <summary>
        /// byte配
        /// </summary>
        private byte[] byteArray;
        /// <summary>
        /// byte配のcheckSum
        /// </summary>
        public UInt32 checkSumWops;
        /// <summary>
        /// byte配
        /// </summary>
        public byte[] ByteArray
        {
            get
            {
                return byteArray;
            }
        }

        /// <summary>
        /// byte配のcheckSum
        /// </summary>
        public UInt32 CheckSumWops
        {
            get
            {
                return checkSumWops;
            }
        }

        /// <summary>
        /// Widgetインストールコマンド　もしくは　Widgetアップデートコマンドの本体とデータ作成
        /// </summary>
        /// <param name="commandContent">コマンドとデータ</param>
        public INSTALL_UNINSTALL_UPDATE_WOPS_PART(byte[] commandContent)
        {
            wopsStartCmd = new WOPS_CMD_STR(E_WOPS_CMD.WOPS_CMD_START);
            this.commandContent = commandContent;
            wopsEndCmd = new WOPS_CMD_STR(E_WOPS_CMD.WOPS_CMD_END);
            // Every field is assigned here, before the instance methods run, as a struct
            // constructor requires.
            byteArray = null;
            checkSumWops = 0;
            ToByteArray();
            // Padding must come before the checksum. CalculateCheckSum throws on a length that is
            // not a multiple of four, and the padding bytes count in both the sum and the size.
            CheckWopsPartBytesMod4IsZero();
            CalculateCheckSumWops();
        }

        /// <summary>
        /// WOPSコマンド＋データのchecksum作成
        /// </summary>
        private void CalculateCheckSumWops()
        {
            checkSumWops = CheckSum.CalculateCheckSum(byteArray);
        }

        /// <summary>
        /// Commandを変換する
        /// </summary>
        private void ToByteArray()
        {
            byteArray = new byte[0];
            byteArray = Utilities.AppendByteArray(byteArray, wopsStartCmd.ToByteArray());
            byteArray = Utilities.AppendByteArray(byteArray, commandContent);
            byteArray = Utilities.AppendByteArray(byteArray, wopsEndCmd.ToByteArray());
        }

        /// <summary>
        /// WOPS_CMD_START+commandContent+WOPS_CMD_ENDの4バイト合計が4で割り切れるまでNullバイトで埋める
        /// </summary>
        private void CheckWopsPartBytesMod4IsZero()
        {
            // A joined length of 77 gets three bytes and reaches 80; a length already divisible by
            // four gets none.
            while ((byteArray.Count()) % 4 != 0)
            {
                byteArray = Utilities.AppendByteArray(byteArray, (byte)ASCII.ZERO);
            }
        }
    }
}
