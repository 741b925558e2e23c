/*
 * Assembles a restore command file: an opening UEL, the PJL enter-language line, the raw bytes of
 * a backup file and a closing UEL. Only the path is stored; the file is read when ToByteArray
 * runs.
 */
using System.IO;

namespace ClonerMetro.Common.CommandFile
{
    /// <summary>
    /// リストアコマンドファイルのデータ結合
    /// </summary>
    public struct RESTORE_CMD_FILE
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
        /// データ本体のパス
        /// </summary>
        public string dataBackupFilePath;
        /// <summary>
        /// UELコマンドの終了
        /// </summary>
        public UEL uelEnd;

        /// <summary>
        /// リストアコマンドの構成
        /// </summary>
        public RESTORE_CMD_FILE(string dataBackupFilePath)
        {
            uelStart = new UEL(string.Empty);
            pjlEnterLanguage = new PJL_ENTER_LANGUAGE(string.Empty);
            this.dataBackupFilePath = dataBackupFilePath;
            uelEnd = new UEL(string.Empty);
        }

        /// <summary>
        /// リストアコマンドファイルをbyte列に変換する
        /// </summary>
        /// <returns>byte列データ</returns>
        public byte[] ToByteArray()
        {
            byte[] byteArray = new byte[0];
            byteArray = Utilities.AppendByteArray(byteArray, uelStart.ToByteArray());
            byteArray = Utilities.AppendByteArray(byteArray, pjlEnterLanguage.ToByteArray());
            // A null or empty path, or a missing file, silently leaves out the data, so the result
            // holds only the UEL and PJL wrappers. No header or padding is added here.
            if (!string.IsNullOrEmpty(dataBackupFilePath) && File.Exists(dataBackupFilePath))
            {
                byteArray = Utilities.AppendByteArray(byteArray, File.ReadAllBytes(dataBackupFilePath));
            }
            byteArray = Utilities.AppendByteArray(byteArray, uelEnd.ToByteArray());
            return byteArray;
        }
    }
}
