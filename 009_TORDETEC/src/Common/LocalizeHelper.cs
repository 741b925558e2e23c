using System;
using System.Linq;
using TORDETEC.Common;
using System.IO;
using System.Xml.Serialization;
using System.Globalization;

namespace TORDETEC.Common
{
    /// <summary>
    /// Loads localized texts from the plug-in's setting file; the constructor reads the file, so
    /// texts are only available if it exists and parses.
    /// </summary>
    public class LocalizeHelper
    {
        #region Member variables
        //private word : m_
        //private static word : s_

        /// <summary>
        /// default language id
        /// </summary>
        private static readonly string VALUE_LANGUAGE_EN = "en";

        private const string SETTING_FILE_NAME = "TORDETEC.xml";

        /// <summary>
        /// instance of LocalizeHelper
        /// </summary>
        private static LocalizeHelper m_Instance;
        private Root m_Root = new Root();

        private static string currentLanguages = string.Empty;
        #endregion

        #region Constructors
        /// <summary>
        /// Class constructor
        /// </summary>
        public LocalizeHelper()
        {
            this.Initialize();
        }
        #endregion

        #region Properties

        public static LocalizeHelper Instance
        {
            get { return m_Instance ?? (m_Instance = new LocalizeHelper()); }
        }


        /// <summary>
        /// Current lauguage id.
        /// </summary>
        public static string CurrentLanguages
        {
            get
            {
                return currentLanguages;
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Initilize data
        /// read the localize setting file and
        /// set root data for Root Object.
        /// </summary>
        /// <returns></returns>
        public bool Initialize()
        {
            bool ret = false;
            // The setting file is looked for in the plug-in folder given by Plugin.Path.
            string fullSettingFilePath = Path.Combine(Plugin.Path, SETTING_FILE_NAME);
            //Check setting file exist or not
            if (File.Exists(fullSettingFilePath))
            {

                #region Get data from xml
                // Null means the file could not be read; m_Root then keeps its previous content
                // and the language id is left unchanged.
                Root objResource = GetObjectFromXML(fullSettingFilePath);

                if (objResource == null)
                {
                    ret = false;
                }
                else
                {
                    // The language must be chosen after m_Root is replaced, because the choice
                    // checks which languages the loaded root contains.
                    m_Root = objResource;

                    //Deal with anormal settings
                    SetCurrentLanguages();
                    ret = true;
                }
                #endregion

            }
            //Not exist file setting
            else
            {
                ret = false;
            }
            return ret;

        }

        public string Content(string name)
        {
            // Until Initialize has succeeded, the language id is still unset, so lookups use
            // whatever m_Root holds for it.
            return m_Root.Content(currentLanguages, name);
        }


        /// <summary>
        /// Uses the system's two-letter language if the resource file has it, otherwise falls back
        /// to "en".
        /// </summary>
        private void SetCurrentLanguages()
        {
            //underfined language, using default language
            string[] unusualLanguages = { "nn", "nb" };
            // This is the formatting culture, not the UI culture.
            string languges = CultureInfo.CurrentCulture.TwoLetterISOLanguageName;
            //no normal language(nn, or nb)
            if (unusualLanguages.Contains(languges))
            {
                // Both "nn" and "nb" are looked up as "no".
                languges = "no";
            }
            if (m_Root.CheckExist(languges))
            {
                //system language
                currentLanguages = languges;
                return;
            }
            //default language
            currentLanguages = VALUE_LANGUAGE_EN;
        }




        /// <summary>
        /// Parse root object from XML file
        /// </summary>
        /// <param name="fullPath">xml file</param>
        /// <returns>Root object</returns>
        private Root GetObjectFromXML(string fullPath)
        {
            Root objectXML = new Root();

            // Only argument errors and a missing file or folder become null; other errors from
            // reading or deserializing reach the caller.
            try
            {
                XmlSerializer serializer = new XmlSerializer(objectXML.GetType());
                using (StreamReader reader = new StreamReader(fullPath))
                {
                    Object obj = serializer.Deserialize(reader);

                    if (obj != null)
                    {
                        // If Deserialize gives null, an empty Root is returned instead, and
                        // Initialize still counts that as success.
                        objectXML = (Root)obj;
                    }
                }
            }
            catch (ArgumentException)
            {
                return null;
            }
            catch (System.IO.FileNotFoundException)
            {
                return null;
            }
            catch (System.IO.DirectoryNotFoundException)
            {
                return null;
            }
            return objectXML;
        }
        #endregion

    }
}
