using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace ClonerMetro.Common
{
    /// <summary>
    /// Process dictionary to string format and string format to dictionary.
    /// </summary>
    public class ParameterProcess
    {
        /// <summary>
        /// Separate 2 key-value parameters.
        /// </summary>
        public const char SEPARATOR_PARAM = ',';

        /// <summary>
        /// Separate key and value for each parameter.
        /// </summary>
        public const char SEPARATOR_KEY_VALUE = '=';

        // Disable constructor
        private ParameterProcess()
        {
        }

        /// <summary>
        /// Get dictionary from list input string array. format input: "key1=value1,key2=value2,...". Any invalid param format/value will be ignored.
        /// </summary>
        /// <param name="args">list input string array</param>
        /// <returns>dictionary paramter</returns>
        public static Dictionary<string, string> GetParameterDictionary(string[] args)
        {
            Dictionary<string, string> dictionaryParameter = new Dictionary<string, string>();

            // Get dictionary from 1st param.
            if (0 < args.Length)
            {
                // Only the first argument is read. A '*' stands for a space, mirroring
                // GetParameterString, so values can pass as a single command-line token.
                dictionaryParameter = GetParameterDictionaryByString(args[0].Replace("*", " "));
            }

            return dictionaryParameter;
        }

        /// <summary>
        /// Get string from dictionary.
        /// </summary>
        /// <param name="dictionary">parameter dictionary.</param>
        /// <returns>Return "" if dictionary is null</returns>
        public static string GetParameterString(Dictionary<string, string> dictionary)
        {
            if (dictionary == null)
            {
                return string.Empty;
            }

            StringBuilder sb = new StringBuilder();

            // Output follows the dictionary's enumeration order, for example {UpdateMode=1,
            // UpdateFolderPath=C:\a b} gives "UpdateMode=1,UpdateFolderPath=C:\a*b".
            foreach (string key in dictionary.Keys)
            {
                if (0 < sb.Length)
                {
                    sb.Append(SEPARATOR_PARAM);
                }

                sb.Append(key);
                sb.Append(SEPARATOR_KEY_VALUE);
                // A null value throws here. Keys are not escaped, so a key containing ',' or '='
                // will not round-trip.
                sb.Append(dictionary[key].Replace(" ", "*").ToString());
            }

            return sb.ToString();
        }

        /// <summary>
        /// Check valid input dictionary parameter.
        /// </summary>
        /// <param name="dictionary">parameter dictionary.</param>
        /// <returns>True if all required keys exist, otherwise false.</returns>
        public static bool CheckParameter(Dictionary<string, string> dictionary)
        {
            if (dictionary == null)
            {
                return false;
            }

            // Check required params
            foreach (string param in ParameterConst.REQUIRED_PARAM_KEY_LIST)
            {
                if (!dictionary.ContainsKey(param))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Get parameter dictionary from format parameter.
        /// Ex: INPUT = "key1=value1,key2=value2..."
        /// OUTPUT: dictionary string = {key1=value1,key2=value2...}
        /// If cannot recognize any input format, dictionary output will be empty.
        /// </summary>
        /// <param name="param">input parammeter string</param>
        /// <returns>dictionary valid key - value parameter</returns>
        private static Dictionary<string, string> GetParameterDictionaryByString(string param)
        {
            Dictionary<string, string> dictionary = new Dictionary<string, string>();

            // Empty segments and segments without exactly one '=' are skipped, so "a=1,,b,c=2=3"
            // yields only a=1.
            if (param != null && !String.IsNullOrEmpty(param))
            {
                // Each key-value
                string[] arrayParams = param.Split(SEPARATOR_PARAM);

                foreach (string keyValue in arrayParams)
                {
                    if (!String.IsNullOrEmpty(keyValue))
                    {
                        string[] detail = keyValue.Split(SEPARATOR_KEY_VALUE);
                        if (detail.Length == 2)
                        {
                            // A repeated key throws ArgumentException because Add does not
                            // overwrite.
                            dictionary.Add(detail[0], detail[1]);
                        }
                    }
                }
            }

            return dictionary;
        }

    }
}
