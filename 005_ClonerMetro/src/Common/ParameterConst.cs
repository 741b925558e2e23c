/*
 * Defines parameter key names and the keys that CheckParameter requires in every parameter
 * dictionary.
 */
namespace ClonerMetro.Common
{
    /// <summary>
    /// Define parameter using evervywhere.
    /// </summary>
    public static class ParameterConst
    {
        // define key.
        public const string PARAM_KEY_UPDATE_MODE = "UpdateMode";
        public const string PARAM_KEY_UPDATE_FOLDER = "UpdateFolderPath";

        /// <summary>
        /// A key added here makes any dictionary without it fail CheckParameter.
        /// </summary>
        public static readonly string[] REQUIRED_PARAM_KEY_LIST =
        {
            PARAM_KEY_UPDATE_MODE
            , PARAM_KEY_UPDATE_FOLDER
        };
    }
}
