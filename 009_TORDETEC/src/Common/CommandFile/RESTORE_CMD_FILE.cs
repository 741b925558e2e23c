/*
 * Assembles the byte stream that carries a backup file: a UEL, the PJL ENTER LANGUAGE=DOWNLOAD
 * line, the whole backup file, then a closing UEL.
 */
using System.IO;

namespace TORDETEC.Common.CommandFile
{
    public struct RESTORE_CMD_FILE
    {   
        public UEL uelStart;
        public PJL_ENTER_LANGUAGE pjlEnterLanguage;

        public string dataBackupFilePath;

        public UEL uelEnd;

        public RESTORE_CMD_FILE(string dataBackupFilePath)
        {
            this.uelStart = new UEL(string.Empty);
            this.pjlEnterLanguage = new PJL_ENTER_LANGUAGE(string.Empty);
            this.dataBackupFilePath = dataBackupFilePath;
            this.uelEnd = new UEL(string.Empty);
        }

        public byte[] ToByteArray()
        {
            byte[] result = new byte[] { };
            result = Utilities.AppendByteArray(result, this.uelStart.ToByteArray());
            result = Utilities.AppendByteArray(result, this.pjlEnterLanguage.ToByteArray());

            // A null, empty or missing path drops the payload without error, leaving only the 48
            // framing bytes (9 + 30 + 9). Otherwise the whole file is read into memory.
            if (!string.IsNullOrEmpty(this.dataBackupFilePath) && File.Exists(this.dataBackupFilePath))
            {
                result = Utilities.AppendByteArray(result, File.ReadAllBytes(this.dataBackupFilePath));    
            }

            result = Utilities.AppendByteArray(result, this.uelEnd.ToByteArray());
            return result;
        }
    }
}
