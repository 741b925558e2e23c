// Wire values of the command file sent to the printer's raw port 9100.
// The printer stand-in (stubs/printer) reads the same values; change both together.
//   E_WOPS_CMD   : WOPS_CMD_START = 1, WOPS_CMD_END = 2, WOPS_CMD_INSTALL = 3,
//                  WOPS_CMD_UPGRADE = 4, WOPS_CMD_DELETE = 5            (int32, big-endian)
//   E_WOPS_DTYPE : WOPS_DTYPE_WIDGET = 1, WOPS_DTYPE_ALL = 2            (int32, big-endian)
//   WGT_VER_INF  : major, minor, revision as 3 x int32 big-endian       (12 bytes)
//   WGT_FRMWK_INF: major, minor, revision as 3 x int32 big-endian       (12 bytes)
//   ASCII        : ZERO = 0x00, LF = 0x0A, CR = 0x0D, ESC = 0x1B, CharApetail = 0x40 ('@')
using System.Linq;
using ClonerMetro.Common.LittleEndien2BigEndien;

namespace ClonerMetro.Common.CommandFile
{
    /// <summary>
    /// コマンドファイルで使うASCII文字
    /// </summary>
    public enum ASCII : byte
    {
        /// <summary>
        /// Nullバイト
        /// </summary>
        ZERO = 0x00,
        /// <summary>
        /// LF
        /// </summary>
        LF = 0x0A,
        /// <summary>
        /// CR
        /// </summary>
        CR = 0x0D,
        /// <summary>
        /// ESC
        /// </summary>
        ESC = 0x1B,
        /// <summary>
        /// @
        /// </summary>
        CharApetail = 0x40
    }

    /// <summary>
    /// WOPSコマンド値
    /// </summary>
    public enum E_WOPS_CMD
    {
        /// <summary>
        /// WOPS領域の開始
        /// </summary>
        WOPS_CMD_START = 1,
        /// <summary>
        /// WOPS領域の終了
        /// </summary>
        WOPS_CMD_END = 2,
        /// <summary>
        /// Widgetインストール
        /// </summary>
        WOPS_CMD_INSTALL = 3,
        /// <summary>
        /// Widgetアップデート
        /// </summary>
        WOPS_CMD_UPGRADE = 4,
        /// <summary>
        /// Widget削除
        /// </summary>
        WOPS_CMD_DELETE = 5
    }

    /// <summary>
    /// WOPSコマンドのデータ種別
    /// </summary>
    public enum E_WOPS_DTYPE
    {
        /// <summary>
        /// Widget
        /// </summary>
        WOPS_DTYPE_WIDGET = 1,
        /// <summary>
        /// 全データ
        /// </summary>
        WOPS_DTYPE_ALL = 2
    }

    /// <summary>
    /// Widgetバージョン情報
    /// </summary>
    public struct WGT_VER_INF
    {
        /// <summary>
        /// Major
        /// </summary>
        public int major;
        /// <summary>
        /// Minor
        /// </summary>
        public int minor;
        /// <summary>
        /// Revision
        /// </summary>
        public int revision;

        /// <summary>
        /// Widgetバージョン情報を作成する
        /// </summary>
        public WGT_VER_INF(int major, int minor, int revision)
        {
            this.major = major;
            this.minor = minor;
            this.revision = revision;
        }

        /// <summary>
        /// byte配に変換する (3 x int32 big-endian)
        /// </summary>
        /// <returns>byte配</returns>
        public byte[] ToByteArray()
        {
            return new[] { major, minor, revision }.Select(t => t.Int32ToBE()).SelectMany(a => a).ToArray();
        }
    }

    /// <summary>
    /// Widgetフレームワーク情報
    /// </summary>
    public struct WGT_FRMWK_INF
    {
        /// <summary>
        /// Major
        /// </summary>
        public int major;
        /// <summary>
        /// Minor
        /// </summary>
        public int minor;
        /// <summary>
        /// Revision
        /// </summary>
        public int revision;

        /// <summary>
        /// Widgetフレームワーク情報を作成する
        /// </summary>
        public WGT_FRMWK_INF(int major, int minor, int revision)
        {
            this.major = major;
            this.minor = minor;
            this.revision = revision;
        }

        /// <summary>
        /// byte配に変換する (3 x int32 big-endian)
        /// </summary>
        /// <returns>byte配</returns>
        public byte[] ToByteArray()
        {
            return new[] { major, minor, revision }.Select(t => t.Int32ToBE()).SelectMany(a => a).ToArray();
        }
    }
}
