/*
 * Defines the WIA property ids that the device classes read, with two of them derived from a
 * private base value.
 */
namespace PelreLin.Model.Wia.Utils
{
    public class WiaConstant
    {
        /// <summary>
        /// The model-name and friendly-name ids below are this base plus 2 and plus 6.
        /// </summary>
        private static readonly uint WIA_PRIVATE_DEVPROP = 38914u; // 0x00009802
        public static readonly uint WIAPROP_DESCRIPTION = 4u;
        public static readonly uint WIAPROP_NAME = 7u;

        // (WIA_PRIVATE_DEVPROP+2)
        public static readonly uint WIAPROP_MODELNAME = WIA_PRIVATE_DEVPROP + 2u;
        // "Model name"
        public static readonly string WIAPROP_MODELNAME_STR = "Model name";

        // (WIA_PRIVATE_DEVPROP + 6)
        public static readonly uint WIAPROP_FRIENDLYNAME = WIA_PRIVATE_DEVPROP + 6u;
    }
}
