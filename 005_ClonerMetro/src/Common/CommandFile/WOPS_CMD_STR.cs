/*
 * Builds the START or END marker record of a WOPS section: the command value followed by four
 * reserved zero integers, all converted with Int32ToBE. INSTALL_UNINSTALL_UPDATE_WOPS_PART places
 * one marker on each side of the command bytes.
 */
using System.Linq;
using ClonerMetro.Common.LittleEndien2BigEndien;

namespace ClonerMetro.Common.CommandFile
{
    /// <summary>
    /// Start/Endコマンド
    /// </summary>
    public struct WOPS_CMD_STR
    {
        /// <summary>
        /// コマンド値
        /// </summary>
        public E_WOPS_CMD cmd;
        /// <summary>
        /// リザーブ
        /// </summary>
        public int[] param;
        /// <summary>
        /// Start/Endコマンドのデータ部分を作成する
        /// </summary>
        /// <param name="cmd">コマンド値</param>
        public WOPS_CMD_STR(E_WOPS_CMD cmd)
        {
            this.cmd = cmd;
            // param is public, so a caller could set reserved values before ToByteArray; otherwise
            // all four stay zero.
            param = new int[4];
        }

        /// <summary>
        /// byte配に変換する
        /// </summary>
        /// <returns>byte配</returns>
        public byte[] ToByteArray()
        {
            byte[] byteArray = new byte[0];
            byteArray = Utilities.AppendByteArray(byteArray, ((int)cmd).Int32ToBE());
            byteArray = Utilities.AppendByteArray(byteArray, param.Select(t => t.Int32ToBE()).ToList().SelectMany(a => a).ToArray());
            return byteArray;
        }
    }
}
