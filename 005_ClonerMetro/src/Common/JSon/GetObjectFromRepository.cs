/*
 * Turns a JSON file into an object of type T, either downloading the file first or reading only
 * the local copy. The downloading constructor falls back to the local file when that path throws,
 * and it always parses whatever text it obtained. JsonObject is therefore default(T) when nothing
 * usable was read. Credentials reported by the download are copied out, and cancel requests are
 * forwarded to the JSON reader.
 */
using System;
using ClonerMetro.Common.Downloader;
using ClonerMetro.HandleException.Exceptions;
using System.IO;

namespace ClonerMetro.Common.JSon
{
    public class GetObjectFromRepository<T>
    {
        public string Out_username;
        public string Out_password;

        /// <summary>
        /// This stays default(T) when the text is empty or cannot be parsed, because parse errors
        /// are swallowed by FromJsonToObject.
        /// </summary>
        private T jsonObject = default(T);

        public T JsonObject
        {
            get { return jsonObject; }
        }

        private GetJsonStringFromRepository getJsonStringFromRepository;


        #region Constructor and Destructor

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="uri">URI</param>
        /// <param name="folderPath">Folder when save to local device</param>
        /// <param name="fileName">File name when save to local device</param>
        public GetObjectFromRepository(string uri, string folderPath, string fileName, ServerType serverType = ServerType.Repository, TimeoutType timeoutType = TimeoutType.WidgetRepositoryAccessTimeout)
        {
            string jsonStr = string.Empty;
            try
            {
                getJsonStringFromRepository = new GetJsonStringFromRepository(uri, folderPath, fileName, serverType,timeoutType);
                // JsonString reads the file again on every access, so the file is read once for
                // this check and once more for the value.
                if (!string.IsNullOrEmpty(getJsonStringFromRepository.JsonString))
                {
                    jsonStr = getJsonStringFromRepository.JsonString;
                }

            }                 
            catch(Exception)
            {
                // If creating the reader threw, this fallback reads the same local file without
                // downloading. The credentials it sets are overwritten below whenever the reader
                // exists.
                jsonStr = GetOfflineJsonString(folderPath, fileName);

            }
            finally
            {
                // This runs even if the fallback throws, so an empty string is parsed into
                // default(T) before the exception propagates.
                var jSonTools = new FromJsonToObject<T>(jsonStr);
                // Icon and widget URLs are resolved against the request URI.
                jSonTools.getAbsoluteUrl(uri);
                jsonObject = jSonTools.WidgetInfo;
            }

            // value out of username and password to cache

            if (getJsonStringFromRepository != null)
            {
                // Both values are copied even after a failed download, in which case they may be
                // null.
                Out_username = getJsonStringFromRepository.Out_username;
                Out_password = getJsonStringFromRepository.Out_password;
            }
        }


        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="folderPath">Folder of the local file</param>
        /// <param name="fileName">Name of the local file</param>
        public GetObjectFromRepository(string folderPath, string fileName)
        {
            string jsonStr = string.Empty;
            try
            {
                // Only the local file is read here, with no download and no fallback.
                jsonStr = GetOfflineJsonString(folderPath, fileName);

            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // Parsing happens even when reading threw. The exception still propagates
                // afterwards, so the caller never receives this instance.
                jsonObject = new FromJsonToObject<T>(jsonStr).WidgetInfo;
            }
        }

        #endregion

        private string GetOfflineJsonString(string folderPath, string fileName)
        {
            string result = string.Empty;
            GetJsonStringFromRepository jsonString = new GetJsonStringFromRepository(folderPath, fileName);
            if (!string.IsNullOrEmpty(jsonString.JsonString))
            {
                result = jsonString.JsonString;
            }

            // An offline reader never downloads, so these are whatever its fields hold, normally
            // null.
            Out_username = jsonString.Out_username;
            Out_password = jsonString.Out_password;
            return result;
        }



        public void CancelDownload()
        {
            // Only the downloading constructor creates the reader, so for offline instances
            // cancelling does nothing.
            if (getJsonStringFromRepository != null)
            {
                getJsonStringFromRepository.CancelDownload();
            }
        }

        public bool isCancelDownload()
        {
            if (getJsonStringFromRepository == null)
            {
                // Without a downloading reader, the download is reported as not cancelled.
                return false;
            }

            return getJsonStringFromRepository.isCancelDownload();
        }
    }
}
