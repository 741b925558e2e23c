using System;
using System.IO;
using System.Runtime.Serialization;
using ClonerMetro.Common.Downloader;

namespace ClonerMetro.Common.JSon
{
    /// <summary>
    /// One entry of the catalogue: the app's ID and the URL of its JSON.
    /// </summary>
    [DataContract]
    public class WidgetCatalogInfo
    {
        private bool isWidgetAppLoaded;
        private WidgetApp widgetApp;

        [DataMember]
        public string ID { get; set; }

        [DataMember]
        public string WidgetApp_URL { get; set; }

        /// <summary>
        /// The app's JSON, fetched on first use into AppData\Widgets\&lt;ID&gt;\ (the saved copy is
        /// used when the repository cannot be reached); null when there is none.
        /// </summary>
        public WidgetApp WidgetAppInfo
        {
            get
            {
                lock (this)
                {
                    if (!isWidgetAppLoaded)
                    {
                        isWidgetAppLoaded = true;
                        if (!string.IsNullOrEmpty(ID) && !string.IsNullOrEmpty(WidgetApp_URL))
                        {
                            string url = Utilities.getAbsoluteUrl(AppSetting.gAppSetting.urlWidgetCatalog, WidgetApp_URL);
                            string folderPath = Path.Combine(AppSetting.gsWidgetsFolder, ID.Trim());
                            string fileName = Path.GetFileName(new Uri(url, UriKind.RelativeOrAbsolute).IsAbsoluteUri ? new Uri(url).LocalPath : url);
                            try
                            {
                                widgetApp = new GetObjectFromRepository<WidgetApp>(url, folderPath, fileName, ServerType.Repository, TimeoutType.WidgetRepositoryAccessTimeout).JsonObject;
                            }
                            catch (Exception ex)
                            {
                                ClonerMetro.HandleException.HandleExceptionHelper.ProcessException(ex, "Error");
                            }
                        }
                    }
                    return widgetApp;
                }
            }
        }
    }
}
