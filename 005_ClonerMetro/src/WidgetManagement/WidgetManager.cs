/*
 * Single shared holder of the local and server WidgetInfos, filled on first access to either
 * property by one Init call that sets both. The instance is created by the nested class's static
 * initializer when Instance is first read.
 */
using System;
using ClonerMetro.Common.JSon;
using System.Windows.Forms;
using ClonerMetro.Common;

namespace ClonerMetro.WidgetManagement
{
    public class WidgetManager
    {
        #region Singleton Pattern
        private class Nested
        {
            /// <summary>
            /// The explicit static constructor keeps the runtime from creating the instance before
            /// Nested is first touched.
            /// </summary>
            static Nested() { }
            internal static readonly WidgetManager instance = new WidgetManager();
        }
        private WidgetManager() { }
        public static WidgetManager Instance
        {
            get
            {
                return Nested.instance;
            }
        }
        #endregion Singleton Pattern

        public WidgetInfos LocalWidgetInfos
        {
            get
            {
                if (localWidgetInfos == null)
                {
                    Init();
                }
                return localWidgetInfos;
            }
        }

        public WidgetInfos ServerWidgetInfos
        {
            get
            {
                if (serverWidgetInfos == null)
                {
                    Init();
                }
                return serverWidgetInfos;
            }
        }

        #region member
        private WidgetInfos localWidgetInfos;
        private WidgetInfos serverWidgetInfos;
        #endregion member



        #region method

        /// <summary>
        /// Builds both catalogs through GetWidgetInfosForWidgetsManagement; on an exception the
        /// fields stay as they were, so a later property access tries again, and after success
        /// neither field is null, so Init does not run again.
        /// </summary>
        private bool Init()
        {
            bool result = false;
            try
            {

                //Get object local, server widgetInfos
                GetWidgetInfosForWidgetsManagement widgetInfosGetter = new GetWidgetInfosForWidgetsManagement();
                localWidgetInfos = widgetInfosGetter.LocalWidgetInfos;
                serverWidgetInfos = widgetInfosGetter.ServerWidgetInfos;
                result = true;
            }
            catch (Exception e)
            {
                throw e;
            }
            return result;
        }
        #endregion method
    }
}
