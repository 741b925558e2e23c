/*
 * Holds column widths for two list layouts, the plain one and the one marked _DL, as bindable
 * properties. Each setter clamps the new width before storing it through SetProperty from
 * PropertyChangeBase. The backing fields are static, so every instance reads and writes the same
 * widths. The starting values are never clamped.
 */
namespace TORDETEC.Common
{
    public class ResizeUIPlugin : PropertyChangeBase
    {
        public static double witdhIsName = 235;
        public static double minWitdhIsFirmware = 100;
        public static double witdhIsFirmware = 110;
        public static double witdhIsDate = 120;
        public static double witdhIsButton = 160;

        /// <summary>
        /// The _DL set uses the same limits as the plain set except for firmware, which has its own
        /// minimum and a maximum of 350.
        /// </summary>
        public static double witdhIsName_DL = 235;
        public static double minWitdhIsFirmware_DL = 100;
        public static double witdhIsFirmware_DL = 285;
        public static double witdhIsButton_DL = 180;

        private double MinWitdh = 40;
        private double MaxWidthName = 250;
        private double MaxWidthFirmware = 200;
        private double MaxWidthDate = 200;
        private double MaxWidthButton = 160;

        public double WitdhIsName
        {
            get { return witdhIsName; }
            set { SetProperty(ref witdhIsName, CaculColumnWidth(value, MaxWidthName, MinWitdh), null); }
        }

        public double WitdhIsFirmware
        {
            get { return witdhIsFirmware; }
            set { SetProperty(ref witdhIsFirmware, CaculColumnWidth(value, MaxWidthFirmware, minWitdhIsFirmware), null); }
        }

        public double WitdhIsDate
        {
            get { return witdhIsDate; }
            set { SetProperty(ref witdhIsDate, CaculColumnWidth(value, MaxWidthDate, MinWitdh), null); }
        }

        public double WitdhIsButton
        {
            get { return witdhIsButton; }
            set { SetProperty(ref witdhIsButton, CaculColumnWidth(value, MaxWidthButton, MinWitdh), null); }
        }

        public double WitdhIsName_DL
        {
            get { return witdhIsName_DL; }
            set { SetProperty(ref witdhIsName_DL, CaculColumnWidth(value, MaxWidthName, MinWitdh), null); }
        }

        public double WitdhIsFirmware_DL
        {
            get { return witdhIsFirmware_DL; }
            set { SetProperty(ref witdhIsFirmware_DL, CaculColumnWidth(value, 350, minWitdhIsFirmware_DL), null); }
        }

        public double WitdhIsButton_DL
        {
            get { return witdhIsButton_DL; }
            set { SetProperty(ref witdhIsButton_DL, CaculColumnWidth(value, MaxWidthButton, MinWitdh), null); }
        }

        /// <summary>
        /// Returns value limited to the range minWidth to maxWidth. Example: setting WitdhIsName to
        /// 300 stores 250, and setting it to 20 stores 40. The minimum is tested first, so it wins
        /// if it ever exceeds the maximum.
        /// </summary>
        private double CaculColumnWidth(double value, double maxWidth, double minWidth)
        {
            if (value < minWidth)
            {
                return minWidth;
            }
            else if (value > maxWidth)
            {
                return maxWidth;
            }
            else
                return value;
        }
    }

    
}
