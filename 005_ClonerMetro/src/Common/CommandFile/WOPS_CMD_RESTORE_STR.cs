/*
 * Builds the fixed WOPS record used for restore: the WOPS_CMD_DELETE command value with the
 * WOPS_DTYPE_ALL data type, followed by two groups of four reserved zero integers.
 */
using System.Linq;
using ClonerMetro.Common.LittleEndien2BigEndien;

namespace ClonerMetro.Common.CommandFile
{
    /// <summary>
    /// Restoreコマンドのデータ部分
    /// </summary>
    public struct WOPS_CMD_RESTORE_STR
    {
        /// <summary>
        /// コマンド値
        /// </summary>
        private E_WOPS_CMD cmd;
        /// <summary>
        /// データの種別
        /// </summary>
        private E_WOPS_DTYPE dataType;
        /// <summary>
        /// リザーブ1
        /// </summary>
        private int[] param1;
        /// <summary>
        /// リザーブ2
        /// </summary>
        private int[] param2;

        /// <summary>
        /// Restoreコマンドのデータ部分を作成する
        /// </summary>
        /// <param name="NullParam"></param>
        public WOPS_CMD_RESTORE_STR(string NullParam = "")
        {
            // The command value is WOPS_CMD_DELETE, paired with WOPS_DTYPE_ALL instead of a widget
            // type, and no widget ID is written.
            cmd = E_WOPS_CMD.WOPS_CMD_DELETE;
            dataType = E_WOPS_DTYPE.WOPS_DTYPE_ALL;
            param1 = new int[4];
            param2 = new int[4];
        }

        /// <summary>
        /// byte配に変換する
        /// </summary>
        /// <returns></returns>
        public byte[] ToByteArray()
        {
            // All fields are private and set only by the constructor, so every instance serialises
            // to the same bytes: two integers, then eight zeros.
            byte[] byteArray = new byte[0];
            byteArray = Utilities.AppendByteArray(byteArray, ((int)cmd).Int32ToBE());
            byteArray = Utilities.AppendByteArray(byteArray, ((int)dataType).Int32ToBE());
            byteArray = Utilities.AppendByteArray(byteArray, param1.Select(t => t.Int32ToBE()).ToList().SelectMany(a => a).ToArray());
            byteArray = Utilities.AppendByteArray(byteArray, param2.Select(t => t.Int32ToBE()).ToList().SelectMany(a => a).ToArray());
            return byteArray;
        }
    }
}
