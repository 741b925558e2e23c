using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using ClonerMetro.Common.Downloader;

namespace ClonerMetro.Common.JSon
{
    /// <summary>
    /// One app of the repository (the "WidgetApp" object of the app's JSON).
    /// {"WidgetApp": {"ID": "ABCD1234", "Version": {"Major": "1", "Minor": "0", "Revision": "0"},
    ///   "Framework": {"Major": "1", "Minor": "0", "Revision": "0"},
    ///   "Icon_URL": "icon.png", "Widget_URL": "ABCD1234.pkg",
    ///   "Name": [{"en": "Clock"}], "Short_Description": [{"en": "…"}], "Long_Description": [{"en": "…"}]}}
    /// Relative icon and package URLs are made absolute against the app JSON's URL. The names and
    /// descriptions are read apart (FromJsonToObject).
    /// </summary>
    [DataContract]
    public class WidgetAppInfo
    {
        private string iconLocalPath;
        private string widgetLocalPath;

        [DataMember]
        public string ID { get; set; }

        [DataMember]
        public WidgetVersion Version { get; set; }

        [DataMember]
        public Framework Framework { get; set; }

        [DataMember]
        public string Icon_URL { get; set; }

        [DataMember]
        public string Widget_URL { get; set; }

        public List<Lang_Text> ListName { get; set; }

        public List<Lang_Text> ListShort_Description { get; set; }

        public List<Lang_Text> ListLong_Description { get; set; }

        /// <summary>
        /// Language of the texts (the code of [LANGUAGE] in the settings, e.g. "en").
        /// </summary>
        public string Lang { get; set; }

        public string TextName
        {
            get { return Lang_Text.GetText(ListName, Lang); }
        }

        public string TextShort_Description
        {
            get { return Lang_Text.GetText(ListShort_Description, Lang); }
        }

        /// <summary>
        /// The app's icon, fetched from Icon_URL into AppData\Widgets\&lt;ID&gt;\ on first use. Without
        /// it (no URL, or no download and no earlier copy) it is the empty icon.
        /// </summary>
        public string Icon_LocalPath
        {
            get
            {
                lock (this)
                {
                    if (iconLocalPath == null)
                    {
                        iconLocalPath = FetchToWidgetFolder(Icon_URL);
                        if (!File.Exists(iconLocalPath))
                        {
                            iconLocalPath = AppSetting.gsWidgetsFolderEmpty;
                        }
                    }
                    return iconLocalPath;
                }
            }
        }

        /// <summary>
        /// The app's package, fetched from Widget_URL into AppData\Widgets\&lt;ID&gt;\ on first use.
        /// The file is missing when neither the download nor an earlier copy gave it.
        /// </summary>
        public string Widget_LocalPath
        {
            get
            {
                lock (this)
                {
                    if (widgetLocalPath == null)
                    {
                        widgetLocalPath = FetchToWidgetFolder(Widget_URL);
                    }
                    return widgetLocalPath;
                }
            }
        }

        /// <summary>
        /// Downloads the url into the app's folder (only when the server copy is newer than the
        /// local one) and returns the local path; "" for an app without ID or url.
        /// </summary>
        private string FetchToWidgetFolder(string url)
        {
            if (string.IsNullOrEmpty(ID) || string.IsNullOrEmpty(url))
            {
                return string.Empty;
            }
            string folderPath = Path.Combine(AppSetting.gsWidgetsFolder, ID.Trim());
            string fileName = Path.GetFileName(new Uri(url, UriKind.RelativeOrAbsolute).IsAbsoluteUri ? new Uri(url).LocalPath : url);
            try
            {
                IClonerDownloader downloader = new DownloadFactory().CreateDownloader();
                downloader.DownloadFile(url, folderPath, fileName, null, null, ServerType.Repository, TimeoutType.WidgetRepositoryAccessTimeout);
            }
            catch (Exception ex)
            {
                ClonerMetro.HandleException.HandleExceptionHelper.ProcessException(ex, "Error");
            }
            return Path.Combine(folderPath, fileName);
        }
    }
}
