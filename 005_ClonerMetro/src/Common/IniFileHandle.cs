using System;
using System.Runtime.InteropServices;
using System.Text;
using System.IO;

namespace ClonerMetro.Common
{
    /// <summary>
    /// The INI file is stored encoded, so reads and writes go through a decoded copy.
    /// </summary>
    public class IniFileHandle
    {
        private string path;

        #region [ Kernel32 Import Functions ]
        //Import the DLL for WritePrivateProfileString 
        [DllImport("kernel32")]
        private static extern long WritePrivateProfileString(string section, string key, string val, string filePath);

        //Import the DLL for GetPrivateProfileString.
        [DllImport("kernel32")]
        private static extern int GetPrivateProfileString(string section, string key, string def, StringBuilder retVal, int size, string filePath);

        #endregion [ Kernel32 Import Functions ]

        /// <summary>
        /// Constructor - with parameter path  
        /// </summary>
        /// <param name="INIPath">INI file path.</param>
        public IniFileHandle(String INIPath)
        {
            path = INIPath;
        }

        /// <summary>
        /// Write value to INI file 
        /// </summary>
        /// <param name="Section"> Section name in INI File.</param>
        /// <param name="Key"> Write value to Key in INI file.</param>
        /// <param name="Value"> Write value.</param>
        public void IniWriteValue(String Section, String Key, String Value)
        {
            // An empty or missing file has nothing to decode, so it is written in place and then
            // encoded into itself.
            if (File.Exists(path) && File.ReadAllBytes(path).Length > 0)
            {
                using (var fileDecode = new DecodeFileAndGetFileContent(path))
                {
                    WritePrivateProfileString(Section, Key, Value, fileDecode.FileDecodePath);
                    // Encodes the edited decoded copy back over the original path.
                    NativeMethods.DecodeXMLFile(fileDecode.FileDecodePath, path);
                }
            }
            else
            {
                WritePrivateProfileString(Section, Key, Value, path);
                NativeMethods.DecodeXMLFile(path, path);
            }
        }

        /// <summary>
        /// Read value from INI file 
        /// </summary>
        /// <param name="Section">Section name in INI File to read value.</param>
        /// <param name="Key">Key name in INI File to read value.</param>
        public string IniReadValue(String Section, String Key)
        {
            
            using (var fileDecode = new DecodeFileAndGetFileContent(path))
            {
                // Values longer than 1023 characters are cut, since the buffer holds 1024
                // characters with the terminator.
                StringBuilder temp = new StringBuilder(1024);
                GetPrivateProfileString(Section, Key, "", temp, 1024, fileDecode.FileDecodePath);
                return temp.ToString();
            }
        }

    }
}
