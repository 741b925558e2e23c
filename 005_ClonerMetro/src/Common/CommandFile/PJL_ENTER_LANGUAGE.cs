/*
 * Builds the PJL line that switches the printer language: the pjlApetail byte, the text "PJL ENTER
 * LANGUAGE=DOWNLOAD", then CR and LF.
 */
using System.Text;

namespace ClonerMetro.Common.CommandFile
{
    /// <summary>
    /// PJLコマンドのenter languageコマンド
    /// </summary>
    public struct PJL_ENTER_LANGUAGE
    {
        /// <summary>
        /// @
        /// </summary>
        public ASCII pjlApetail;
        /// <summary>
        /// CR
        /// </summary>
        public ASCII pjlCr;
        /// <summary>
        /// LF
        /// </summary>
        public ASCII pjlLf;
        /// <summary>
        /// コマンド内容
        /// </summary>
        public string pjlContent;

        /// <summary>
        /// PJLコマンドのenter languageコマンドの作成（引数はダミー）
        /// </summary>
        /// <param name="NullParam">ダミー引数</param>
        public PJL_ENTER_LANGUAGE(string NullParam = "")
        {
            // The argument is ignored. Callers pass one because new PJL_ENTER_LANGUAGE() with no
            // argument yields a zero-initialised struct without running this constructor.
            pjlApetail = ASCII.CharApetail;
            pjlCr = ASCII.CR;
            pjlLf = ASCII.LF;
            pjlContent = "PJL ENTER LANGUAGE=DOWNLOAD";
        }

        /// <summary>
        /// 作成したコマンドをbyte列に変換する
        /// </summary>
        /// <returns>byte列</returns>
        public byte[] ToByteArray()
        {
            var endianEncoder = new UTF8Encoding();
            byte[] byteArray = new byte[0];
            byteArray = Utilities.AppendByteArray(byteArray, (byte)pjlApetail);
            // The content is ASCII, so UTF-8 gives one byte per character.
            byteArray = Utilities.AppendByteArray(byteArray, endianEncoder.GetBytes(pjlContent));
            byteArray = Utilities.AppendByteArray(byteArray, (byte)pjlCr);
            byteArray = Utilities.AppendByteArray(byteArray, (byte)pjlLf);
            return byteArray;
        }
    }
}
