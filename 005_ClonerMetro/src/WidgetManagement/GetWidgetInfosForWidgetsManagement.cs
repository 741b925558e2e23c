/*
 * Fills a local and a server WidgetInfos with the two widget catalogs when constructed; both
 * objects exist from the start, so the properties never return null.
 */
using ClonerMetro.Common.JSon;
using System.Runtime.Serialization.Json;
using ClonerMetro.Common;
using System.Windows.Forms;
using ClonerMetro.Common.Logger;
using ClonerMetro.Common.Logger.LogData;
using ClonerMetro.HandleException;

namespace ClonerMetro.WidgetManagement
{
    public class GetWidgetInfosForWidgetsManagement
    {
        #region constructor
        private WidgetInfos localWidgetInfos = new WidgetInfos();

        public WidgetInfos LocalWidgetInfos
        {
            get { return localWidgetInfos; }
        }
        private WidgetInfos serverWidgetInfos = new WidgetInfos();

        public WidgetInfos ServerWidgetInfos
        {
            get { return serverWidgetInfos; }
        }

        public GetWidgetInfosForWidgetsManagement()
        {
            // Local is read before server so the pre-download catalog is cached as the fallback;
            // leaving the using block runs Dispose, which copies the download into the local
            // folder.
            using (GetWidgetCatalogFromRepository getWidgetCatalog = new GetWidgetCatalogFromRepository())
            {
                localWidgetInfos.WidgetCatalog = getWidgetCatalog.LocalWidgetCatalog;
                serverWidgetInfos.WidgetCatalog = getWidgetCatalog.ServerWidgetCatalog;
            }
        }
        #endregion constructor
    }
}
