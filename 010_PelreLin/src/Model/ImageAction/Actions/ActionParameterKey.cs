/*
 * Names the string keys used to look up an image action's parameters, so every caller spells them
 * the same way. Each value is its field name without the ACTIONKEY_ prefix, written in Pascal
 * case.
 */
using System;

namespace PelreLin.Model.ImageAction.Actions
{
    /// <summary>
    /// The fields are static readonly rather than const. Their values are read at run time and
    /// cannot be used as switch case labels or attribute arguments.
    /// </summary>
    public static class ActionParameterKey
    {
        public static readonly String ACTIONKEY_WINDOW                    = "Window";
        public static readonly String ACTIONKEY_IMAGEPATH_LIST            = "ImagePathList";
        public static readonly String ACTIONKEY_FOLDER                    = "Folder";
        public static readonly String ACTIONKEY_BASE_FILENAME             = "BaseFilename";
        public static readonly String ACTIONKEY_BASE_COLORTYPE            = "BaseColorType";
        public static readonly String ACTIONKEY_BASE_FILE_FORMAT          = "BaseFileFormat";
        public static readonly String ACTIONKEY_FILE_FORMAT               = "FileFormat";
        public static readonly String ACTIONKEY_FILE_PASSWORD             = "FilePassword";
        public static readonly String ACTIONKEY_BUNDLE_PAGE               = "BundlePage";
        public static readonly String ACTIONKEY_SAVE_LOCATIONS            = "SaveLocations";
        public static readonly String ACTIONKEY_OCR_LANGUAGE              = "OcrLanguage";
        public static readonly String ACTIONKEY_OCR_REMOVE_BLANK_PAGE     = "OcrRemoveBlankPage";
        public static readonly String ACTIONKEY_OCR_IMAGE_ENHANCEMENT     = "OcrImageEnhancement";
    }
}
