/*
 * Wraps a service object loaded at runtime by type name behind the IDphSybevanService interface,
 * forwarding each member to it through dynamic dispatch. The object is created once in the static
 * constructor and shared by every instance through a static field. Members that return collections
 * turn its loosely typed results into lists of wrapper objects, giving an empty list when a result
 * is not enumerable. The list methods and the no-argument LoginAsync return tasks created with new
 * Task, which start unstarted; callers must call Start before awaiting them, and their bodies
 * block on the loaded object's own tasks.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using PelreLin.Model.SybevanCommon.Loader;
using PelreLin.Model.SybevanCommon.Interface;

namespace PelreLin.Model.SybevanCommon
{
    public class SybevanService : IDphSybevanService
    {
        private static readonly string LOGIN_FROM_DPH = "Dph";
        private static readonly string LOGIN_FROM_LOCAL = "Local";
        private static readonly string SBMSERVICE_TYPENAME = "DLDPHSBM.DphSybevanService";
        /// <summary>
        /// Shared by all instances; calls on it bind at runtime, so a missing member or a null
        /// value fails only when the call is made.
        /// </summary>
        private static dynamic _entity;
        /// <summary>
        /// Holds the callback passed to SetExploreLocation.
        /// </summary>
        private Func<string, string, bool> _exploreLocation;

        /// <summary>
        /// Runs once before first use of the class; if the loader returns null, Current stays null
        /// and no instance is created here.
        /// </summary>
        static SybevanService()
        {
            var loader = new DphsbmLoader();
            _entity = loader.GetInstance(SBMSERVICE_TYPENAME);
            if (_entity != null)
            {
                _current = new SybevanService();
            }
        }

        private static SybevanService _current = null;
        public static SybevanService Current { get { return _current; } }

        public bool SetLanguage(string lang)
        {
            return _entity.SetLanguage(lang);
        }

        public string CsbAccountName
        {
            get { return _entity.CsbAccountName; }
        }

        public bool IsLogined
        {
            get { return _entity.IsLogined; }
        }

        public Task<bool> LoginAsync(string loginFrom, CancellationToken token)
        {
            return _entity.LoginAsync(loginFrom, token);
        }

        public Task LogoutAsync(CancellationToken token)
        {
            return _entity.LogoutAsync(token);
        }

        public bool ShowLoginDialog(Window window, CancellationToken token)
        {
            return _entity.ShowLoginDialog(window, token);
        }

        public bool AccessToDdhPage(string pageType)
        {
            return _entity.AccessToDdhPage(pageType);
        }

        public Task<System.Collections.Generic.IList<IFileFormat>> GetFileFormatsAsync(string type, CancellationToken token)
        {
            // The body runs only after the caller starts the task; RunSync then waits on the
            // loaded object's task with the same token.
            return new Task<System.Collections.Generic.IList<IFileFormat>>(() =>
            {
                // The as cast turns a null or non-enumerable result into null, which falls through
                // to the empty list below.
                System.Collections.IEnumerable results = PelreLin.Common.TaskHelper.RunSync(_entity.GetFileFormatsAsync(type, token), token) as System.Collections.IEnumerable;
                if (results != null)
                {
                    var listA = new System.Collections.Generic.List<IFileFormat>();
                    foreach (var item in results)
                    {
                        // Each raw item is wrapped as it is, with no filtering, so the list keeps
                        // the source's order and any duplicates.
                        listA.Add(new FileFormat(item));
                    }
                    return listA;
                }
                return new System.Collections.Generic.List<IFileFormat>();
            });
        }

        public Task<System.Collections.Generic.IList<ISaveLocation>> GetSaveLocationsAsync(string type, CancellationToken token)
        {
            return new Task<System.Collections.Generic.IList<ISaveLocation>>(() =>
            {
                System.Collections.IEnumerable results = PelreLin.Common.TaskHelper.RunSync(_entity.GetSaveLocationsAsync(type, token), token) as System.Collections.IEnumerable;
                if (results != null)
                {
                    var listA = new System.Collections.Generic.List<ISaveLocation>();
                    foreach (var item in results)
                    {
                        // Each location receives AccessToDdhPage as a delegate, so it calls back
                        // into this service and through it into the shared object.
                        listA.Add(new SaveLocation(item, AccessToDdhPage));
                    }
                    return listA;
                }
                return new System.Collections.Generic.List<ISaveLocation>();
            });
        }

        public System.Collections.Generic.IList<IScanAction> GetActions()
        {
            // Unlike the two list methods above, this runs synchronously on the caller's thread.
            System.Collections.IEnumerable results = _entity.GetActions() as System.Collections.IEnumerable;
            if (results != null)
            {
                var listA = new System.Collections.Generic.List<IScanAction>();
                foreach (var item in results)
                {
                    listA.Add(new ScanAction(item));
                }
                return listA;
            }
            return new System.Collections.Generic.List<IScanAction>();
        }

        public System.Collections.Generic.IList<IOcrLanguage> GetOcrLanguages()
        {
            System.Collections.IEnumerable results = _entity.GetOcrLanguages() as System.Collections.IEnumerable;
            if (results != null)
            {
                var listA = new System.Collections.Generic.List<IOcrLanguage>();
                foreach (var item in results)
                {
                    listA.Add(new OcrLanguage(item));
                }
                return listA;
            }
            return new System.Collections.Generic.List<IOcrLanguage>();
        }

        public Task<bool> LoginAsync(CancellationToken token)
        {
            // Unstarted task: tries the "Dph" source first and, only if that returns false, tries
            // "Local", so at most two login attempts run in sequence.
            return new Task<bool>(() =>
            {
                dynamic result = PelreLin.Common.TaskHelper.RunSync(_entity.LoginAsync(LOGIN_FROM_DPH, token), token);
                if (!result)
                {
                    // not login to dph
                    result = PelreLin.Common.TaskHelper.RunSync(_entity.LoginAsync(LOGIN_FROM_LOCAL, token), token);
                }

                // Gives back the result of the last attempt made, true if either source logged in.
                return result;
            });
        }

        public Task<bool> LoginFromDphAsync(CancellationToken token)
        {
            // Tries only the "Dph" source with no fallback, returning the loaded object's task
            // directly, so it needs no Start.
            return _entity.LoginAsync(LOGIN_FROM_DPH, token);
        }

        public void SetExploreLocation(Func<string, string, bool> func)
        {
            _exploreLocation = func;
        }

    }
}
