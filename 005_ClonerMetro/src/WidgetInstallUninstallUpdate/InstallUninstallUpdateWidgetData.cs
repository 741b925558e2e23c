/*
 * A process-wide static map from an int key to a printer and a DateTime, with no locking of its
 * own.
 */
using System;
using System.Collections.Generic;

namespace ClonerMetro.WidgetInstallUninstallUpdate
{
    public static class InstallUninstallUpdateWidgetData
    {
        public static Dictionary<int, KeyValuePair<PRINT_SETTING, DateTime>> dicUpdatingPrinter = new Dictionary<int, KeyValuePair<PRINT_SETTING, DateTime>>();
    }
}
