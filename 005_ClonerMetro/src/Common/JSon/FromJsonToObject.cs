using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Runtime.Serialization.Json;
using System.IO;
using System.Web.Script.Serialization;
using System.Net.Cache;

namespace ClonerMetro.Common.JSon
{
    /// <typeparam name="T">PrinterInfo or WidgetApp</typeparam>
    public class FromJsonToObject<T> : GetInfosFromRepository
    {
        protected T widgetInfomation = default(T);

        /// <summary>
        /// Gets widget's information
        /// </summary>
        public T WidgetInfo
        {
            get { return widgetInfomation; }
        }

        protected string jsonString = string.Empty;

        private WidgetAppInfo wgAppInfo = new WidgetAppInfo();

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="jSonString">JSon string</param>
        public FromJsonToObject(string jSonString)
        {
            jsonString = jSonString;
            Deserialized();
        }
       

        /// <summary>
        /// The deserialized method to transforms a JSon structure to objects
        /// </summary>
        protected virtual void Deserialized()
        {
            try
            {
                // The serializer is built for T, so the JSON field names must match its data
                // members.
                var objSerializer = new DataContractJsonSerializer(typeof(T));

                // Fix to mapping data when json structure is different from the Object's properties
                // In this section , we only consider a few field in json structure
                // We need to redesign if json structure is complicated
                if (typeof(T) == typeof(PrinterInfo) )
                {
                    if (jsonString.Contains("Device Info"))
                    {
                        // The "Device Info" key has a space, which cannot be a member name, so it
                        // is renamed to the DevicesInfo member.
                        jsonString = jsonString.Replace("Device Info", "DevicesInfo");
                    }
                }

                var mStream = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(jsonString));
                var resultJS = (T)objSerializer.ReadObject(mStream);

                // Names and descriptions are read again as raw dictionaries, since language codes
                // are keys and cannot map to fixed members.
                if (typeof(T) == typeof(WidgetApp))
                {
                    //Management for Lang_Text
                    var serializer = new JavaScriptSerializer();
                    var dict = serializer.DeserializeObject(jsonString) as Dictionary<string, object>;
                    var widgetAppCell = (Dictionary<string, object>)dict["WidgetApp"];
                    var name = (object[])widgetAppCell["Name"];
                    wgAppInfo = ((WidgetApp)((object)resultJS)).WidgetAppInfo;
                    wgAppInfo.ListName = GetListLangText(name);

                    var short_description = (object[])widgetAppCell["Short_Description"];
                    wgAppInfo.ListShort_Description = GetListLangText(short_description);

                    var long_description = (object[])widgetAppCell["Long_Description"];
                    wgAppInfo.ListLong_Description = GetListLangText(long_description);
                }

                // Set last, so on any error above WidgetInfo stays the default for T.
                widgetInfomation = resultJS;
            }
            catch (Exception)
            {
                
            }


        }

        private List<Lang_Text> GetListLangText(object[] widgetArray)
        {
            List<Lang_Text> result = new List<Lang_Text>();
            for (int i = 0; i < widgetArray.Count(); i++)
            {
                try
                {
                    var arrCell = (Dictionary<string, object>)widgetArray[i];
                    Lang_Text value = new Lang_Text();
                    // Each cell holds one language/text pair, so its first pair is taken;
                    // an empty cell is skipped.
                    value.lang = arrCell.ElementAt(0).Key.ToString();
                    value.text = arrCell.ElementAt(0).Value.ToString();
                    result.Add(value);
                }
                catch { }

            }
            return result;
        }



        /// <summary>
        /// Makes the icon and widget URLs absolute against the base URL.
        /// </summary>
        public void getAbsoluteUrl(string base_URL)
        {
            wgAppInfo.Icon_URL = Utilities.getAbsoluteUrl(base_URL, wgAppInfo.Icon_URL);
            wgAppInfo.Widget_URL = Utilities.getAbsoluteUrl(base_URL, wgAppInfo.Widget_URL);
        }

    }
}
