/*
 * Builds the Universal Exit Language sequence: the ESC byte followed by the ASCII text "%-12345X",
 * nine bytes in all.
 */
using System.Text;

namespace ClonerMetro.Common.CommandFile
{
    /// <summary>
    /// UELコマンド
    /// </summary>
    public struct UEL
    {
        /// <summary>
        /// ESC
        /// </summary>
        public ASCII uelEsc;
        /// <summary>
        /// コマンド内容
        /// </summary>
        public string uelContent;

        /// <summary>
        /// UELコマンドの作成（引数はダミー）
        /// </summary>
        /// <param name="NullParam">ダミー引数</param>
        public UEL(string NullParam = "")
        {
            // The argument is ignored. Callers pass one because new UEL() with no argument gives a
            // zero-initialised struct without running this constructor.
            uelEsc = ASCII.ESC;
            uelContent = "%-12345X";
        }

        /// <summary>
        /// 作成したコマンドをbyte列に変換する
        /// </summary>
        /// <returns>byte列</returns>
        public byte[] ToByteArray()
        {
            var endianEncoder = new UTF8Encoding();
            byte[] byteArray = new byte[0];
            byteArray = Utilities.AppendByteArray(byteArray, (byte)uelEsc);
            byteArray = Utilities.AppendByteArray(byteArray, endianEncoder.GetBytes(uelContent));
            return byteArray;
        }

    }
}
