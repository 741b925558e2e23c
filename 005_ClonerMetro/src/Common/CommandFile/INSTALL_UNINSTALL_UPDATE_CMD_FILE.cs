/*
 * Assembles a command file around caller-supplied WOPS command bytes: an opening UEL, the PJL
 * enter-language line, the binary header, the WOPS part and a closing UEL.
 */
using System;
using System.Linq;

namespace ClonerMetro.Common.CommandFile
{
    /// <summary>
    /// Widgetインストールコマンド　もしくは　Widgetアップデートコマンドファイルのデータ結合
    /// </summary>
    public struct INSTALL_UNINSTALL_UPDATE_CMD_FILE
    {
        /// <summary>
        /// UELコマンドの開始
        /// </summary>
        public UEL uelStart;
        /// <summary>
        /// PJLコマンドのenter languageコマンド
        /// </summary>
        public PJL_ENTER_LANGUAGE pjlEnterLanguage;
        /// <summary>
        /// Binaryヘッダ
        /// </summary>
        public BINARY_HEADER binaryHeader;
        /// <summary>
        /// コマンドと送付データ本体
        /// </summary>
        public INSTALL_UNINSTALL_UPDATE_WOPS_PART wopsPart;
        /// <summary>
        /// UELコマンドの終了
        /// </summary>
        public UEL uelEnd;

        /// <summary>
        /// Installコマンドの構成
        /// </summary>
        /// <param name="commandContent"></param>
        public INSTALL_UNINSTALL_UPDATE_CMD_FILE(byte[] commandContent)
        {
            uelStart = new UEL(string.Empty);
            pjlEnterLanguage = new PJL_ENTER_LANGUAGE(string.Empty);
            // The WOPS part is built first, because the header needs its padded length and its
            // checksum.
            wopsPart = new INSTALL_UNINSTALL_UPDATE_WOPS_PART(commandContent);
            // Count() is the length after padding to a multiple of four, so the header's size
            // field matches the WOPS bytes that ToByteArray writes.
            binaryHeader = new BINARY_HEADER(wopsPart.ByteArray.Count(), wopsPart.CheckSumWops);
            uelEnd = new UEL(string.Empty);
        }

        /// <summary>
        /// Widgetインストールコマンド硬化アップデートコマンドファイルをbyte列に変換する
        /// </summary>
        /// <returns>byte列データ</returns>
        public byte[] ToByteArray()
        {
            byte[] byteArray = new byte[0];
            byteArray = Utilities.AppendByteArray(byteArray, uelStart.ToByteArray());
            byteArray = Utilities.AppendByteArray(byteArray, pjlEnterLanguage.ToByteArray());
            // binaryHeader.ByteArray already ends with the header's own checksum, so nothing else
            // separates the header from the WOPS part.
            byteArray = Utilities.AppendByteArray(byteArray, binaryHeader.ByteArray);
            byteArray = Utilities.AppendByteArray(byteArray, wopsPart.ByteArray);
            byteArray = Utilities.AppendByteArray(byteArray, uelEnd.ToByteArray());
            return byteArray;
        }
    }
}
