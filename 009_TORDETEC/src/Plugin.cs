/*
 * Exposes a backup and restore plugin to a host through MEF by exporting it as IPlugin. The host
 * must pass its IBase object through SetObjectsToPlugin with "Base" before GetXMLFromPlugin is
 * called, because that method queries DPHBase. GetObjectsFromPlugin returns the view and localized
 * texts by request key. GetXMLFromPlugin answers an XML IsSupported query by asking the host base
 * for the printer's IP address and keeping it in IPAddress.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel;
using DLDPHIF;
using TORDETEC.Common;
using TORDETEC.PlugIn;

namespace TORDETEC
{
    [Export(typeof(IPlugin))]
    public class Plugin : IPlugin
    {
        #region Variable
        private string ipAddress;
        private string printerPort;
        private string printerFW;
        #endregion

        #region Property


        /// <summary>
        /// Static, so the value set through SetObjectsToPlugin with "Path" is shared by every
        /// Plugin instance.
        /// </summary>
        public static string Path{get;set;}
        public IBase DPHBase{get;set;}
        public string IPAddress
        {
            get
            {
                return this.ipAddress;
            }
            set
            {
                this.ipAddress = value;
            }
        }
        public string PrinterPort
        {
            get
            {
                return this.printerPort;
            }
            set
            {
                this.printerPort = value;
            }
        }
        public string PrinterFW
        {
            get
            {
                return this.printerFW;
            }
            set
            {
                this.printerFW = value;
            }
        }
        #endregion
        #region IPlugIn

        /// <summary>
        /// Unknown request keys leave data null, so the caller gets null rather than an empty list.
        /// </summary>
        public List<object> GetObjectsFromPlugin(string request)
        {

            List<object> data = null;
            switch (request)
            {
                   case "View":
                       // Each View request builds a new BackupRestore that receives this plugin
                       // instance.
                       object fgrView= new BackupRestore(this);
                       data = new List<object>();
                       data.Add(fgrView);
                  break;
                  case "Name":
                      data = new List<object>();
                      data.Add(LocalizeHelper.Instance.Content(LocalizeID.PLUGIN_NAME ));
                  break;
                  case "Description":
                  data = new List<object>();
                  data.Add(LocalizeHelper.Instance.Content(LocalizeID.PLUGIN_DESCRIPTION));
                  break;
                  case "PluginName":
                  data = new List<object>();
                  // PluginName returns a fixed, unlocalized key, unlike Name and Description.
                  data.Add("Backup");
                  break;
            }
            return data;

        }

        public string GetXMLFromPlugin(string request)
        {
            // A null or empty request throws ArgumentNullException. A request that deserializes to
            // null, or any request other than IsSupported, throws ArgumentOutOfRangeException.
            if (string.IsNullOrEmpty(request)) throw new ArgumentNullException();

            RequestPrinterIconName req = Utilities.ConvertStringXmlToObject<RequestPrinterIconName>(request);

            if (req != null)
            {
                switch (req.Request)
                {
                   case "IsSupported":
                    {
                          // The icon name goes into an IPaddress request and the host base answers
                          // with XML whose Value holds the address. A non-empty Value is stored in
                          // IPAddress before true is returned. An empty response, a null object or
                          // an empty Value all give false.
                          string requestIP = CreateRequestIPAddess(req.PrinterIconName);
                          string responseIP = this.DPHBase.GetXMLFromBase(requestIP);
                          if (!string.IsNullOrEmpty(responseIP))
                          {
                              ResponseIPaddress resIP = Utilities.ConvertStringXmlToObject<ResponseIPaddress>(responseIP);
                              if (resIP != null)
                              {
                                  if (!string.IsNullOrEmpty(resIP.Value))
                                  {
                                      this.IPAddress = resIP.Value;
                                      return "<IsSupported>true</IsSupported>";
                                  }
                              }
                          }
                          return "<IsSupported>false</IsSupported>";
                    }
                   default:throw new ArgumentOutOfRangeException();
                }
             }
            else
            { 
                throw new ArgumentOutOfRangeException();
            }
        }
        public bool SetObjectsToPlugin(string request, List<object> objectData)
        {
            bool isSuccess = true;
            try
            {
                switch (request)
                {
                    // Only objectData[0] is read. An empty list or an object of the wrong type
                    // throws, and the catch turns that into false.
                    case "Base": this.DPHBase = (IBase)objectData[0]; break;
                    case "Path": Plugin.Path = objectData[0].ToString(); break;
                    // Any other key is rejected by returning false.
                    default:
                        isSuccess = false;
                    break;
                }
            }
            catch (Exception)
            {
                isSuccess = false;
            }
            return isSuccess;
        }
        #endregion
        #region  Function
        /// <summary>
        /// Builds the XML request sent to the host base. If serialization throws, the error is
        /// logged and null is returned.
        /// </summary>
        private string CreateRequestIPAddess(string iconName)
        {
            try
            {
                RequestPrinterIconName item = new RequestPrinterIconName();
                item.Request = "IPaddress";
                item.PrinterIconName = iconName;
                return TORDETEC.Common.Utilities.ConvertObjectToStringXml<RequestPrinterIconName>(item);
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
            return null;
        }
        #endregion Function
    }
}
