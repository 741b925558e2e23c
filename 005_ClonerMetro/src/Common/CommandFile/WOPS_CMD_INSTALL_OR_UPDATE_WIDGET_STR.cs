/*
 * Builds the data part of a WOPS install or update command for a widget. The caller chooses the
 * command value and supplies the ID, the version and framework records, the size and the widget
 * data. The data type, both flags and three reserved zeros are fixed here. ToByteArray writes the
 * fields in declaration order, with the integers passed through Int32ToBE.
 */
using System.Linq;
using System.Text;
using ClonerMetro.Common.LittleEndien2BigEndien;

namespace ClonerMetro.Common.CommandFile
{
    /// <summary>
    /// Install/Updateコマンドのデータ部分
    /// </summary>
    public struct WOPS_CMD_INSTALL_OR_UPDATE_WIDGET_STR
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
        /// Widgetバージョン情報
        /// </summary>
        public WGT_VER_INF widgetVer;
        /// <summary>
        /// Widgetフレームワーク
        /// </summary>
        public WGT_FRMWK_INF framework;
        /// <summary>
        /// 圧縮有無
        /// </summary>
        public int compressFlg;
        /// <summary>
        /// 暗号化有無
        /// </summary>
        public int encryptFlg;
        /// <summary>
        /// リザーブ
        /// </summary>
        public int[] param;
        /// <summary>
        /// Widget本体サイズ
        /// </summary>
        public int dataSize;
        /// <summary>
        /// データサイズ
        /// </summary>
        public byte[] dataWidget;
        /// <summary>
        /// Widgetインストールもしくはアップデートコマンドのデータ部分を作成する
        /// </summary>
        /// <param name="cmd">コマンド値</param>
        /// <param name="widgetID">WidgetのID</param>
        /// <param name="widgetVer">Widgetバージョン情報</param>
        /// <param name="framework">Widgetフレームワーク</param>
        /// <param name="dataSize">Widget本体サイズ</param>
        /// <param name="dataWidget">データ</param>
        public WOPS_CMD_INSTALL_OR_UPDATE_WIDGET_STR(E_WOPS_CMD cmd, string widgetID, WGT_VER_INF widgetVer, WGT_FRMWK_INF framework, int dataSize, byte[] dataWidget)
        {
            this.cmd = cmd;
            dataType = E_WOPS_DTYPE.WOPS_DTYPE_WIDGET;
            this.widgetID = widgetID;
            this.widgetVer = widgetVer;
            this.framework = framework;
            // These flag values are the same for every instance: compressFlg is 1 and encryptFlg
            // is 0.
            compressFlg = 1;
            encryptFlg = 0;
            param = new int[3];
            // dataSize is stored as given and is never checked against dataWidget.Length, so the
            // caller must keep the two consistent.
            this.dataSize = dataSize;
            this.dataWidget = dataWidget;
        }

        /// <summary>
        /// byte配に変換する
        /// </summary>
        /// <returns>byte配</returns>
        public byte[] ToByteArray()
        {
            var endianEncoder = new UTF8Encoding();
            byte[] byteArray = new byte[0];
            byteArray = Utilities.AppendByteArray(byteArray, ((int)cmd).Int32ToBE());
            byteArray = Utilities.AppendByteArray(byteArray, ((int)dataType).Int32ToBE());
            // The ID goes in as bare UTF-8 bytes with no length or padding, so the offset of every
            // later field depends on the ID's byte count.
            byteArray = Utilities.AppendByteArray(byteArray, endianEncoder.GetBytes(widgetID));
            byteArray = Utilities.AppendByteArray(byteArray, widgetVer.ToByteArray());

            byteArray = Utilities.AppendByteArray(byteArray, framework.ToByteArray());
            byteArray = Utilities.AppendByteArray(byteArray, compressFlg.Int32ToBE());
            byteArray = Utilities.AppendByteArray(byteArray, encryptFlg.Int32ToBE());
            byteArray = Utilities.AppendByteArray(byteArray, param.Select(t => t.Int32ToBE()).ToList().SelectMany(a => a).ToArray());
            byteArray = Utilities.AppendByteArray(byteArray, dataSize.Int32ToBE());
            // The widget data follows its size field directly and ends the record.
            byteArray = Utilities.AppendByteArray(byteArray, dataWidget);
            return byteArray;
        }
    }
}
