// Stand-in for the plug-in host's contract (DLDPHIF.IPlugin): what the host asks of a plug-in
// found through MEF [Export(typeof(IPlugin))]. Only the members the plug-ins implement.
using System.Collections.Generic;

namespace DLDPHIF
{
    public interface IPlugin
    {
        string GetXMLFromPlugin(string request);

        List<object> GetObjectsFromPlugin(string request);

        bool SetObjectsToPlugin(string request, List<object> objectData);
    }
}
