/*
 * Builds the PJL line that switches to DOWNLOAD. pjlApetail, CR and LF each contribute the low
 * byte of their GetHashCode, around the UTF-8 text. The default text gives 30 bytes in all.
 */
using System.Text;

namespace TORDETEC.Common.CommandFile
{
    public struct PJL_ENTER_LANGUAGE
    {
        public ASCII pjlApetail;
        public ASCII pjlCr;
        public ASCII pjlLf;
        public string pjlContent;

        /// <summary>
        /// The parameter is ignored, but callers must pass an argument: new PJL_ENTER_LANGUAGE()
        /// with none skips this constructor and leaves every field default.
        /// </summary>
        public PJL_ENTER_LANGUAGE(string NullParam = "")
        {
            pjlApetail = ASCII.CharApetail;
            pjlCr = ASCII.CR;
            pjlLf = ASCII.LF;
            pjlContent = "PJL ENTER LANGUAGE=DOWNLOAD";
        }
        
        public byte[] ToByteArray()
        {
            UTF8Encoding utf8 = new UTF8Encoding();
            byte[] result = new byte[] { };
            result = Utilities.AppendByteArray(result, (byte)this.pjlApetail.GetHashCode());
            result = Utilities.AppendByteArray(result, utf8.GetBytes(this.pjlContent));
            result = Utilities.AppendByteArray(result, (byte)this.pjlCr.GetHashCode());
            result = Utilities.AppendByteArray(result, (byte)this.pjlLf.GetHashCode());
            return result;
        }
    }
}
