/*
 * Builds the data part of a WOPS delete command for one widget. It holds the command value, the
 * widget data type, the widget ID bytes and three reserved integers, each integer converted with
 * Int32ToBE.
 */
using System.Linq;
using System.Text;
using ClonerMetro.Common.LittleEndien2BigEndien;

namespace ClonerMetro.Common.CommandFile
{
    /// <summary>
    /// Deleteコマンドのデータ部分
    /// </summary>
    public struct WOPS_CMD_DELETE_STR
    {
        /// <summary>
        /// コマンド値
        /// </summary>
        public E_WOPS_CMD cmd;
        /// <summary>
        /// データの種別
        /// </summary>
        public E_WOPS_DTYPE dataType;
        /// <summary>
        /// WidgetのID
        /// </summary>
        public string widgetID;
        /// <summary>
        /// リザーブ
        /// </summary>
        public int[] param;
        /// <summary>
        /// Deleteコマンドのデータ部分を作成する
        /// </summary>
        /// <param name="widgetID">WidgetのID</param>
        public WOPS_CMD_DELETE_STR(string widgetID)
        {
            cmd = E_WOPS_CMD.WOPS_CMD_DELETE;
            dataType = E_WOPS_DTYPE.WOPS_DTYPE_WIDGET;
            this.widgetID = widgetID;
            // The three reserved integers stay zero and close the record.
            param = new int[3];
        }

        /// <summary>
        /// byte配に変換する
        /// </summary>
        /// <returns></returns>
        public byte[] ToByteArray()
        {
            var endianEncoder = new UTF8Encoding();
            byte[] byteArray = new byte[0];
            byteArray = Utilities.AppendByteArray(byteArray, ((int)cmd).Int32ToBE());
            byteArray = Utilities.AppendByteArray(byteArray, ((int)dataType).Int32ToBE());
            // The ID is written as raw UTF-8 with no length, terminator or padding, so the record
            // length follows the ID's byte count. A null ID makes GetBytes throw
            // ArgumentNullException.
            byteArray = Utilities.AppendByteArray(byteArray, endianEncoder.GetBytes(widgetID));
            byteArray = Utilities.AppendByteArray(byteArray, param.Select(t => t.Int32ToBE()).ToList().SelectMany(a => a).ToArray());
            return byteArray;
        }
    }
}
