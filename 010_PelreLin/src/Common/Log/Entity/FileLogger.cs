using System;
using System.IO;
using System.Linq;

namespace PelreLin.Common.Log.Entity
{
    public class FileLogger : ILogger
    {
        /// <summary>
        /// Folder names in this format sort by date as plain strings, which DeleteOldLogs relies
        /// on.
        /// </summary>
        private static readonly String FILENAME_DEFAULT_FORMAT = "yyyyMMdd";  // 로그 폴더 명에 사용되는 포맷
        private static readonly String FOLDERNAME_LOG          = "log";       // 로그 폴더 명 (항상 최상위)
        private static readonly String FILE_EXTENSION          = ".log";      // 로그 파일의 확장명
        /// <summary>
        /// Keeps the newest five daily folders; older ones are deleted.
        /// </summary>
        private static readonly int    MAX_LOG_FOLDER          = 5;           // 최상위 폴더 생성 수 기준치

        private String _baseFilename;
        private String _baseFolderPath;

        private String _folderName;
        private String _filePath;
        private Object _lock = new Object();

        /**
          * Constructor
          * 
          * ** 현재 날짜로 파일을 작성 및 폴더를 생성한다.
          * ** 오래된 로그파일을 조건에 의해 제거한다.
          */
        public FileLogger(String baseName, String baseFolder)
        {
            // Failures are swallowed, so a logger that could not set up leaves _filePath null and
            // every Write fails silently.
            try
            {
                _baseFilename   = baseName;
                _baseFolderPath = Path.Combine(baseFolder, FOLDERNAME_LOG);

                // Deleting before creating means today's new folder is not counted yet, so up to
                // six folders can exist afterwards.
                DeleteOldLogs();
                CreateNewLog();
            }
            catch (Exception) { }
        }

        /**
         * 로그 정보 갱신
         *
         * str: writing to file
         */
        public void Write(String str)
        {
            try
            {
                // The lock serialises writes and the switch of _filePath when the day changes.
                lock (_lock)
                {
                    using (StreamWriter stream = new StreamWriter(_filePath, true))
                    {
                        stream.WriteLine(str);
                        stream.Flush();
                    }

                    // The date is checked after writing, so the first line after midnight still
                    // goes into the previous day's file.
                    if (GetFolderNameAtCurrent() != _folderName)
                    {
                        DeleteOldLogs();
                        CreateNewLog();
                    }
                }
            }
            catch (Exception) { }
        }

        /**
         * 로그 정보의 파일과 폴더를 새롭게 생성한다.
         */
        private void CreateNewLog()
        {
            _folderName = GetFolderNameAtCurrent();
            String folderPath = Path.Combine(_baseFolderPath, _folderName);

            if (!Directory.Exists(folderPath))
            {
                Directory.CreateDirectory(folderPath);
            }

            _filePath = Path.Combine(folderPath, _baseFilename + FILE_EXTENSION);
        }

        /**
         * 로그 정보 삭제
         * 
         * ** 폴더 명의 내림차순으로 MAX 수를 넘는 오래된 폴더를 전부 삭제한다.
         */
        private void DeleteOldLogs()
        {
            if (Directory.Exists(_baseFolderPath))
            {
                // Descending name order puts the newest dates first; Skip leaves them and deletes
                // the rest with their contents.
                Directory.GetDirectories(_baseFolderPath).
                          OrderByDescending(d => d).
                          Skip(MAX_LOG_FOLDER).
                          ToList().
                          ForEach(d => Directory.Delete(d, true));
            }
        }

        private String GetFolderNameAtCurrent()
        {
            return DateTime.Now.ToString(FILENAME_DEFAULT_FORMAT);
        }
    }
}
