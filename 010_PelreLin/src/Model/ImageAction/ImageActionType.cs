/*
 * Carries display data for an image action and adds extension methods to ImageActionType for its
 * dependency check and its fixed position.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;


namespace PelreLin.Model.ImageAction
{
    public class ImageActionInformation
    {
        public String ScanToDphToolTipMessage { get; set; } // To supporting differnt language and message
        public int NumOfScannedPage { get; set; }
    }

    public static class ImageActionTypeExtensions
    {
        /// <summary>
        /// Fixes the order of four action types; Index reports a value's position in this array.
        /// </summary>
        private static ImageActionType[] _index = new ImageActionType[] { ImageActionType.ScanToExplorer,
                                                                          ImageActionType.ScanToImage,
                                                                          ImageActionType.ScanToEmail,
                                                                          ImageActionType.ScanToDph };

        public static Boolean IsDependsCsb(this ImageActionType self) 
        {
        	// True only for ScanToDph; every other action type returns false.
        	return self == ImageActionType.ScanToDph;
        }
        
        public static int Index(this ImageActionType self) 
        {
            // For example, ScanToEmail gives 2, and any value missing from the array gives -1.
            return Array.IndexOf(_index, self);
        }
    }
}
