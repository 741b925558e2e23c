/*
 * Implements an IPlugin exported through MEF that a host drives with string requests.
 * SetObjectsToPlugin receives the host's base object and the plugin folder. Setting "Path" reloads
 * the localized strings, so it has to come before the name or description text is requested.
 * GetObjectsFromPlugin returns a new ScanPassword view or localized text, and null for unknown
 * requests. GetXMLFromPlugin reports support only when a base is set and its description names a
 * USB or network connection together with one of four listed model strings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.XPath;
using System.ComponentModel.Composition;
using DLDPHIF;
using BRIDAZA.Common;
using BRIDAZA.View;


namespace BRIDAZA
{
    [Export(typeof(IPlugin))]
    public class Plugin : IPlugin
    {
        private ScanPassword view = null;
        public IBase DPHBase { get; set; }
        /// <summary>
        /// Static, because LocalizeHelper.Initialize reads it to find the XML file.
        /// </summary>
        public static string Path { get; set; }

        public List<object> GetObjectsFromPlugin(string request)
        {
            List<object> objs = null;
            switch (request)
            {
                case "View":
                    {
                        objs = new List<object>();
                        // Each "View" request builds a new view and replaces the one held in the
                        // field.
                        view = new ScanPassword(this);
                        objs.Add(view);
                        break;
                    }
                case "Name":
                    {
                        objs = new List<object>();
                        objs.Add(LocalizeHelper.Content(LocalizeID.PLUGIN_NAME));
                        break;
                    }
                case "Description":
                    {
                        objs = new List<object>();
                        objs.Add(LocalizeHelper.Content(LocalizeID.PLUGIN_DESCRIPTION));
                        break;
                    }
            }
            return objs;
        }

        public bool SetObjectsToPlugin(string request, List<object> objectData)
        {
            bool result = true;
            try
            {
                switch (request)
                {
                    case "Base":
                        // A missing first element or an object of the wrong type throws here, and
                        // the catch turns it into false.
                        DPHBase = (IBase)objectData[0];
                        break;
                    case "Path":
                        Path = objectData[0].ToString();
                        LocalizeHelper.Initialize();
                        break;
                    default:
                        result = false;
                        break;
                }
            }
            catch (Exception)
            {
                result = false;
            }
            return result;
        }

        public string GetXMLFromPlugin(string request)
        {
            if (DPHBase != null)
            {
                string[] suportedModels = { "h625cdw", "h825cdw", "s2825cdn", "h815dw" };

                // The host is expected to return a list whose first item is a string. Anything
                // else throws, and nothing here catches it.
                string currentModel = (string)((List<object>)DPHBase.GetObjectsFromBase("Description"))[0];
                if (currentModel.ToUpper().Contains("USB") || currentModel.ToUpper().Contains("NETWORK"))
                {
                    foreach (var suportedModel in suportedModels)
                    {
                        // Both sides are upper-cased, so a lower-case entry matches a description
                        // in any letter case.
                        if (currentModel.ToUpper().Contains(suportedModel.ToUpper()))
                        {
                            return "<IsSupported>true</IsSupported>";
                        }
                    }
                }
            }
            return "<IsSupported>false</IsSupported>";
        }
    }    
}
