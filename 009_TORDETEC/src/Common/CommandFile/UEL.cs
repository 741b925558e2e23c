/*
 * Produces a 9-byte UEL sequence: the byte from uelEsc.GetHashCode() followed by the UTF-8 text
 * %-12345X. As with PJL_ENTER_LANGUAGE, the constructor runs only when an argument is passed.
 */
using System.Text;

namespace TORDETEC.Common.CommandFile
{
    public struct UEL
    {
        public ASCII uelEsc;
        public string uelContent;

        public UEL(string NullParam = "")
        {
            uelEsc = ASCII.ESC;
            uelContent = "%-12345X";
        }

        public byte[] ToByteArray()
        {
            UTF8Encoding utf8 = new UTF8Encoding();
            byte[] result = new byte[] { };
            result = Utilities.AppendByteArray(result, (byte)this.uelEsc.GetHashCode());
            result = Utilities.AppendByteArray(result, utf8.GetBytes(this.uelContent));
            return result;
        }
    }
}
