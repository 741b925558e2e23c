// Stand-in for the plug-in host's contract (DLDPHIF.IBase): what the host offers a plug-in; the
// host hands it over with SetObjectsToPlugin("Base", [IBase]). Only the members the plug-ins use.
using System.Collections.Generic;

namespace DLDPHIF
{
    public interface IBase
    {
        List<object> GetObjectsFromBase(string key);

        string GetXMLFromBase(string request);

        bool SetObjectsToBase(string request, List<object> objectData);
    }
}
