/*
 * Identifies a scan action and runs it with named parameters and a cancellation token.
 */
using System.Collections.Generic;
using System.Threading;

namespace PelreLin.Model.SybevanCommon.Interface
{
    public interface IScanAction
    {
        string ScanActionId { get; }
        bool Execute(IDictionary<string, object> param, System.Threading.CancellationToken token);
    }
}
