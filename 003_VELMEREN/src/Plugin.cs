/*
 * Exports the plugin to the MEF host as IPlugin and answers the host's string-keyed requests. The
 * host hands in its IBase and the plugin folder through SetObjectsToPlugin. The "Path" request
 * also loads the localized strings, so the Name and Description answers from GetObjectsFromPlugin
 * are read correctly only after it. GetXMLFromPlugin asks the base for its connection mode to
 * report support, and the "View" request builds the settings page.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using DLDPHIF;
using VELMEREN.Common;
using VELMEREN.View;


namespace VELMEREN
{
    [Export(typeof(IPlugin))]
    public class Plugin : IPlugin
    {
        public IBase DPHBase { get; set; }
        public static string Path { get; set; }

        /// <summary>
        /// Unknown requests return null rather than an empty list.
        /// </summary>
        public List<object> GetObjectsFromPlugin(string request)
        {
            List<object> objs = null;
            switch (request)
            {
                case "View":
                    {
                        objs = new List<object>();
                        objs.Add(CreateView());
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

        /// <summary>
        /// Kept apart from GetObjectsFromPlugin, so that the other requests are answered where the
        /// WPF assemblies can't be loaded.
        /// </summary>
        private object CreateView()
        {
            return new EmailSettings(this);
        }

        public bool SetObjectsToPlugin(string request, List<object> objectData)
        {
            bool result = true;
            try
            {
                switch (request)
                {
                    case "Base":
                        DPHBase = (IBase)objectData[0];
                        break;
                    case "Path":
                        // Path is static and is read by LocalizeHelper.Initialize, so it must be
                        // stored first. The result of Initialize is ignored, so this request
                        // returns true even when VELMEREN.xml is missing.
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
                // An empty list, or an object of the wrong type, throws above and is reported as
                // false.
                result = false;
            }
            return result;
        }

        /// <summary>
        /// The page talks PJL to the printer over USB or the network, so it is supported only when
        /// the base gives one of those two connection modes.
        /// </summary>
        public string GetXMLFromPlugin(string request)
        {
            if (DPHBase != null)
            {
                string modeConnect = (string)DPHBase.GetObjectsFromBase("ModeConnect")[0];
                // Calling Equals on the constants keeps a null mode from throwing; a null mode
                // simply yields false.
                if (Constant.MODE_CONNECT_USB.Equals(modeConnect) || Constant.MODE_CONNECT_NETWORK.Equals(modeConnect))
                {
                    return "<IsSupported>true</IsSupported>";
                }
            }
            return "<IsSupported>false</IsSupported>";
        }
    }
}
