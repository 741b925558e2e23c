/*
 * Keeps the scan password and device ID in one shared instance, created on the first
 * CreateInstance call and returned by every later call.
 */
namespace DORRATIA.Common
{
    public class Param
    {
        private static Param _param;

        public static Param CreateInstance()
        {
            if (_param == null)
            {
                _param = new Param();
            }
            return _param;
        }

        /// <summary>
        /// 设备扫描密码
        /// </summary>
        public string Password { get; set; }

        /// <summary>
        /// 扫描仪序列号
        /// </summary>
        public string DeviceID { get; set; }
    }
}
